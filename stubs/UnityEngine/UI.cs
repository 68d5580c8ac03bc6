// Stand-in for Unity's UnityEngine.UI components (holds state; no rendering).
using UnityEngine.Events;

namespace UnityEngine
{
    public class Font : Object
    {
        public bool dynamic = true;
        public int lineHeight;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float preferredWidth => sprite == null ? 0 : sprite.rect.width;

        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rectTransform)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;

        /// <summary>
        /// The width is estimated as half the font size per character, so "abcd" at size 50 gives
        /// 100; Unity measures the font's glyphs instead.
        /// </summary>
        public float preferredWidth => text.Length * fontSize / 2f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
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
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        private float m_Value;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        public float value
        {
            get => m_Value;
            // This only clamps the value; Unity's Slider also fires onValueChanged when the value
            // changes.
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }
}
