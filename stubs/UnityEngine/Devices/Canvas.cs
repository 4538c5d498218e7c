// Stand-in for Unity's Canvas: the root of a UI, switched on and off; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
