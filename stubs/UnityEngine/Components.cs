// A plain stand-in for the Unity engine, not its code: input, camera, animator, sprites and particles.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space, E, P, LeftControl, RightControl, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wentDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>The host holds a key down or lets it go.</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) wentDown.Add(key);
            else if (!isDown && held.Remove(key)) wentDown.Remove(key);
        }

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(wentDown);
            wentDown.Clear();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Any name but Horizontal reads the up and down arrows here, where Unity throws for an
        /// axis the project does not define.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0)
            : (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Orthographic, on a 1920 × 1080 screen: pixels to world units round the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float perPixel = 2 * orthographicSize / 1080;
            var at = transform.position;
            return new Vector3(at.x + (position.x - 960) * perPixel, at.y + (position.y - 540) * perPixel, at.z + position.z);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component { }
}
