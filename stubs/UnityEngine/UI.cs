// Stand-in for Unity's UI: buttons, toggles, texts, images, canvas groups and events; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg) { foreach (var c in m_Calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Only alpha is kept here; Unity's CanvasGroup also has interactable and blocksRaycasts, which
    /// act on its children.
    /// </summary>
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float m_Fill = 1;
        public Sprite sprite { get; set; }
        /// <summary>True once the code has set the fill, so the screen dump shows it.</summary>
        public bool fillUsed { get; private set; }
        public float fillAmount { get => m_Fill; set { m_Fill = Mathf.Clamp01(value); fillUsed = true; } }
        /// <summary>
        /// Does nothing here; in Unity it resizes the image's RectTransform to the sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ToggleGroup : MonoBehaviour { }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn;
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        /// <summary>Fires onValueChanged only when the value changes; turning on turns the rest of its group off.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group)
                    foreach (var other in group.GetComponentsInChildren<Toggle>(true))
                        if (other != this && other.group == group) other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }
}
