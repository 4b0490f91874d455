using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {
    public Transform target;

    void Start() {
        // Timeline: the Y move and the rotation run from 0 to 1 s, and the Y scale from 1 to 2 s.
        // The X move inserted below reads Duration() as 2 s, so it spans the whole sequence.
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(target.DOMoveY(2, 1));

        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));

        //this will wait until the previous tweens finish (1 second in this example)
        //and then scales our target on the Y axis
        mySequence.Append(target.DOScaleY(.2f, 1));

        //this will happen at the same exact time as the first tween, because it's inserted at time zero
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());

        //Unify all 4 loops, meaning that a "restart" event would restart all the tweens at the same time
        //instead of just the last inserted tween. Same would goes for rewind, pause and so on, check the API
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
