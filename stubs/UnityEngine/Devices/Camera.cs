// Stand-in for Unity's Camera: its lens settings and the viewport maths. Camera.main is the first
// enabled camera tagged MainCamera, else the first enabled camera; with none, the scene's
// "Main Camera" is built.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;

        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>();
                Camera found = cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
                if (found != null) return found;
                var go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        // x and y run from 0 to 1 across the view, z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : p.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / (2f * halfHeight * aspect), 0.5f + p.y / (2f * halfHeight), p.z);
        }
    }
}
