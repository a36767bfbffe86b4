// Stand-in for Unity's UI (Text, Image, Button, Slider, ScrollRect, CanvasGroup) and UnityEvent.
// Nothing is drawn; Button.Click is the host's click.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;
        [SerializeField] bool m_Interactable = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.black;
        public string text { get => m_Text; set => m_Text = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Behaviour
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>The host's click, run as inside a frame: reaches the listeners only while the
        /// object is active and the Button enabled.</summary>
        public void Click()
        {
            // Ignores interactability. Unity's Button also stays silent when it, or an enclosing
            // CanvasGroup, is not interactable.
            if (enabled && gameObject.activeInHierarchy) Host.InFrame(onClick.Invoke);
        }
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class ScrollRect : Behaviour
    {
        [SerializeField] float m_HorizontalNormalizedPosition;
        public float horizontalNormalizedPosition { get => m_HorizontalNormalizedPosition; set => m_HorizontalNormalizedPosition = value; }
    }
}
