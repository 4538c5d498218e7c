// Stand-in for Unity's StandaloneInputModule and PhysicsRaycaster: the parts of a scene that turn
// real input into pointer events; here PointerInput sends them, so these only mark the scene.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : UIBehaviour { }

    public class PhysicsRaycaster : UIBehaviour { }
}
