/*
 * Plays the assigned clip via the shared sound manager on each entry to this animator state.
 */
using UnityEngine;

public class PlaySound : StateMachineBehaviour
{
    [SerializeField] private AudioClip _clip;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        AutoSingleton<SoundManager>.Instance.Play(_clip);
    }
}
