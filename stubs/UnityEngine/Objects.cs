// Stand-in for the Unity engine (not on these machines): objects, components, transforms and the
// plain components the scripts use. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Clones the hierarchy with its components and public fields; references that led inside
        /// the original lead to the clone's own parts. The clone wakes at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.Clone(null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(pair => pair.Key is Component && !(pair.Key is Transform))) {
                // Copies only public fields. Unity also copies private fields marked
                // [SerializeField] and skips public fields of types it cannot serialize, so a
                // clone here can differ from the engine's clone.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    object value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object inner && map.TryGetValue(inner, out Object mapped) ? mapped : value);
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            EngineHost.Awaken(clone);
            return (T)map[original];
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => EngineHost.destroyQueue.Add(obj);

        /// <summary>As in the engine, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public enum PrimitiveType { Cube }

    public class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            Attach(new Transform());
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value) {
            activeSelf = value;
            EngineHost.Awaken(this);
        }

        /// <summary>The components of type T on every object active in the hierarchy.</summary>
        internal static IEnumerable<T> Live<T>() => all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>());

        /// <summary>
        /// Compares whole names only. Unity's Find also accepts a path containing '/' and walks the
        /// hierarchy along it.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>
        /// Only Cube exists here, and the object gets a BoxCollider alone. Unity also has Sphere,
        /// Capsule, Cylinder, Plane and Quad, and gives every primitive a MeshFilter and a
        /// MeshRenderer as well.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) {
            var go = new GameObject(type.ToString());
            go.AddComponent<BoxCollider>();
            return go;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            Component component = Attach((Component)Activator.CreateInstance(type, true));
            EngineHost.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>UI components and RectTransform turn the object's transform into a RectTransform.</summary>
        Component Attach(Component component) {
            component.gameObject = this;
            if (components.Count > 0 && !(transform is RectTransform) && (component is RectTransform || component.GetType().Namespace == "UnityEngine.UI")) {
                Transform old = transform;
                var rect = new RectTransform { gameObject = this, localPosition = old.localPosition, localScale = old.localScale, euler = old.euler, parentLink = old.parentLink, children = old.children };
                old.children.ForEach(child => child.parentLink = rect);
                if (old.parentLink != null) old.parentLink.children[old.parentLink.children.IndexOf(old)] = rect;
                components[0] = rect;
                if (component is RectTransform) return rect;
            }
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map) {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            foreach (Component component in components.Skip(1)) map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            copy.transform.localPosition = transform.localPosition;
            copy.transform.euler = transform.euler;
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent, false);
            map[transform] = copy.transform;
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
    }

    /// <summary>Children follow their parent's position, rotation about z and scale.</summary>
    public class Transform : Component {
        internal Transform parentLink;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentLink; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localEulerAngles {
            get => new Vector3((euler.x % 360 + 360) % 360, (euler.y % 360 + 360) % 360, (euler.z % 360 + 360) % 360);
            set => euler = value;
        }

        float angle => euler.z + (parentLink?.angle ?? 0);
        public Vector3 lossyScale => parentLink == null ? localScale : Vector3.Scale(parentLink.lossyScale, localScale);

        public Vector3 position {
            get => parentLink == null ? localPosition : parentLink.TransformPoint(localPosition);
            set => localPosition = parentLink == null ? value : parentLink.InverseTransformPoint(value);
        }

        public Quaternion rotation {
            get => Quaternion.Euler(0, 0, angle);
            // Keeps only the angle about z, whereas Unity keeps the full 3D rotation.
            set => euler = new Vector3(0, 0, value.eulerAngles.z - (parentLink?.angle ?? 0));
        }

        public Vector3 TransformPoint(Vector3 point) => position + Rotate(Vector3.Scale(lossyScale, point), angle);

        public Vector3 InverseTransformPoint(Vector3 point) => Unscale(Rotate(point - position, -angle), lossyScale);

        static Vector3 Unscale(Vector3 v, Vector3 scale) => new Vector3(v.x / scale.x, v.y / scale.y, v.z / scale.z);

        internal static Vector3 Rotate(Vector3 v, float degrees) {
            float cos = MathF.Cos(degrees * MathF.PI / 180), sin = MathF.Sin(degrees * MathF.PI / 180);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        /// <summary>By default keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 worldPosition = position, scale = lossyScale;
            float worldAngle = angle;
            parentLink?.children.Remove(this);
            parentLink = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) {
                position = worldPosition;
                rotation = Quaternion.Euler(0, 0, worldAngle);
                localScale = Unscale(scale, newParent?.lossyScale ?? Vector3.one);
            }
        }
    }

    public class RectTransform : Transform { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component {
        public string text;
    }

    public class Light : Behaviour {
        public float range = 10;
    }

    /// <summary>Orthographic, looking along +z; orthographicSize is half the view's height.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public static Camera main => GameObject.Live<Camera>().FirstOrDefault(camera => camera.gameObject.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 point) {
            Vector3 center = transform.position;
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(center.x + (point.x / Screen.width * 2 - 1) * halfWidth, center.y + (point.y / Screen.height * 2 - 1) * orthographicSize, center.z + point.z);
        }

        public Ray ScreenPointToRay(Vector3 point) => new Ray(ScreenToWorldPoint(new Vector3(point.x, point.y)), Vector3.forward);
    }
}
