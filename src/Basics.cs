using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour {
    public Transform cubeA;
    public Transform cubeB;

    void Start() {
        // Set up DOTween before any tween here is made: no tween recycling, safe mode on, and only
        // errors get logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Move cubeA.position.x and cubeA.position.y to these new values
        // relative to their current position, in 1 second
        cubeA.DOMove(new Vector3(-2, 2, 0), 1)
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);

        // The same relative yoyo move as cubeA, built with the generic getter/setter form in place
        // of the DOMove shortcut.
        DOTween.To(() => cubeB.position, // Getter
            x => cubeB.position = x,     // Setter
            new Vector3(-2, 2, 0),       // End value
            1)                           // Duration
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }
}
