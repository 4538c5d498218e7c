// Stand-in for Unity's renderers: which materials an object is drawn with (nothing is drawn).
// A renderer starts with one blank material, as the scene's renderers hold one; material and
// materials hand out this renderer's own copies of the shared ones, as in Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared;

        Material[] Shared
        {
            get
            {
                if (shared == null) shared = new[] { new Material(Shader.Find("Standard")) { name = name } };
                return shared;
            }
        }

        public Material sharedMaterial { get { return Shared[0]; } }

        public Material material { get { return materials[0]; } }

        public Material[] materials
        {
            get
            {
                Material[] all = Shared;
                for (int i = 0; i < all.Length; i++)
                    if (all[i] != null && all[i].owner != this)
                        all[i] = new Material(all[i]) { name = all[i].name + " (Instance)", owner = this };
                return (Material[])all.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
}
