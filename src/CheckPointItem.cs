/*
 * Drives one checkpoint button in the checkpoint grid. initItem caches the child views once and
 * turns the 1-based grid index into a checkpoint id. It then derives the locked or unlocked
 * display from the player's finish record. Assigning State routes into lockState, which looks up
 * layout data for curID, so curID must be set before any state assignment. Clicking an unlocked
 * item stores its id as the chosen checkpoint for the current country, resets battle state through
 * events and enters the arena.
 */
using I2.Loc;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class CheckPointItem : MonoBehaviour
{

    public int curID;
    private Text nowID;
    private Button goCheckpoint;//跳到战斗界面当前checkpoint
    private Transform starDisplay;
    private GameObject boss;//是否是boss关
    private GameObject icon;
    private GameObject lockGo;//锁的物体


    private CheckPointItemState _state;
    private CheckPointItemState State
    {
        get {
            return _state;
        }

        set
        {
            switch (value)
            {
                case CheckPointItemState.NotUnlock://未解锁的状态
                    lockState(false);
                    break;
                case CheckPointItemState.Unlock://解锁的状态
                    lockState(true);
                    break;
            }
        }
    }

    public void initItem(int pointID)
    {
        // Child lookups and the click listener run only on the first call, so reusing an item for
        // another index does not stack listeners.
        if (nowID == null)
        {
            nowID = transform.Find("num").GetComponent<Text>();
            lockGo = transform.Find("lock").gameObject;
            boss = transform.Find("boss").gameObject;
            icon = transform.Find("icon").gameObject;
            starDisplay = transform.Find("display");
            goCheckpoint = this.transform.GetComponent<Button>();
            goCheckpoint.onClick.AddListener(BtnBack_goCheckpoint);
        }

        if(ArenaManage.Manage.countryWhere == 1)//美国
        {
            // For countryWhere 1 the id is offset by 16, so grid index 3 maps to curID 19; the
            // displayed number stays the grid index.
            curID = pointID + 16;
        }
        else//中国
        {
            curID = pointID;
        }
        nowID.text = pointID + "";
        // Resets the view to locked first; setItemIsUnlock then unlocks it only if the finish
        // record holds this id.
        State = CheckPointItemState.NotUnlock;
        setItemIsUnlock();
    }

    private void setItemIsUnlock()
    {
        bool hasPoint = false;
        if (OS_User.Mange.UserFinishDic.ContainsKey(curID))
        {
            for (int i = 0; i < starDisplay.childCount; i++)
            {
                // The stored value is parsed as a star count. With "2" and three star slots, slots
                // 0 and 1 show their second child and slot 2 shows its first.
                if (i <= int.Parse(OS_User.Mange.UserFinishDic[curID]) - 1)
                {
                    starDisplay.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    starDisplay.GetChild(i).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    starDisplay.GetChild(i).GetChild(0).gameObject.SetActive(true);
                    starDisplay.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            hasPoint = true;
        }


        if (hasPoint)
        {
            State = CheckPointItemState.Unlock;
        }
        else
        {
            State = CheckPointItemState.NotUnlock;
        }

    }


    void lockState(bool isUnlock)
    {
        ArenaLayoutData dataInst = DataManage.Manage.getTable<ArenaLayoutData>().getData(curID);

        starDisplay.gameObject.SetActive(isUnlock);
        nowID.gameObject.SetActive(isUnlock);

        // Boss checkpoints show a boss marker while locked and swap it for the icon once unlocked,
        // and they never show the lock; other checkpoints show only the lock, and only while
        // locked.
        if (dataInst.boss > 0)
        {
            boss.SetActive(!isUnlock);
            icon.SetActive(isUnlock);
            lockGo.SetActive(false);
        }
        else
        {
            lockGo.SetActive(!isUnlock);
            boss.SetActive(false);
            icon.SetActive(false);
        }

        // Only unlocked items accept clicks.
        goCheckpoint.interactable = isUnlock;
    }



    /// <summary>
    /// 跳入战斗场景的调用
    /// </summary>
    void BtnBack_goCheckpoint()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        if (ArenaManage.Manage.countryWhere == 1)
        {
            OS_User.Mange._useUSAID = curID;
        }
        else
        {
            OS_User.Mange._useChinaID = curID;
        }
        // Battle data and buildings are cleared through events before GameEnterArena fires. The
        // checkpoint window is fetched here only to be hidden.
        ArenaManage.Manage.setArenaType(ArenaManage.ArenaType.NormalMode);
        EventManage.Manage.InvokeEvent(EventKey.clearBattleData, null);
        ArenaManage.Manage.deleteBuilding();
        EventManage.Manage.InvokeEvent(EventKey.deleteBuilding, null);//清除已经建造的建筑
        EventManage.Manage.InvokeEvent(EventKey.GameEnterArena, null);
        ArenaManage.Manage.isFirstcreate = true;
        WindowManage.Manage.createWindow<CheckpointUI>(WindowID.CheckpointUI, (checkpointUI) =>
           {
               checkpointUI.gameObject.SetActive(false);
           });
    }


    enum CheckPointItemState
    {
        NotUnlock = 1,
        Unlock = 2
    }
}
