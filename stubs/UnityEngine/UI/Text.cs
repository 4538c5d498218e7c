// Stand-in for Unity's UI Text: the string it shows.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
