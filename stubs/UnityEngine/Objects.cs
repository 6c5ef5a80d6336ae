// Stand-in for the Unity engine's scene objects and components: only what the game's scripts
// and a host call. No physics and no rendering: a renderer only keeps what it is told to draw.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Takes a component off its object, or an object out of the scene.</summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                Engine.objects.Remove(g);
                foreach (Component c in g.components) c.destroyed = true;
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
        }

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b && this == b;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Active().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(o => o.tag == tag).ToArray();
        static IEnumerable<GameObject> Active() => Engine.objects.Where(o => o.activeSelf);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adds a component; a script gets its Awake at once.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            Component c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Call(b, "Awake");
            return c;
        }

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>Calls the named method on every script of this object, as a physics event does.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The first T on this object or, depth first, on its children.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the coroutine at once up to its first yield; the frames resume it.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Start(routine); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = float.PositiveInfinity;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public Color startColor { get; private set; }
        public float startWidth { get; private set; }

        public void SetPosition(int index, Vector3 p) { positions[index] = p; }
        public Vector3 GetPosition(int index) => positions[index];
        public void SetColors(Color start, Color end) { startColor = start; }
        public void SetWidth(float start, float end) { startWidth = start; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }
}
