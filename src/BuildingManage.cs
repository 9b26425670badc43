/*
 * Creates level pieces from prefabs: a BuildingType picks the NonCut or CanCut folder under
 * Resources, the id names the prefab, and the clone is returned switched on through its Building
 * component.
 */
using UnityEngine;

public class BuildingManage : BaseManage<BuildingManage> {

    /// <summary>
    /// 生产对应类型的建筑
    /// </summary>
    /// <param name="type">不可切割 or 可切割</param>
    /// <param name="index"></param>
    public Building createBuilding(BuildingType type, string index){
        Building building = null;
        switch(type) {
            case BuildingType.nonCut: {
                // E.g. id "12" loads "Prefab/NonCut/12"; the prefab root must carry a Building
                // component.
                var targetObj = Resources.Load<GameObject>(string.Format("Prefab/NonCut/{0:S}", index));
                GameObject clone = Instantiate(targetObj);
                building = clone.GetComponent<Building>();
            }
                break;
            case BuildingType.canCut: {
                var targetObj = Resources.Load<GameObject>(string.Format("Prefab/CanCut/{0:S}", index));
                GameObject clone = Instantiate(targetObj);
                building = clone.GetComponent<Building>();
            }
                break;
        }
        building.gameObject.SetActive(true);
        return building;
    }

}
