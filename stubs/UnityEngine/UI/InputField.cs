// Stand-in for Unity's UI InputField: its text, and focus, which it has while it is the selected
// object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = "";
        bool m_Focused;

        public bool isFocused { get { return m_Focused; } }

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public override void OnSelect(BaseEventData eventData) { m_Focused = true; }

        public override void OnDeselect(BaseEventData eventData) { m_Focused = false; }
    }
}
