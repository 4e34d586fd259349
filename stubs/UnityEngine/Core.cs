// A plain stand-in for the Unity engine, not its code: objects, behaviours, scenes and the frame loop
// that the scripts in src/ and the host part in example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, where Unity appends (Clone); only the object's
            // own components are cloned, not its children as in Unity, and the rotation argument
            // is ignored.
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.components.Clear();
            foreach (var c in original.components) copy.components.Add(c.CopyTo(copy));
            copy.transform.SetParent(null);
            copy.transform.position = position;
            Engine.Log("Instantiate " + copy.name + " at " + position);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Engine.Log("Destroy " + obj.name);
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>Takes the object out of the scene, to be copied by Instantiate.</summary>
        public GameObject AsPrefab()
        {
            Engine.objects.Remove(this);
            return this;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public void SetParent(Transform p) => parent = p;

        /// <summary>A child stands at its offset from the parent, flipped with the parent's scale.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + new Vector3(localPosition.x * parent.localScale.x, localPosition.y * parent.localScale.y, localPosition.z);
            set => localPosition = parent == null ? value : new Vector3((value.x - parent.position.x) / parent.localScale.x, (value.y - parent.position.y) / parent.localScale.y, value.z - parent.position.z);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume((this, routine));
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Application
    {
        public static bool quitCalled;
        public static void Quit() => quitCalled = true;
    }

    /// <summary>The host side: the scene, the frame loop and the engine's messages.</summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static int frame;
        public static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static int scene = -1, load = -1;
        static bool unloading;

        public static void Log(string line) => Console.WriteLine("[frame " + frame + "] " + line);

        /// <summary>Starts afresh with nothing held and loads build scene <paramref name="index"/>.</summary>
        public static void Start(int index)
        {
            frame = 0;
            Application.quitCalled = false;
            foreach (var key in Enum.GetValues<KeyCode>()) Input.SetKey(key, false);
            load = index;
            LoadPending();
        }

        public static void Frame()
        {
            frame++;
            Input.NextFrame();
            // FixedUpdate and one physics step run exactly once per frame, where Unity runs them
            // at their own fixed rate, from zero to several times a frame.
            Run("FixedUpdate");
            Physics2D.Step();
            Run("Update");
            foreach (var w in waiting.Where(w => w.wake <= Time.time + 0.0001f).ToList())
            {
                waiting.Remove(w);
                if (objects.Contains(w.owner.gameObject)) Resume((w.owner, w.routine));
            }
            while (destroyed.Count > 0)
            {
                var go = destroyed[0];
                destroyed.RemoveAt(0);
                if (objects.Remove(go)) Send(go, "OnDestroy");
            }
            LoadPending();
        }

        internal static void Resume((MonoBehaviour owner, IEnumerator routine) c)
        {
            // A yield of anything but WaitForSeconds wakes at the current time, so a routine
            // started during Update resumes later in the same frame, where Unity waits for the
            // next frame.
            if (c.routine.MoveNext()) waiting.Add((c.owner, c.routine, Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Run(string message)
        {
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            // Only Start is sent before a behaviour's first message, once its object is active;
            // this loop sends neither Awake nor OnEnable, both of which Unity calls.
            foreach (var b in live.Where(b => started.Add(b))) Call(b, "Start");
            foreach (var b in live.Where(b => b.gameObject.activeInHierarchy)) Call(b, message);
        }

        internal static void RequestLoad(int index, object asked)
        {
            if (unloading) return;
            if (index < 0 || index >= buildList.Count) Console.WriteLine("Error: scene " + asked + " is not in the build list");
            else load = index;
        }

        static void LoadPending()
        {
            if (load < 0) return;
            unloading = true;
            while (objects.Count > 0)
            {
                var old = objects.ToList();
                foreach (var go in old) Send(go, "OnDestroy");
                objects.RemoveAll(old.Contains);
            }
            unloading = false;
            destroyed.Clear();
            waiting.Clear();
            started.Clear();
            Physics2D.touching.Clear();
            scene = load;
            load = -1;
            Log("LoadScene " + scene + " " + buildList[scene].name);
            buildList[scene].build();
        }

        /// <summary>Calls a message by name, public or private, on each behaviour of the object.</summary>
        public static void Send(GameObject go, string message, object arg = null)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        static void Call(MonoBehaviour b, string message, object arg = null)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex, sceneBuildIndex);

        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.buildList.FindIndex(s => s.name == sceneName), sceneName);

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene, name = Engine.buildList[Engine.scene].name };
    }
}
