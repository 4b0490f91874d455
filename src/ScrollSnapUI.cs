/*
 * Adds page-indicator dots and timed auto-advance to a ScrollSnap. Dragging pauses auto-advance,
 * and releasing or calling SnapTo restarts it. Each finished snap animation lights the dot for the
 * new page. Start does not begin auto-advance, so it first runs after SnapTo or a release.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollSnapUI : MonoBehaviour
{
    [SerializeField]
    private ScrollSnap _scrollSnap;
    [SerializeField]
    private Image[] _nodes;
    [SerializeField]
    private bool _doubleIndex;

    [SerializeField]
    private bool _autoSnap = true;
    [SerializeField]
    private float _timeSnap = 3;

    private readonly Color _deactiveColor = new Color(0.5f, 0.5f, 0.5f, 1);

    private int _currentNode;
    private Coroutine _snapRoutine;

    private void Start()
    {
        _scrollSnap.SnapToNext();
        _scrollSnap.SnapToPrev();
        _scrollSnap.onDrag = PauseAutoSnap;
        _scrollSnap.onRelease.AddListener(OnRelease);
        _scrollSnap.onLerpComplete.AddListener(OnLerpComplete);
        // With _doubleIndex, pages map to two dots by parity: page 3 lights dot 1. The dot array
        // must cover every resulting index.
        _currentNode = _doubleIndex ? _scrollSnap.CurrentIndex % 2 : _scrollSnap.CurrentIndex;
        ActiveNode();
    }

    public void SnapTo(int index)
    {
        _scrollSnap.SnapToIndex(index);
        AutoSnap();
    }

    /// <summary>
    /// Stops any running routine before starting a new one, so only one timer advances the scroll
    /// at a time.
    /// </summary>
    private void AutoSnap()
    {
        if (!_autoSnap)
        {
            return;
        }
        PauseAutoSnap();
        _snapRoutine = StartCoroutine(AutoSnapRoutine(_timeSnap));
    }

    public void PauseAutoSnap()
    {
        if (_snapRoutine != null)
        {
            StopCoroutine(_snapRoutine);
        }
    }

    /// <summary>
    /// Adds frame time until the interval is reached, then subtracts the interval so the overshoot
    /// carries over. With a 3 s interval, reaching 3.02 leaves 0.02 plus the frame time toward the
    /// next advance. The loop exits once _autoSnap is false.
    /// </summary>
    private IEnumerator AutoSnapRoutine(float time)
    {
        float timeCount = 0;
        while (_autoSnap)
        {
            if (timeCount < _timeSnap)
            {
                timeCount += Time.deltaTime;
            }
            else
            {
                timeCount -= time;
                timeCount += Time.deltaTime;
                _scrollSnap.SnapToNext();
            }
            yield return null;
        }
    }

    private void ActiveNode()
    {
        // The previous dot is greyed before the new index is read, so only one dot stays white.
        _nodes[_currentNode].color = _deactiveColor;
        _currentNode = _doubleIndex ? _scrollSnap.CurrentIndex % 2 : _scrollSnap.CurrentIndex;
        _nodes[_currentNode].color = Color.white;
    }

    private void OnRelease(int index)
    {
        AutoSnap();
    }

    private void OnLerpComplete()
    {
        ActiveNode();
    }
}
