/*
 * Plays background music on one looping AudioSource and effects on a pool of up to 60
 * AudioSources, all on the same GameObject. Clips are loaded by id from Resources/Sound and
 * cached. The music and effect switches are static ints where 1 or more means on. Both persist in
 * PlayerPrefs through SavePlayBgState and SavePlayState, and while the static Locked flag is set
 * both ignore changes. Awake creates the music source and applies the saved effect setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    static int _bgmState = 1;
    static int _effectState = 1;


    private string PP_SOUND_PLAY_STATE = "ppSoundPlayState";
    private string BG_SOUND_PLAY_STATE = "bgSoundPlayState";
    public readonly object _syncObject = new object();

    AudioSource bgmAS;
    List<AudioSource> effectASList;
    Dictionary<int, AudioClip> audioClipArray;

	//设置锁
	static bool _locked;
	public bool Locked {
		get {return _locked; }
		set {	
            _locked = value;
		}
	}


    /// <summary>
    /// 当前音量
    /// </summary>
    public int SavePlayState
    {
        get
        {
            return PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1);
        }
        set {
            PlayerPrefs.SetInt(PP_SOUND_PLAY_STATE, value);
            // Stores the setting first, because EffectPlayState reads it back from PlayerPrefs
            // when the value is 1 or more.
            this.EffectPlayState = value;
        }
    }

    public int SavePlayBgState
    {
        get {
          // Reading this also pushes the saved value into BGMPlayState, which can start or stop
          // the music.
          return  BGMPlayState = PlayerPrefs.GetInt(BG_SOUND_PLAY_STATE, 1);
        }
        set { PlayerPrefs.SetInt(BG_SOUND_PLAY_STATE, value);
            BGMPlayState = value;
        }
    }

    //背景音乐开关playstate
	public int BGMPlayState{
        get {
            lock (_syncObject) { return _bgmState; }
        }
		set{
            lock (_syncObject)
            {
                if (Locked)
                {
                    return;
                }
                if (_bgmState == value)
                {
                    return;
                }
                _bgmState = value;
                // A positive value is replaced by the saved setting, and reading SavePlayBgState
                // sets BGMPlayState again on this thread, which C#'s re-entrant lock allows. With
                // saved 0, setting 1 stores 1, the nested set stores 0 and stops the music, and 0
                // is kept. With saved 1 the nested set returns at once.
                if (value >= 1)
                {
                    _bgmState = SavePlayBgState;
                }
                this.bgmAS.enabled = _bgmState >= 1;
                if (_bgmState >= 1)
                {
                    this.bgmAS.Play();
                }
                else
                {
                    this.bgmAS.Stop();
                }
            }
		}
	}
	public int EffectPlayState{
		get{return _effectState;}
		set{
			if (Locked) {
				return;
			}
			_effectState = value;
            // As with music, a positive value takes the saved setting instead; sources are only
            // enabled or disabled, and stopped when off, never started.
            if (value >= 1)
            {
                _effectState = SavePlayState;
            }
			for (int i = 0; i < this.effectASList.Count; i++) {
				this.effectASList [i].enabled =  _effectState>=1;
                if (_effectState <= 0)
                {
                    this.effectASList[i].Stop();
                }

			}
		}
	}

    public static SoundManager Manage
    {
        get
        {
            // The created object is not kept across scene loads, and OnDestroy clears the
            // reference so the next access builds a new one. Awake also registers any instance
            // placed in a scene.
            if (_manage == null)
            {
                GameObject obj = new GameObject();
                obj.name = "SoundManager";
                _manage = obj.AddComponent<SoundManager>();
            }
            return _manage;
        }
    }
    private static SoundManager _manage;

    void Awake()
    {
        effectASList = new List<AudioSource>();
        audioClipArray = new Dictionary<int, AudioClip>();
        this.bgmAS = this.createAudioSource();
        this.bgmAS.playOnAwake = false;
        this.bgmAS.loop = true;
        SavePlayState = PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1);
        _manage = this;
    }

    void OnDestroy()
    {
        _manage = null;
    }

    public void playBGMByAudioClip(AudioClip audioClip)
    {
        this.bgmAS.Stop();
        this.bgmAS.clip = audioClip;
        if (BGMPlayState >= 1)
        {
            this.bgmAS.Play();
        }
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="clipId">Sound下的名称id.mp3</param>
    public void playBGMById(int clipId)
    {
        this.playBGMByAudioClip(getAudioClipById(clipId));
    }

    public void setBGMPitch(int num)
    {
        this.bgmAS.pitch = num;
    }

    public void stopBGM()
    {
        this.bgmAS.Stop();
    }
	//播放音效
    public void playEffectByAudioClip(AudioClip audioClip)
    {
        if (this.EffectPlayState <= 0)
        {
            return;
        }
        AudioSource curAS = null;
        if (curAS == null)
        {
            for (int i = 0; i < this.effectASList.Count; i++)
            {
                if (!this.effectASList[i].isPlaying)
                {
                    curAS = this.effectASList[i];
                    break;
                }
            }
        }
        // Reuses the first source that is not playing, and adds one only while fewer than 60
        // exist, so with all 60 busy the effect is dropped.
        if (curAS == null && this.effectASList.Count < 60)
        {
            curAS = this.createAudioSource();
            this.effectASList.Add(curAS);
        }
        if (curAS != null)
        {
            curAS.Stop();
            curAS.clip = audioClip;
            curAS.Play();
        }
    }

	public void playEffectById(int clipId){
		if (this.EffectPlayState <= 0) {
			return;
		}
        AudioClip clip = this.getAudioClipById(clipId);
        playEffectByAudioClip(clip);
    }
    private AudioSource createAudioSource()
    {
        return gameObject.AddComponent<AudioSource>();
    }
	/// <summary>
	/// 根据ID取得音效文件
	/// </summary>
	/// <returns>The audio clip by identifier.</returns>
	/// <param name="id">Identifier.</param>
    private AudioClip getAudioClipById(int id)
    {
        if (!this.audioClipArray.ContainsKey(id))
        {
            // A clip missing from Resources loads as null, and that null is cached too.
            AudioClip clip = Resources.Load<AudioClip>("Sound/" + id);
            this.audioClipArray.Add(id, clip);
        }
        return this.audioClipArray[id];
    }
	/// <summary>
	/// 加载游戏场景背景音乐
	/// </summary>
	/// <param name="clipId">Clip identifier.</param>
	/// <param name="clip">Clip.</param>
    public void loadGameSceneBGM(int clipId, AudioClip clip)
    {
        // An id already cached keeps its earlier clip, and the new one is ignored.
        if (!this.audioClipArray.ContainsKey(clipId))
        {
            this.audioClipArray.Add(clipId, clip);
        }
    }

}
