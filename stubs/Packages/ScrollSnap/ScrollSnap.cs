// Stand-in for ScrollSnap (a scroll-snap carousel UI component): pages are the LayoutElement children of content;
// snapping picks a page (clamped), raises onRelease with its index and onLerpComplete when the slide is over.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollSnap : MonoBehaviour
{
    [Serializable] public class OnReleaseEvent : UnityEvent<int> { }
    [Serializable] public class OnLerpCompleteEvent : UnityEvent { }

    /// <summary>The scrolled container; its children with a LayoutElement are the pages.</summary>
    public Transform content;

    /// <summary>Raised while the user drags the pages.</summary>
    public Action onDrag;
    public OnReleaseEvent onRelease = new OnReleaseEvent();
    public OnLerpCompleteEvent onLerpComplete = new OnLerpCompleteEvent();

    // A snap slides for 200 ms of game time.
    private const float LerpTime = 0.2f;

    private int cellIndex;
    private float lerpLeft;
    private bool isLerping;

    public int CurrentIndex => cellIndex;

    public void SnapToNext() => SnapToIndex(cellIndex + 1);

    public void SnapToPrev() => SnapToIndex(cellIndex - 1);

    public void SnapToIndex(int newCellIndex)
    {
        cellIndex = Mathf.Clamp(newCellIndex, 0, Math.Max(PageCount() - 1, 0));
        onRelease.Invoke(cellIndex);
        isLerping = true;
        lerpLeft = LerpTime;
    }

    public void PushLayoutElement(LayoutElement element)
    {
        element.transform.SetParent(content);
    }

    public void PopLayoutElement()
    {
        LayoutElement last = null;
        for (int i = 0; i < content.childCount; i++)
        {
            LayoutElement e = content.GetChild(i).GetComponent<LayoutElement>();
            if (e != null) last = e;
        }
        last.transform.SetParent(null);
        Destroy(last.gameObject);
    }

    private int PageCount()
    {
        int count = 0;
        for (int i = 0; i < content.childCount; i++)
            if (content.GetChild(i).GetComponent<LayoutElement>() != null) count++;
        return count;
    }

    private void Update()
    {
        if (!isLerping) return;
        lerpLeft -= Time.deltaTime;
        if (lerpLeft > 0f) return;
        isLerping = false;
        onLerpComplete.Invoke();
    }
}
