// Stand-in for Unity UI (UnityEngine.UI): the controls; setting a Toggle's or Slider's value fires onValueChanged on a
// change; an enabled Toggle in a ToggleGroup turns the group's other toggles off.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// Nothing here raises onClick, unlike Unity's Button, which invokes it on a click or
        /// submit.
        /// </summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        [System.NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool m_IsOn;

        void OnEnable() { if (group != null) group.toggles.Add(this); }
        void OnDisable() { if (group != null) group.toggles.Remove(this); }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (group != null && group.toggles.Contains(this))
                {
                    if (value) { foreach (var t in group.toggles.ToArray()) if (t != this) t.isOn = false; }
                    else if (!group.allowSwitchOff && !group.toggles.Exists(t => t.m_IsOn)) m_IsOn = true;
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// With no minValue setter the range always starts at 0, unlike Unity's Slider.
        /// </summary>
        float m_Value, m_MinValue, m_MaxValue = 1f;

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public SubmitEvent onEndEdit = new SubmitEvent();
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        /// <summary>
        /// Both do nothing here, while Unity's put focus on the field.
        /// </summary>
        public void Select() { }
        public void ActivateInputField() { }
    }
}
