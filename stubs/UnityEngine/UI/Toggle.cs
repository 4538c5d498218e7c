// Stand-in for Unity's UI Toggle and ToggleGroup: a click flips isOn; in a group, turning one on
// turns the others off, and the last one on stays on unless the group allows switching off.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                // Turning off a group's last toggle is refused here without an event; Unity turns
                // it back on and still sends onValueChanged.
                if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                m_OnValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        internal void SetOffFromGroup()
        {
            if (!m_IsOn) return;
            m_IsOn = false;
            m_OnValueChanged.Invoke(false);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != toggle) t.SetOffFromGroup();
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles)
                if (t != toggle && t.isOn) return true;
            return false;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return m_Toggles.FindAll(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            foreach (Toggle t in m_Toggles.ToArray()) t.SetOffFromGroup();
        }
    }
}
