/*
 * Settings window with sound-effect and background-music toggles, a language switch and a back
 * button. init finds the child objects and wires each button to a callback; show must run after
 * init, because it resets onePlay, swaps the background sprite and passes both saved states
 * through the same callbacks to sync the icons. The onePlay flag lets that replay skip restarting
 * background music, while later toggle clicks restart it. Opening switches the shared background
 * canvas to overlay mode, and going back restores camera mode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// function:游戏设置UI界面
/// </summary>
public class SetingUI : GameWindow
{
    private GameObject soundOn;  // 音效开图片物体
    private GameObject soundOff; // 音效关图片物体

    private GameObject bgMusicOn;  // 背景音乐开图片物体
    private GameObject bgMusicOff; // 背景音乐关图片物体

    private Image setingBg;  // 设置界面背景图片

    /// <summary>
    /// Only show sets this to true, and every bg-music callback clears it, so only the first
    /// callback after show skips playBGMById.
    /// </summary>
    private bool onePlay;    // 为了解决bgm重复播放问题

    public override void init()
    {
        setingBg = transform.Find("Bg").GetComponent<Image>();

        soundOn = transform.Find("Sound/On").gameObject;
        soundOff = transform.Find("Sound/Off").gameObject;
        soundOn.SetActive(SoundManager.Manage.SavePlayState != 1);
        soundOff.SetActive(SoundManager.Manage.SavePlayState == 1);

        bgMusicOn = transform.Find("BgMusic/On").gameObject;
        bgMusicOff = transform.Find("BgMusic/Off").gameObject;
        bgMusicOn.SetActive(SoundManager.Manage.SavePlayBgState != 1);
        bgMusicOff.SetActive(SoundManager.Manage.SavePlayBgState == 1);

        Button soundOnBtn = soundOn.GetComponent<Button>();
        // Each button passes the state it switches to: the On buttons send 0 and the Off buttons
        // send 1.
        soundOnBtn.onClick.AddListener(() =>
        {
            btnCallBack_SetSoundState(0);
        });

        Button soundOffBtn = soundOff.GetComponent<Button>();
        soundOffBtn.onClick.AddListener(() =>
        {
            btnCallBack_SetSoundState(1);
        });

        Button bgMusicOnBtn = bgMusicOn.GetComponent<Button>();
        bgMusicOnBtn.onClick.AddListener(() =>
        {
            btnCallBack_SetBgMusicState(0);
        });

        Button bgMusicOffBtn = bgMusicOff.GetComponent<Button>();
        bgMusicOffBtn.onClick.AddListener(() =>
        {
            btnCallBack_SetBgMusicState(1);
        });

        // 切换语言
        Button changeLanguageBtn = transform.Find("Language/Button").GetComponent<Button>();
        changeLanguageBtn.onClick.AddListener(btnCallBack_language);

        // 返回上一层
        Button backBtn = transform.Find("BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(btnCallBack_Back);
    }

    /// <summary>
    /// function:显示内容
    /// </summary>
    public void show()
    {
        onePlay = true;
        setingBg.sprite = GameBgManage.Manage.bgSprite[OS_User.Mange.useBgSprite];
        gameObject.SetActive(true);
        // Replaying the saved states through the callbacks refreshes the icons, and onePlay being
        // true keeps this call from restarting the music. Both calls also play the click effect.
        btnCallBack_SetBgMusicState(SoundManager.Manage.SavePlayBgState);
        btnCallBack_SetSoundState(SoundManager.Manage.SavePlayState);
        GameBgManage.Manage.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }

    private void btnCallBack_SetBgMusicState(int state)
    {
        bgMusicOn.SetActive(state == 1);
        bgMusicOff.SetActive(state == 0);
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        SoundManager.Manage.SavePlayBgState = state;
        // Example: after show, clicking Off passes 1 and onePlay is already false, so the music
        // with id useBgMusic restarts. Passing 0 never starts music.
        if (SoundManager.Manage.SavePlayBgState > 0 && !onePlay)
        {
            SoundManager.Manage.playBGMById(OS_User.Mange.useBgMusic);
        }
        onePlay = false;
    }

    public void btnCallBack_SetSoundState(int state)
    {
        soundOn.SetActive(state == 1);
        soundOff.SetActive(state == 0);
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        SoundManager.Manage.SavePlayState = state;
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        WindowManage.Manage.onReturnToThePreviousLayer();
        // Restores camera mode, undoing the overlay switch made in show, before the window hides.
        GameBgManage.Manage.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        gameObject.SetActive(false);
    }

    public void btnCallBack_language()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        // The window is only hidden, with no previous-layer call, so the language window opens on
        // top of it; that window's show runs in the creation callback.
        gameObject.SetActive(false);
        WindowManage.Manage.createWindow<LanguageUI>(WindowID.LanguageUI, (language)=> 
        {
            language.show();
        });
    }
}
