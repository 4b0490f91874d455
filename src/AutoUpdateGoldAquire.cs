/*
 * Keeps a text label showing the gold or experience collected so far. It reads the total from
 * GamePlayManager.instance each time the object is enabled, and again whenever the matching
 * collect event is posted.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoUpdateGoldAquire : MonoBehaviour {

    public Text resourceAquireTxt;
    public EResource resource;
	// Use this for initialization
	void Start () {
		// Only Gold and Exp register a listener; any other resource value subscribes to nothing.
		switch (resource)
        {
            case EResource.Gold:
                EventDispatcherExtendsion.registerListener(this, EventID.ON_COLLECT_GOLD, delegate (Component sender, object param) {
                    OnCollectGold();
                });
                break;
            case EResource.Exp:
                EventDispatcherExtendsion.registerListener(this, EventID.ON_COLLECT_EXP, delegate (Component sender, object param) {
                    OnCollectExp();
                });
                break;
        }      
    }

    /// <summary>
    /// Refreshing on each enable shows the current total at once instead of waiting for the next
    /// collect event.
    /// </summary>
    void OnEnable()
    {
        switch (resource)
        {
            case EResource.Gold:
                OnCollectGold();
                break;
            case EResource.Exp:
                OnCollectExp();
                break;
        }
    }

    void OnCollectGold()
    {
        // With no GamePlayManager the label keeps its previous text.
        if (GamePlayManager.instance != null)
            resourceAquireTxt.text = GamePlayManager.instance.goldAquirred + string.Empty;
    }

    void OnCollectExp()
    {
        if (GamePlayManager.instance != null)
            resourceAquireTxt.text = GamePlayManager.instance.expAquired + string.Empty;
    }
}
