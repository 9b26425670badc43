using UnityEngine;

/// <summary>
/// Shows and hides the hall. init activates this object and initializes the child HallUI, which is
/// found by name and cached on first use. closeHall deactivates the object.
/// </summary>
public class HallManage : MonoBehaviour
{
    HallUI _hallUI;
    HallUI hallUI
    {
        get
        {
            if (_hallUI == null)
            {
                _hallUI = transform.Find("HallUI").GetComponent<HallUI>();
            }
            return _hallUI;
        }
    }

    public void init()
    {
        this.gameObject.SetActive(true);
        hallUI.init();

    }
    public void closeHall()
    {

        this.gameObject.SetActive(false);
    }


}
