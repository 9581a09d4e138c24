// Stand-in for the Unity engine (namespace UnityEngine), which cannot run here: only the members that the
// game's scripts call, plus the hooks a host needs to play the engine's part (Engine.run and reset,
// Resources.register, Input's touch point and keys, Random.m_fixed, PlayerPrefs.m_file). No renderer and
// no physics simulation: a host delivers contacts with SendMessage, as Unity's physics would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    }

    /// <summary>
    /// Holds just the Euler angles it was made from; Unity's Quaternion stores x, y, z and w and
    /// works out eulerAngles from them.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>Only named, by MainGameView's using alias.</summary>
    public struct Color32
    {
    }

    public class Object
    {
        public string name;

        /// <summary>A new copy of a prefab: its registered recipe, else a blank object.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and the copy is built fresh from its recipe,
            // so changes made to the original are not carried over; Unity's Instantiate clones any
            // Object with its current state.
            GameObject prefab = (GameObject)(Object)original;
            GameObject copy = prefab.m_recipe != null ? prefab.m_recipe() : new GameObject();
            copy.name = original.name + "(Clone)";
            return (T)(Object)copy;
        }

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed here, and no OnDisable or OnDestroy is sent; Unity
            // also destroys single components and sends both.
            Engine.s_destroying.Add((GameObject)obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool m_started;

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1);
        }

        /// <summary>Runs on scaled time, and goes on while the object is inactive, as in Unity.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.s_invokes.Add(new Engine.Invocation { m_target = this, m_method = methodName, m_time = time, m_repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.s_invokes.RemoveAll(i => i.m_target == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.s_invokes.RemoveAll(i => i.m_target == this && i.m_method == methodName);
        }

        /// <summary>Calls the method by name, public or not, as Unity calls Start, Update and messages.</summary>
        internal bool call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return false;
            }

            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value);
        }

        public Vector3 position
        {
            // Adds up the parents' positions only; Unity also applies each parent's rotation and
            // scale.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public int childCount => m_children.Count;
        internal List<Transform> siblings => m_parent == null ? Engine.s_roots : m_parent.m_children;

        public Transform GetChild(int index) => m_children[index];

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform parent)
        {
            siblings.Remove(this);
            m_parent = parent;
            siblings.Add(this);
        }

        /// <summary>Rotations are kept but not simulated, so a direction stays as it is.</summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Func<GameObject> m_recipe;
        private bool m_active = true;
        public string tag = "Untagged";

        public GameObject() : this(null)
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.s_roots.Add(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy)
            {
                SendMessage(value ? "OnEnable" : "OnDisable", null, false);
                foreach (Transform t in Engine.active(transform.m_children))
                {
                    t.gameObject.SendMessage(value ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // Unity's serializer leaves a public array field empty, not null.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType.IsArray && field.GetValue(component) == null)
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            }

            m_components.Add(component);
            // OnEnable is sent with no Awake before it; Unity calls Awake first.
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.call("OnEnable", null);
            }

            return component;
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            Engine.active(new[] { transform }).SelectMany(t => t.gameObject.m_components.OfType<T>()).ToArray();

        /// <summary>Calls the method on every script of the object; it must have a receiver unless told otherwise.</summary>
        public void SendMessage(string methodName, object value = null, bool requireReceiver = true)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToArray())
            {
                received |= behaviour.call(methodName, value);
            }

            // A missing receiver throws here, where Unity only logs an error.
            if (!received && requireReceiver)
            {
                throw new MissingMethodException(name + " has no " + methodName);
            }
        }

        public static GameObject Find(string name) =>
            Engine.active(Engine.s_roots).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    /// <summary>The host's side of the engine: it runs the frames and resets the scene.</summary>
    public static class Engine
    {
        public const float m_frameTime = 0.02f;
        internal static readonly List<Transform> s_roots = new List<Transform>();
        internal static readonly List<GameObject> s_destroying = new List<GameObject>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();

        internal class Invocation
        {
            public MonoBehaviour m_target;
            public string m_method;
            public double m_time;
            public float m_repeat;
        }

        /// <summary>Runs frames for the given seconds of real time, one frame at least.</summary>
        public static void run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / m_frameTime));
            for (int i = 0; i < frames; i++)
            {
                frame();
            }
        }

        /// <summary>A new, empty scene: nothing of the last one stays but the prefab recipes.</summary>
        public static void reset()
        {
            s_roots.Clear();
            s_destroying.Clear();
            s_invokes.Clear();
            DG.Tweening.DOTween.s_tweens.Clear();
            Time.timeScale = 1;
            Input.m_keys.Clear();
            Input.s_heldBefore.Clear();
            PlayerPrefs.s_values = null;
        }

        /// <summary>The active objects under the given ones, each before its children.</summary>
        internal static List<Transform> active(IEnumerable<Transform> from, List<Transform> list = null)
        {
            list = list ?? new List<Transform>();
            foreach (Transform t in from.ToArray())
            {
                if (t.gameObject.activeSelf)
                {
                    list.Add(t);
                    active(t.m_children, list);
                }
            }

            return list;
        }

        private static List<MonoBehaviour> behaviours() => active(s_roots).SelectMany(t => t.gameObject.m_components.OfType<MonoBehaviour>()).ToList();

        private static Transform root(Transform t) => t.m_parent == null ? t : root(t.m_parent);

        private static void frame()
        {
            float deltaTime = m_frameTime * Time.timeScale;
            // Start, before the first Update, for every active script; a Start may make new ones.
            List<MonoBehaviour> fresh;
            while ((fresh = behaviours().Where(b => !b.m_started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh.Where(b => b.gameObject.activeInHierarchy))
                {
                    behaviour.m_started = true;
                    behaviour.call("Start", null);
                }
            }

            foreach (MonoBehaviour behaviour in behaviours())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.call("Update", null);
                }
            }

            foreach (Invocation invocation in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(invocation) || (invocation.m_time -= deltaTime) > 0.0001)
                {
                    continue;
                }

                if (invocation.m_repeat < 0)
                {
                    s_invokes.Remove(invocation);
                }
                else
                {
                    invocation.m_time += invocation.m_repeat;
                }

                invocation.m_target.call(invocation.m_method, null);
            }

            DG.Tweening.DOTween.update(deltaTime);
            foreach (GameObject destroyed in s_destroying.ToArray())
            {
                destroyed.transform.siblings.Remove(destroyed.transform);
            }

            s_destroying.Clear();
            s_invokes.RemoveAll(i => !s_roots.Contains(root(i.m_target.transform)));
            Input.s_heldBefore.Clear();
            Input.s_heldBefore.UnionWith(Input.m_keys);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>The host sets the touch point and the keys held; a key is down on the first frame it is held.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> m_keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_heldBefore = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => m_keys.Contains(key) && !s_heldBefore.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed to a portrait 1080 by 1920; Unity gives the device's real size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>A host may fix the value, so that a run takes a known path.</summary>
        public static float? m_fixed;

        /// <summary>
        /// NextDouble never gives 1, while Unity's Random.value can give both 0 and 1.
        /// </summary>
        public static float value => m_fixed ?? (float)s_random.NextDouble();
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    /// <summary>Forces change the velocity as one physics step (0.02 s) would; nothing moves the body.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// The force is not turned by the body's rotation, whereas Unity turns a relative force
        /// into the body's own frame.
        /// </summary>
        public void AddRelativeForce(Vector3 force)
        {
            push(force);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > 0 && distance < explosionRadius)
            {
                push(away * (explosionForce * (1 - distance / explosionRadius) / distance));
            }
        }

        private void push(Vector3 force)
        {
            // Any constraint at all blocks the force here; Unity freezes only the constrained
            // axes.
            if (!isKinematic && constraints == RigidbodyConstraints.None)
            {
                velocity = velocity + force * (0.02f / mass);
            }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Tests each active, enabled collider's centre against the radius; Unity tests the
        /// collider's shape, so a large collider whose centre lies outside the sphere still counts
        /// there.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.active(Engine.s_roots).Select(t => t.GetComponent<Collider>())
                .Where(c => c != null && c.enabled && (c.transform.position - position).magnitude <= radius).ToArray();
    }

    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class TrailRenderer : Component
    {
        public int sortingOrder;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Prints what plays, as the player would hear it.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Console.WriteLine((loop ? "music " : "sound ") + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound " + clip.name);
        }

        public void Stop()
        {
            if (clip != null)
            {
                Console.WriteLine("stop " + clip.name);
            }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> s_recipes = new Dictionary<string, Func<GameObject>>();

        /// <summary>The host registers how a prefab is built; Instantiate builds a new copy each time.</summary>
        public static void register(string path, Func<GameObject> recipe)
        {
            s_recipes[path] = recipe;
        }

        /// <summary>A registered prefab, else a blank placeholder named by the path: missing art, sprites and sounds.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Each call makes a new asset, and a path with nothing registered still gives one,
            // where Unity gives null and returns the same loaded asset each time.
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            if (asset is GameObject prefab)
            {
                // A prefab is an asset, not a part of the scene.
                Engine.s_roots.Remove(prefab.transform);
                s_recipes.TryGetValue(path, out prefab.m_recipe);
            }

            return asset;
        }
    }

    /// <summary>Kept in a file, a "key=value" line each, so that a restart finds them.</summary>
    public static class PlayerPrefs
    {
        public static string m_file = "PlayerPrefs.txt";
        internal static Dictionary<string, string> s_values;

        private static Dictionary<string, string> values() =>
            s_values = s_values ?? (File.Exists(m_file)
                ? File.ReadAllLines(m_file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>());

        public static int GetInt(string key, int defaultValue) => values().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;

        public static void SetInt(string key, int value)
        {
            values()[key] = value.ToString();
        }

        /// <summary>
        /// Only Save writes the file; Unity also writes its prefs when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(m_file, values().Select(p => p.Key + "=" + p.Value));
        }
    }
}
