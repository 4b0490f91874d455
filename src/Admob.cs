using System;
using AdNetwork;

/// <summary>
/// The game's rewarded-ad wrapper. A reward is offered only while the network has an ad loaded.
/// </summary>
public class Admob : AutoSingleton<Admob>
{
    public bool IsRewardLoaded()
    {
        return RewardedAdNetwork.IsLoaded;
    }

    /// <summary>
    /// Plays the loaded ad; onRewarded runs when it is watched to the end, onNotRewarded when it is
    /// closed early or there is no ad to show.
    /// </summary>
    public void ShowReward(Action onRewarded, Action onNotRewarded)
    {
        RewardedAdNetwork.Show(onRewarded, onNotRewarded);
    }
}
