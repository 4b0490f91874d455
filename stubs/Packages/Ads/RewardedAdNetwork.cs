// Stand-in for the rewarded-video ad network under the game's Admob class: it never loads an ad by itself. Only a
// test's own RewardedAdNetwork.LoadForTest(willReward) loads one, and says whether watching it earns the reward.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class RewardedAdNetwork
    {
        private static bool loaded;
        private static bool rewards;

        public static bool IsLoaded => loaded;

        /// <summary>Test hook: loads one rewarded ad; willReward says whether it is watched to the end.</summary>
        public static void LoadForTest(bool willReward)
        {
            loaded = true;
            rewards = willReward;
        }

        /// <summary>Shows the loaded ad (it is used up) and reports how it ended; without an ad it closes unrewarded.</summary>
        public static void Show(Action onEarned, Action onClosedWithoutReward)
        {
            bool earned = loaded && rewards;
            loaded = false;
            Debug.Log("[Ads] rewarded ad " + (earned ? "watched, reward earned" : "closed without reward"));
            if (earned) onEarned?.Invoke();
            else onClosedWithoutReward?.Invoke();
        }
    }
}
