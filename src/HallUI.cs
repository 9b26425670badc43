/*
 * Runs the hall screen, a horizontal strip of three pages under Bgs that the player moves through
 * with arrow buttons or a mouse swipe. howCountry holds the current page, clamped to 1..3.
 * controlMoveBtn is the single place that slides the strip and toggles the arrows; for pages 1 and
 * 2 it also writes the chosen background, music and country into OS_User along with the progress
 * text. The two go buttons set ArenaManage.countryWhere, pick the last reached checkpoint id for
 * that country from ArenaManage's list and fire GameEnterArena. The settings button fades in an
 * overlay before opening the settings window.
 */
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 大厅窗口
/// </summary>
public class HallUI : GameWindow
{
    private RectTransform hallBtns;
    private GameObject chenkPonitDi;//跳转下一场景的动画
    private GameObject setingDi;

    private Vector3 m_startPos;
    private Vector3 m_endPos;
    private bool m_down = false;

    private RectTransform backgrounds;
    private Text bgOneText;
    private Button bgOneBtn;
    private Text bgTwoText;
    private Button bgTwoBtn;
    private Button bgThreeBtn;//完成期待点击。建造中
    private Animation animFloatText;
    private Button leftBtn;
    private Button rightBtn;
    private int howCountry = 1;

    private void Awake()
    {
        // Awake caches every view and wires the listeners once, so init can be called repeatedly.
        backgrounds = transform.Find("Bgs") as RectTransform;
        bgOneText = transform.Find("Bgs/1/content/schedule/Text").GetComponent<Text>();
        bgOneBtn = transform.Find("Bgs/1/content/btnGo").GetComponent<Button>();
        bgOneBtn.onClick.AddListener(backBtn_bgOneBtn);

        bgTwoText = transform.Find("Bgs/2/content/schedule/Text").GetComponent<Text>();
        bgTwoBtn = transform.Find("Bgs/2/content/btnGo").GetComponent<Button>();
        bgTwoBtn .onClick.AddListener(backBtn_bgTwoBtn);


        bgThreeBtn = transform.Find("Bgs/3/content/btnGo").GetComponent<Button>();
        bgThreeBtn.onClick.AddListener(backBtn_bgThreeBtn);
        animFloatText = bgThreeBtn.GetComponent<Animation>();

        leftBtn = transform.Find("Control/letisgo/leftBtn").GetComponent<Button>();
        leftBtn.onClick.AddListener(backBtn_leftBtn);
        rightBtn = transform.Find("Control/letisgo/rightBtn").GetComponent<Button>();
        rightBtn.onClick.AddListener(backBtn_rightBtn);

        hallBtns = transform.Find("hallBtns") as RectTransform;

        Button setingBtn = hallBtns.Find("seting").GetComponent<Button>();
        setingBtn.onClick.AddListener(BtnBack_seting);

        setingDi = setingBtn.transform.Find("di").gameObject;
        setingDi.SetActive(false);
    }


    public void init()
    {
        returnCallBack();
    }

    // UI返回响应方法
    public void returnCallBack()
    {
        this.gameObject.SetActive(true);
        // Restores the page last saved by controlMoveBtn, so returning to the hall shows the same
        // country.
        howCountry = OS_User.Mange.countryNow;
        controlMoveBtn(howCountry);
    }


    // 设置按钮响应
    void BtnBack_seting()
    {
        setingDi.SetActive(true);

        // The overlay fades to full alpha over 0.1 s, and the settings window opens only when the
        // tween completes.
        Tweener end = setingDi.GetComponent<Image>().DOFade(1.0f, 0.1f);
        end.OnComplete(closesetingDi);
    }

    private void closesetingDi()
    {
        setingDi.SetActive(false);
        // Resets the overlay to transparent so the next fade starts from alpha 0.
        setingDi.GetComponent<Image>().color = new Color(255,255,255,0);
        WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (setingUI) =>
        {
            setingUI.show();
        });
    }

    // 开始按钮响应
    void BtnBack_startBtn()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);

    }

    // 关卡按钮响应
    void BtnBack_checkpointBtn()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        chenkPonitDi.SetActive(true);

        // Same fade-then-open sequence as the settings button, ending in the checkpoint window's
        // show.
        Tweener end = chenkPonitDi.GetComponent<Image>().DOFade(1.0f, 0.1f);
        end.OnComplete(closechenkPonitDi);
    }

    private void closechenkPonitDi()
    {
        chenkPonitDi.SetActive(false);
        chenkPonitDi.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        WindowManage.Manage.createWindow<CheckpointUI>(WindowID.CheckpointUI, (checkpointUI) =>
        {
            checkpointUI.show();
        });
    }



    // 商店按钮响应
    void BtnBack_shopBtn()
    {


    }

    void gotoUI(System.Action actionCallBak)
    {

    }

    /// <summary>
    /// 章节选择.
    /// </summary>
    /// <param name="whereIndex">美国还是中国</param>
    void gotoGame(int whereIndex, int playerUseGameID)
    {
        switch (whereIndex)
        {
            case 1:
                {
                }
                break;
            case 2:
                {

                }
                break;
        }

    }

    private void backBtn_bgOneBtn()
    {//点击开始游戏战斗
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        ArenaManage.Manage.countryWhere = 1;
        // The arena reads this id to pick the checkpoint, so it must be set before GameEnterArena
        // fires.
        OS_User.Mange._useUSAID = usaMaxId();
        ArenaManage.Manage.setArenaType(ArenaManage.ArenaType.NormalMode);
        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
    }
 

    private int usaMaxId()
    {
        // Ids 17 and above belong to countryWhere 1. The scan returns the last such entry in list
        // order, not the largest: [3, 18, 20] gives 20, and a list with none gives 17.
        List<int> maxID = ArenaManage.Manage.setMaxPointID();
        int _newid = 17;
        for (int i = maxID.Count - 1; i >= 0; i--)
        {
            if (maxID[i] >= 17)
            {
                _newid = maxID[i];
                break;
            }
        }
        return _newid;
    }
 
    private void backBtn_bgTwoBtn()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        ArenaManage.Manage.countryWhere = 2;
        OS_User.Mange._useChinaID = chianMaxId();
        ArenaManage.Manage.setArenaType(ArenaManage.ArenaType.NormalMode);
        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
    }

    private int chianMaxId()
    {
        List<int> maxID = ArenaManage.Manage.setMaxPointID();
        // Same scan restricted to 1..16, defaulting to 1: [2, 5, 18] gives 5.
        int _newid = 1;
        for (int i = maxID.Count - 1; i >= 0; i--)
        {
            if (maxID[i] >= 1 && maxID[i] < 17)
            {
                _newid = maxID[i];
                break;
            }
        }

        return _newid;
    }

    private void backBtn_bgThreeBtn()
    {
        animFloatText.Play("FloatText");
    }

    //当按钮按下
	void Update  () {
        // m_down keeps the first press position until release, so a held button does not overwrite
        // the swipe start.
        if (Input.GetMouseButtonDown(0))
        {
            if (!m_down)
            {
                m_down = true;
                m_startPos = Input.mousePosition;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            m_down = false;
            m_endPos = Input.mousePosition;

            // A swipe counts only if it moves more than 100 pixels horizontally and ends no higher
            // than 370 pixels from the screen bottom. A leftward swipe advances a page and a
            // rightward swipe goes back.
            if (m_startPos.x - m_endPos.x > 100 && m_endPos.y<=370)//从右往左
            {
                moveHowCountry(true);
            }
            else if (m_endPos.x - m_startPos.x > 100 && m_endPos.y<=370)//从左往右
            {
                moveHowCountry(false);
            }
            m_startPos = m_endPos;
        }
    }

    private void moveHowCountry(bool leftORright)
    {
        if (leftORright)
        {
            // Clamped at the last page, so extra swipes just re-run controlMoveBtn at page 3.
            if (howCountry >=3)
            {
                howCountry = 3;
            }
            else
            {
                howCountry++;
            }
        }
        else
        {
            if (howCountry <= 1)
            {
                howCountry = 1;
            }
            else
            {
                howCountry--;
            }
        }
        controlMoveBtn(howCountry);
    }

    private void controlMoveBtn(int index)
    {
        // Arrows hide at the ends of the strip: there is no left arrow on page 1 and no right
        // arrow on page 3.
        if (index == 1)
        {
            leftBtn.gameObject.SetActive(false);
        }
        else
        {
            leftBtn.gameObject.SetActive(true);
        }

        if (index == 3)
        {
            rightBtn.gameObject.SetActive(false);
        }
        else
        {
            rightBtn.gameObject.SetActive(true);
        }
        //1080 一个单位
        float howMove = 0;
        // Each page is 1080 units wide, so page n sits at x = -1080 × (n - 1), and the strip
        // tweens there over 0.5 s.
        switch (index)
        {
            case 1:
                howMove = 0;
                OS_User.Mange.useBgSprite = 1;
                OS_User.Mange.useBgMusic = 1002;
                OS_User.Mange.countryNow = 1;
                // Page 1's progress removes the offset of 16, so a last id of 20 reads as 4 over
                // the USA map count.
                bgOneText.text = (usaMaxId()-16)+"/" + GameBgManage.Manage.usaMapList.Count;
                backgrounds.DOLocalMoveX(howMove, 0.5f);
                break;
            case 2:
                howMove = -1080;
                OS_User.Mange.useBgSprite = 0;
                OS_User.Mange.useBgMusic = 1001;
                OS_User.Mange.countryNow = 2;
                bgTwoText.text = chianMaxId() + "/" + GameBgManage.Manage.chinaMapList.Count;
                backgrounds.DOLocalMoveX(howMove, 0.5f);
                break;
            case 3:
                // Page 3 only moves the strip and leaves the saved background, music and country
                // unchanged.
                howMove = -2160;
                backgrounds.DOLocalMoveX(howMove, 0.5f);
                break;
        }
    }

    private void backBtn_leftBtn()
    {
        moveHowCountry(false);
    }

    private void backBtn_rightBtn()
    {
        moveHowCountry(true);
    }
}
