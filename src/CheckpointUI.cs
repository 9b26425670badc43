/*
 * Builds the checkpoint selection window for the country chosen in ArenaManage. show reads the map
 * count and progress for that country, sizes the scroll content and fills it with CheckPointItem
 * buttons. Items come from a pool of Content's children: existing children are reused, clones of
 * the first child are added when more are needed, and surplus children are hidden, so the template
 * must stay at index 0. While the window is open the shared background canvas runs in screen space
 * overlay, and hide switches it back to screen space camera. A second layout under HowCountry
 * repeats the same pooling for each country panel.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡窗口
/// </summary>
public class CheckpointUI : GameWindow
{


    private int checkPointCount;

    private RectTransform howCountry;//主要拆分为两个国家
    private RectTransform chinaContent;

    private RectTransform usaContent;

    private RectTransform Content;
    private GameObject itemGo;
    private CheckPointItem[] checkPointArray;
    private Image checkpointBg;

    private Vector3 m_startPos;
    private Vector3 m_endPos;

    private Text targetText;

    private GameObject[] titleCountry;//显示的标题

    private Canvas canvsa;

    public override void init()
    {
        checkpointBg = transform.Find("Bg").GetComponent<Image>();
        Button BackBtn = transform.Find("BackBtn").GetComponent<Button>();
        BackBtn.onClick.AddListener(btnCallBack_Back);

        targetText = transform.Find("BgStrip/Text").GetComponent<Text>();
        howCountry = transform.Find("HowCountry") as RectTransform;
        chinaContent = transform.Find("HowCountry/1/Viewport/Content") as RectTransform;
        usaContent = transform.Find("HowCountry/2/Viewport/Content") as RectTransform;
        Content = transform.Find("Scroll View/Viewport/Content") as RectTransform;
        // The first child is the clone template. The component is added here so that every
        // instance copied from it in showpanel already carries a CheckPointItem.
        itemGo = Content.GetChild(0).gameObject;
        itemGo.AddComponent<CheckPointItem>();

        Transform titles = transform.Find("HowTitle");
        // All titles start hidden. actGameOgjTitle later shows exactly one of the first two, so
        // HowTitle needs at least two children.
        titleCountry = new GameObject[titles.childCount];
        for(int i = 0; i < titles.childCount; i++)
        {
            titleCountry[i] = titles.GetChild(i).gameObject;
            titleCountry[i].SetActive(false);
        }
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    public void show()
    {
        if (ArenaManage.Manage.countryWhere == 1)
        {
            actGameOgjTitle(false);
            checkPointCount = GameBgManage.Manage.usaMapList.Count;
            // Progress for countryWhere 1 subtracts the 16 offset that CheckPointItem adds, so a
            // stored id of 19 reads as 3 out of the map count.
            targetText.text = (OS_User.Mange._useUSAID - 16).ToString()+"/" + GameBgManage.Manage.usaMapList.Count;
        }
        else
        {
            actGameOgjTitle(true);
            checkPointCount = GameBgManage.Manage.chinaMapList.Count;
            targetText.text = OS_User.Mange._useChinaID + "/" + GameBgManage.Manage.chinaMapList.Count;
        }

        TipsManage.Manage.isUesTpisAnim = true;
        checkpointBg.sprite = GameBgManage.Manage.bgSprite[OS_User.Mange.useBgSprite];

        this.gameObject.SetActive(true);
        GameBgManage.Manage.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // checkPointCount is set above, so the grid is sized and filled only after the country
        // branch has run.
        setPointDisplay();
    }

    private void showhowCountry()
    {
        for(int i = 0; i < howCountry.childCount; i++)
        {
            // Panels are numbered from 1. loadHowCountry handles only 1 and 2, so any further
            // children are ignored.
            loadHowCountry(i + 1);
        }
    }

    private void actGameOgjTitle(bool isAct)
    {
        titleCountry[0].SetActive(isAct);
        titleCountry[1].SetActive(!isAct);
    }


    private void loadHowCountry(int countryNum)
    {
        int dif = 240;
        switch (countryNum)
        {
            case 1:
                int chinaPoNum = GameBgManage.Manage.chinaMapList.Count;
                // Rows are the count over four, rounded by Mathf.Round (halves go to the even
                // number), plus one. For example, 10 maps give 2.5, which rounds to 2, so 3 rows
                // and a height of 720.
                float oneRow = Mathf.Round(chinaPoNum / 4f)+1;
                chinaContent.sizeDelta= new Vector2(0,dif * oneRow);
                showChinaPanel(chinaPoNum);
                break;
            case 2:
                int usaPoNum = GameBgManage.Manage.usaMapList.Count;
                float twoRow = Mathf.Round(usaPoNum / 4f)+1;
                usaContent.sizeDelta= new Vector2(0, dif * twoRow);
                showusaPanel(usaPoNum);
                break;
        }
    }


    private void showChinaPanel(int _pointCount)
    {
        // Looping to the larger of the map count and the child count visits every existing child,
        // so any index past the map count is always a valid child to hide.
        int loopNum = Mathf.Max(_pointCount, chinaContent.childCount);
        GameObject goItem = chinaContent.GetChild(0).gameObject;
        if (goItem.GetComponent<CheckPointItem>() == null)//判断是否有脚本在上面可以没有
        {
            goItem.AddComponent<CheckPointItem>();
        }
        for (int i = 0; i < loopNum; i++)
        {
            if (i < _pointCount)
            {
                GameObject go = null;
                CheckPointItem item = null;
                if (i < chinaContent.childCount)
                {
                    go = chinaContent.GetChild(i).gameObject;
                }
                else
                {
                    // Clones are parented with worldPositionStays false, so they take the layout's
                    // local placement instead of keeping the template's world position.
                    go = GameObject.Instantiate(goItem);
                }
                go.transform.SetParent(chinaContent, false);//把新建的go物体置为Content的子物体
                go.SetActive(true);//显示物体


                item = go.GetComponent<CheckPointItem>();
                item.initItem(i + 1);
            }
            else
            {
                chinaContent.GetChild(i).gameObject.SetActive(false);
            }
        }

    }

    private void showusaPanel(int _pointCount)
    {
        int loopNum = Mathf.Max(_pointCount, usaContent.childCount);
        GameObject goItem = usaContent.GetChild(0).gameObject;
        if (goItem.GetComponent<CheckPointItem>() == null)//判断是否有脚本在上面可以没有
        {
            goItem.AddComponent<CheckPointItem>();
        }
        for (int i = 0; i < loopNum; i++)
        {
            if (i < _pointCount)
            {
                GameObject go = null;
                CheckPointItem item = null;
                if (i < usaContent.childCount)
                {
                    go = usaContent.GetChild(i).gameObject;
                }
                else
                {
                    go = GameObject.Instantiate(goItem);
                }
                go.transform.SetParent(usaContent, false);//把新建的go物体置为Content的子物体
                go.SetActive(true);//显示物体


                item = go.GetComponent<CheckPointItem>();
                // Numbering continues after the China panel's child count: with 16 children there,
                // the first USA item gets index 17, before CheckPointItem applies its own offset.
                item.initItem(chinaContent.childCount + i + 1);
            }
            else
            {
                usaContent.GetChild(i).gameObject.SetActive(false);
            }
        }

    }


    private void setPointDisplay()
    {
        float dif = 1;
        checkPointArray = new CheckPointItem[checkPointCount];
        // Four buttons fit a row. setSlideRange turns this quotient into rows of 240 units: for
        // example, 16 checkpoints give 4, which plus one is 5 rows, 1200 high.
        dif = checkPointCount / 4f;//4就是一行显示的按钮个数
        setSlideRange(dif);
        showpanel();
    }

    private void setSlideRange(float range)
    {
        int dif = 240;//通过显示美工按钮大小决定
        float value = Mathf.Round(range) + 1;
        Content.sizeDelta = new Vector2(0, dif * value);
    }


    private void showpanel()
    {
        // With 5 children and 8 checkpoints, children 0 to 4 are reused and 3 clones are added.
        // With 3 checkpoints, children 3 and 4 are hidden.
        int loopNum = Mathf.Max(checkPointCount, Content.childCount);//最大执行次数
        for (int i = 0; i < loopNum; i++)
        {
            if (i < checkPointCount)
            {
                GameObject go = null;
                CheckPointItem item = null;
                if (i < Content.childCount)
                {
                    go = Content.GetChild(i).gameObject;
                }
                else
                {
                    go = GameObject.Instantiate(itemGo);
                }
                go.transform.SetParent(Content, false);//把新建的go物体置为Content的子物体
                go.SetActive(true);//显示物体


                item = go.GetComponent<CheckPointItem>();
                // The array is recreated in setPointDisplay at the current count, so it holds
                // exactly the active items in grid order.
                checkPointArray[i] = item;
                item.initItem(i + 1);
            }
            else
            {
                Content.GetChild(i).gameObject.SetActive(false);
            }
        }

    }

    public void btnCallBack_Back()
	{
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        // Returns to the previous window layer first, then hides this window and restores the
        // canvas mode.
        WindowManage.Manage.onReturnToThePreviousLayer();

        hide();
	}


    public void hide()
    {
        // Reverts the canvas render mode that show switched to overlay.
        GameBgManage.Manage.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        TipsManage.Manage.isUesTpisAnim = false;
        this.gameObject.SetActive(false);
    }
}
