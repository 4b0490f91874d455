/*
 * On start, sets a uniform scale of minScale, then tweens it with DOTween to maxScale over
 * scaleTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScaleByTime : MonoBehaviour
{
	public float scaleTime;
	public float minScale, maxScale;
    void Start()
    {
        transform.localScale = Vector3.one * minScale;
        transform.DOScale(Vector3.one * maxScale, scaleTime);
    }

}
