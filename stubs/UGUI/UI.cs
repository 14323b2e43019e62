// Stand-in for UnityEngine.UI (Unity UI package): Graphic, Image, Selectable, Button, Toggle, Slider,
// ScrollRect, GridLayoutGroup, LayoutRebuilder. Not Unity's code: a plain C# stand-in. Nothing is drawn:
// the widgets keep what the code sets, with Unity's ranges (fill 0..1, slider value within its range).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : UIBehaviour
    {
        Image m_Image;

        public bool interactable { get; set; } = true;

        // The Image the selectable colours: the one set, else the Image on the same object.
        public Image image
        {
            get { return m_Image != null ? m_Image : (gameObject != null ? gameObject.GetComponent<Image>() : null); }
            set { m_Image = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }

        public void SetIsOnWithoutNotify(bool value)
        {
            isOn = value;
        }
    }

    public class Slider : Selectable
    {
        const float m_MinValue = 0f;
        float m_MaxValue = 1f;
        float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; m_Value = Clamp(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Clamp(value); }
        }

        public void SetValueWithoutNotify(float input)
        {
            m_Value = Clamp(input);
        }

        float Clamp(float v)
        {
            return m_MinValue <= m_MaxValue ? Mathf.Clamp(v, m_MinValue, m_MaxValue) : Mathf.Clamp(v, m_MaxValue, m_MinValue);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public static class LayoutRebuilder
    {
        // No layout is drawn here, so there is nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
