// Replacement for the I2 Localization plug-in (I2.Loc): the current language, kept across starts
// in the player prefs, and the SetLanguage component that makes its _Language the current one.
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string prefsKey = "I2 Language";

        public static string CurrentLanguage
        {
            get { return PlayerPrefs.GetString(prefsKey, string.Empty); }
            set { PlayerPrefs.SetString(prefsKey, value); }
        }
    }

    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        public void ApplyLanguage()
        {
            LocalizationManager.CurrentLanguage = _Language;
        }
    }
}
