/*
 * Runs the language selection window. Each of twelve language codes is bound by index to a Toggle
 * under the catalogue's content, and turning a toggle on applies that language through GameManage.
 * The back button resyncs the toggles with the localization manager's current language, restores
 * the canvas render mode and returns to the settings window. show sets the background and switches
 * the canvas to overlay.
 */
using I2.Loc;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 语言设置界面
/// </summary>
public class LanguageUI : GameWindow
{
    private GameObject catalogue;
    private Toggle[] tgAry;
    private string[] languageAry;
    private string language = string.Empty;
    private Image languageBg;
    public override void init()
    {
        languageBg = transform.Find("Bg").GetComponent<Image>();
        languageAry = new string[12] { "CN", "TW", "EN", "JP", "KO", "DE", "FR", "RU", "SV", "PT", "ES", "TH" };
        tgAry = new Toggle[languageAry.Length];

        catalogue = transform.Find("Catalogue").gameObject;
        Transform tf = catalogue.transform.Find("Scroll View/Viewport/Content");
        for (int i = 0; i < languageAry.Length; i++)
        {
            string str = languageAry[i];
            // Toggles are matched by child index, so the content needs at least twelve Toggle
            // children in the same order as languageAry.
            Toggle tg = tf.GetChild(i).GetComponent<Toggle>();

            if (languageAry[i].Equals(LocalizationManager.CurrentLanguage))
            {
                tg.isOn = true;
            }


            // The listener captures str, a fresh variable per iteration, so each toggle applies
            // its own code. Off transitions are ignored.
            tg.onValueChanged.AddListener((arg0) =>
            {
                if (arg0)
                {
                    onValueChanged_Language(str);
                }
            });

            tgAry[i] = tg;
        }

        Button BackBtn = transform.Find("BackBtn").GetComponent<Button>();
        BackBtn.onClick.AddListener(btnCallBack_Back);
    }



    private void onValueChanged_Language(string language)
    {
        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        this.language =  language;
        GameManage.Interface.setLanguage(this.language);
    }

    private void btnCallBack_Back()
    {
        for (int i = 0; i < languageAry.Length; i++)
        {
            // Leaves exactly the current language's toggle on. Turning it back on fires its
            // listener, which reapplies the current language.
            if (languageAry[i].Equals(LocalizationManager.CurrentLanguage))
            {
                if (!tgAry[i].isOn)
                {
                    tgAry[i].isOn = true;
                }
            }
            else
            {
                tgAry[i].isOn = false;
            }
        }

        SoundManager.Manage.playEffectById((int)SoundClip.UIBtnMusic);
        GameBgManage.Manage.canvas.renderMode = RenderMode.ScreenSpaceCamera;
        this.gameObject.SetActive(false);
        WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (setingUI) =>
        {
            setingUI.show();
        });
    }

    public void show()
    {
        languageBg.sprite = GameBgManage.Manage.bgSprite[OS_User.Mange.useBgSprite];
        catalogue.SetActive(true);
        this.gameObject.SetActive(true);
        GameBgManage.Manage.canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }
}
