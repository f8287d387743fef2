// Stand-in for the Facebook SDK (Facebook.Unity): no server; Init succeeds and calls back, and each
// app activation is counted and said on the console. Not the SDK's code.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static HideUnityDelegate onHideUnity;
        static int activations;

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onHideUnity != null) FB.onHideUnity = onHideUnity;
            Debug.Log("[facebook] SDK initialised");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            activations++;
            Debug.Log("[facebook] app activated (" + activations + ")");
        }

        // Stand-in: the SDK hides the game behind its own view (false) or shows it again (true).
        public static void ShowUnity(bool isUnityShown)
        {
            onHideUnity?.Invoke(isUnityShown);
        }
    }
}
