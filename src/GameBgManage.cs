using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the background sprites and splits the level-layout table into two lists by each row's
/// background value. It also finds the main canvas.
/// </summary>
public class GameBgManage : BaseManage<GameBgManage>
{

    public Sprite[] bgSprite;

    public void initBgSprite()
    {
        bgSprite = new Sprite[10];

        for (int i = 0; i < bgSprite.Length; i++)
        {
            // The format has no padding, so i = 0 loads "Background/1" and i = 9 loads
            // "Background/10". A missing sprite leaves null in its slot.
            bgSprite[i] = Resources.Load<Sprite>(string.Format("Background/{0:D}", (i + 1)));
        }


        // Row ids are read as 1 through Count, so the ids must be contiguous. Rows whose
        // background is neither 1 nor 2 are skipped. The lists are never cleared, so a second call
        // appends duplicates.
        for (int i = 1; i <= DataManage.Manage.getTable<ArenaLayoutData>().table.Count; i++)
        {
            if (DataManage.Manage.getTable<ArenaLayoutData>().getData(i).background == 1)
                chinaMapList.Add(DataManage.Manage.getTable<ArenaLayoutData>().getData(i));
            else if (DataManage.Manage.getTable<ArenaLayoutData>().getData(i).background == 2)
                usaMapList.Add(DataManage.Manage.getTable<ArenaLayoutData>().getData(i));

        }

        // If no object named MainCanvas exists, Find returns null and GetComponent throws.
        canvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
    }

    public Canvas canvas;

    /// <summary>中国地图 第几关 配置 </summary>
    public List<ArenaLayoutData> chinaMapList = new List<ArenaLayoutData>();

    /// <summary>美国地图 第几关 配置 </summary> 
    public List<ArenaLayoutData> usaMapList = new List<ArenaLayoutData>();
}
