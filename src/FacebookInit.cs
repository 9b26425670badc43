using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook init script. Activates the app on start and when the app resumes.
/// </summary>
public class FacebookInit : MonoBehaviour {
    bool Isinited;
    void Start()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(() => { FB.ActivateApp(); });
        }
        Isinited = true;
    }
    void Update()
    {
    }
    /// <summary>
    /// Runs only on resume (pauseStatus false); if the SDK is not initialized yet, activation waits
    /// for the Init callback.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(() => { FB.ActivateApp(); });
            }
        }
    }
    
}
