/*
 * Fires the Idle2 animator trigger again and again, waiting a random 5 to 15 seconds before each
 * firing.
 */
using UnityEngine;
using System.Collections;

public class ChangeIdleAnimation : MonoBehaviour 
{
    private const float minTime = 5;
    private const float maxTime = 15;
    private const string animKey = "Idle2";

    private Animator anim;

    void Awake () 
    {
        anim = GetComponent<Animator>();
    }

	void Start () 
    {
        StartCoroutine(ChangeAnimationIE());
    }

    IEnumerator ChangeAnimationIE()
    {
        while(true)
        {
            float rdTime = Random.Range(minTime, maxTime);
            // A realtime wait ignores Time.timeScale, so the intervals keep running even when game
            // time is scaled to zero.
            yield return new WaitForSecondsRealtime(rdTime);
            anim.SetTrigger(animKey);
        }
    }
}
