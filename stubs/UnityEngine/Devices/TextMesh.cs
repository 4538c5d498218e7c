// Stand-in for Unity's TextMesh: the text shown in the 3D scene (nothing is drawn).
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
