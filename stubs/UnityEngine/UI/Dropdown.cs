// Stand-in for Unity's UI Dropdown: options, the chosen value shown in the caption (the child
// "Label"), onValueChanged when the value changes. A click opens the list: a child "Dropdown List"
// with one row per option (a DropdownItem with a Toggle and an "Item Label" Text); clicking a row
// chooses it and closes the list.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        protected internal class DropdownItem : MonoBehaviour
        {
            public Text text { get; set; }
            public Toggle toggle { get; set; }
        }

        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        Text m_CaptionText;
        GameObject m_List;
        readonly List<DropdownItem> m_Items = new List<DropdownItem>();
        DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public Text captionText
        {
            get
            {
                // Unity uses only the caption assigned to it; the stub looks up the child Label on
                // first use, and this stub's Transform.Find creates it if it is absent.
                if (m_CaptionText == null) m_CaptionText = transform.Find("Label").GetComponent<Text>();
                return m_CaptionText;
            }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            string shown = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : null;
            captionText.text = shown ?? "";
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options) m_Options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity's click only opens the list, which closes through a blocker or a choice; here
            // a second click closes it.
            if (m_List != null) Hide();
            else Show();
        }

        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_List != null) return;
            m_List = new GameObject("Dropdown List");
            m_List.transform.SetParent(transform, false);
            for (int i = 0; i < m_Options.Count; i++)
            {
                var row = new GameObject("Item " + i + ": " + m_Options[i].text);
                row.transform.SetParent(m_List.transform, false);
                var label = new GameObject("Item Label");
                label.transform.SetParent(row.transform, false);
                DropdownItem item = row.AddComponent<DropdownItem>();
                item.text = label.AddComponent<Text>();
                item.text.text = m_Options[i].text;
                item.toggle = row.AddComponent<Toggle>();
                item.toggle.isOn = i == m_Value;
                int index = i;
                item.toggle.onValueChanged.AddListener(on => OnSelectItem(index));
                m_Items.Add(item);
            }
        }

        public void Hide()
        {
            if (m_List == null) return;
            foreach (DropdownItem item in m_Items) DestroyItem(item);
            m_Items.Clear();
            // Unity fades the list out before destroying it; here no fade is run.
            Destroy(m_List);
            m_List = null;
        }

        protected virtual void DestroyItem(DropdownItem item) { }

        void OnSelectItem(int index)
        {
            value = index;
            Hide();
        }
    }
}
