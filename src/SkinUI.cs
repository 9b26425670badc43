/*
 * Skin panel whose init only binds the back button. show activates it, and going back plays the
 * click sound, returns to the previous window layer and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// function:换肤面板
/// </summary>
public class SkinUI : GameWindow
{
    //初始化
    public override void init()
    {
        //返回上一层
        Button backBtn = transform.Find("BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(btnCallBack_Back);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }
    
    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        WindowManage.Manage.onReturnToThePreviousLayer();
        gameObject.SetActive(false);
    }
}
