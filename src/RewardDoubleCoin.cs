/*
 * Offers to double the gold earned this round through a rewarded ad. On enable it reads the gold
 * amount and checks whether an ad is loaded, then shows the active or the inactive button and
 * writes "+amount" into each label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDoubleCoin : MonoBehaviour
{
    public GameObject activeBtn;
    public GameObject inActive;
    public Text[] coinTxt;
    int amount;
    private void OnEnable()
    {
        // Stored now, so the reward grants the amount shown even if goldAquirred changes later.
        amount = GamePlayManager.instance.goldAquirred;
        if (AutoSingleton<Admob>.Instance.IsRewardLoaded())
        {
            activeBtn.SetActive(true);
            inActive.SetActive(false);
        }
        else
        {
            activeBtn.SetActive(false);
            inActive.SetActive(true);
        }
        for (int i = 0; i < coinTxt.Length; i++)
        {
            coinTxt[i].text = "+" + amount;
        }
    }

    public void WatchAdsClick()
    {
        AutoSingleton<Admob>.Instance.ShowReward(Reward, OnNotReward);
    }

    /// <summary>
    /// The success callback grants the stored amount once more, then hides this panel.
    /// </summary>
    void Reward()
    {
        GamePlayManager.instance.CollectGold(amount);
        this.gameObject.SetActive(false);
    }

    void OnNotReward()
    {
        // Both buttons are hidden, so no second attempt is offered.
        activeBtn.SetActive(false);
        inActive.SetActive(false);
    }


    public void ClickAdsInActive()
    {
        AutoSingleton<PopupMessages>.Instance.Show("Not available ads", null, null);
    }
}
