// Stand-in for Unity's Handheld: there is no motor here, so a vibration is logged.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }
}
