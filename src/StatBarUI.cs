/*
 * Shows one stat as a text value, a fill bar tweened with DOTween, and a second fill image that
 * marks a projected value.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatBarUI : MonoBehaviour
{
    [SerializeField]
    private Text _value;
    [SerializeField]
    private Image _fill;
    [SerializeField]
    private Image _next;

    public void SetValue(string value)
    {
        _value.text = value;
    }

    public void SetSlider(float current, float max)
    {
        // Tweens the fill from its present amount to current/max over half a second; e.g. 30 of
        // 120 eases to 0.25.
        DOTween.To(() => _fill.fillAmount, x => _fill.fillAmount = x, current / max, 0.5f).SetEase(Ease.InOutSine);
    }

    public void SetSliderRevert(float current, float min, float max)
    {
        // Inverted scale where a lower value fills more: with min 2, max 5 and current 3, the fill
        // is (5+2-3)/5 = 0.8.
        DOTween.To(() => _fill.fillAmount, x => _fill.fillAmount = x, (max + min - current) / max, 0.5f).SetEase(Ease.InOutSine);
    }

    IEnumerator SliderRoutine(float target)
    {
        var current = 0f;
        while (current < target)
        {
            current += Time.deltaTime;
            _fill.fillAmount = current;
            yield return null;
        }
        _fill.fillAmount = target;
    }

    public void SetHandle(float current, float max)
    {
        // Clamps to max so the marker never passes a full bar.
        if(current > max)
        {
            current = max;
        }
        _next.fillAmount = current / max;
    }

    public void SetHandleRevert(float current, float min, float max)
    {
        if (current < min)
        {
            current = min;
        }
        _next.fillAmount = (max + min - current) / max;
    }
}
