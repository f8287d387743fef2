// Stand-in for the ad SDK (Together.TGSDK): no server and no ads; each answer comes in a later frame,
// as from the real SDK. A shown ad closes by itself; the ad scene that the service is set to reward
// then reports its reward. Not the SDK's code.
using System;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        static bool initialized, preloaded;

        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> AdCloseCallback;
        public static Action<string> AdRewardSuccessCallback;

        // Stand-in: the ad scene that the service rewards; the start sets it.
        public static string RewardSceneId;

        public static void Initialize(string appId, string channelId)
        {
            initialized = true;
            preloaded = false;
            Debug.Log("[ads] initialised " + appId + " / " + channelId);
        }

        public static void PreloadAd()
        {
            Engine.Later(() =>
            {
                preloaded = initialized;
                if (preloaded) PreloadAdSuccessCallback?.Invoke("");
                else PreloadAdFailedCallback?.Invoke("not initialised");
            });
        }

        public static bool CouldShowAd(string sceneId) { return preloaded; }

        public static void ShowAd(string sceneId)
        {
            Debug.Log("[ads] shows ad " + sceneId);
            Engine.Later(() =>
            {
                Debug.Log("[ads] ad " + sceneId + " closed");
                AdCloseCallback?.Invoke(sceneId);
                if (sceneId == RewardSceneId) Engine.Later(() => AdRewardSuccessCallback?.Invoke(sceneId));
            });
        }
    }
}
