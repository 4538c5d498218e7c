// Stand-in for Unity's GridLayoutGroup, CanvasScaler and Outline: their settings are stored; nothing
// is laid out, scaled or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class Outline : UIBehaviour { }
}
