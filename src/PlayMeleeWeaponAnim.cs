/*
 * Starts a melee swing by setting the animator's "Fire2" trigger and showing the trail;
 * EndMeleeAnimator hides the trail again.
 */
using UnityEngine;

public class PlayMeleeWeaponAnim : MonoBehaviour
{
    public Animator anim;
    public GameObject trail;
	public void DoMeleeAnimation()
	{
        print("trigger start");
        anim.SetTrigger("Fire2");
        trail.SetActive(true);
	}

    public void EndMeleeAnimator()
    {
        print("trigger end");
        trail.SetActive(false);
    }
}
