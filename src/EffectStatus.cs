using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows a status icon whose fill drains in 21 steps over the given time, then destroys the icon.
/// ResetCountDown restarts the drain from full.
/// </summary>
public class EffectStatus : MonoBehaviour {

    private Image img;

    void Awake()
    {
        img = GetComponent<Image>();
    }

	public void SetIcon(Sprite icon, float time)
    {
        img.sprite = icon;
        StartCoroutine(CountDownIE(time));
    }

    IEnumerator CountDownIE(float time)
    {
        // For example, time 4 gives fills of 1.0, 0.95, down to 0, each followed by a 0.2 s wait,
        // about 4.2 s in total before destruction.
        float waitTime = time / 20;
        for (int i = 20; i >= 0; i--)
        {
            img.fillAmount = 0.05f * i;
            yield return new WaitForSeconds(waitTime);
        }
        Destroy(gameObject);
    }

    public void ResetCountDown(float time)
    {
        // The running countdown is stopped first so that two drains never overlap.
        StopAllCoroutines();
        StartCoroutine(CountDownIE(time));
    }
}
