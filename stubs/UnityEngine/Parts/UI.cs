// Stand-in for UnityEngine.UI (Unity UI package): Graphic, Image, Text, Selectable, Button (+ButtonClickedEvent), Slider,
// LayoutElement. They hold their values; Button.OnPointerClick invokes onClick when the button is active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        private float m_FillAmount = 1f;
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable and not blocked by a non-interactable CanvasGroup above it (as Unity).</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>A tap: invokes onClick if the button is active in the hierarchy, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        // Value stays within [minValue, maxValue], as in Unity; minValue is 0.
        private void Set(float input) => m_Value = Mathf.Clamp(input, Math.Min(0f, m_MaxValue), Math.Max(0f, m_MaxValue));
    }

    public class LayoutElement : UIBehaviour { }
}
