/*
 * Handles the offer to revive after the player dies. A revive is offered only while the revive
 * count is below its maximum and a reward ad is loaded; otherwise panel 1 shows at once. The offer
 * runs an 11-step realtime countdown that falls back to panel 1. A finished ad posts the revive
 * event and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContinuePopup : MonoBehaviour
{
    public int currCountRevive = 0;
    public int maxCountRevive = 0;
    public Text txtCountDown;
    

    public void OnPlayerDeath()
    {
        if(currCountRevive < maxCountRevive)
        {
            if (AutoSingleton<Admob>.Instance.IsRewardLoaded())
            {
                PanelEndGame.instance.ActivePanel(2);
                StartCoroutine(CountDownIE());
                // The count rises only when the offer is shown; with maxCountRevive 1, a second
                // death goes straight to panel 1.
                currCountRevive++;
            }             
            else
            {                
                PanelEndGame.instance.ActivePanel(1);
            }              
        }       
        else
        {           
            PanelEndGame.instance.ActivePanel(1);
        }
    }

    IEnumerator CountDownIE()
    {
        // Counts 10 down to 0 with one tick per real second, so it still runs when the time scale
        // is 0.
        for (int i= 10; i >= 0; i--)
        {
            txtCountDown.text = i + "";
            AutoSingleton<SoundManager>.Instance.Play(Preload.instance.countdownSound);
            yield return new WaitForSecondsRealtime(1f);
        }
        PanelEndGame.instance.ActivePanel(1);
    }

    public void BtnNo()
    {
        // Stops the countdown so it cannot switch the panel again later.
        StopAllCoroutines();
        PanelEndGame.instance.ActivePanel(1);
    }

    public void BtnYes()
    {
        // The countdown stops while the ad plays; the ad's end revives or declines.
        StopAllCoroutines();
        AutoSingleton<Admob>.Instance.ShowReward(()=> {
            OnReward();
        }, BtnNo);
    }

    void OnReward()
    {
        StopAllCoroutines();
        // Posts the revive event with the value 50, then passes -1 to hide the end panel.
        this.postEvent(EventID.REVIVE_PLAYER, 50);
        PanelEndGame.instance.ActivePanel(-1);
    }
}
