using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Initializes the Facebook SDK once, reports app activation at startup and on each return from
/// background, and pauses game time while the SDK hides the game.
/// </summary>
public class FacebookManager : MonoBehaviour {
    static InitDelegate d;
    void Awake () {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            Debug.Log("Initialize the Facebook SDK");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }

    }

    /// <summary>
    /// timeScale 0 stops scaled time, including Update logic that uses deltaTime, until the game is
    /// shown again.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        // false means the app is resuming; activation is reported only then, with init first if
        // the SDK isn't ready yet.
        if (!pauseStatus)
        {
            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(delegate ()
                {
                    FB.ActivateApp();
                });
            }
        }
    }
}
