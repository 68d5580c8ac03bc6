// Stand-in for the Unity engine's object model: objects, components, transforms, lifecycle messages and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] internal int m_Id = ++s_NextId;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Prefab.Clone(original, null, false);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Prefab.Clone(original, parent, false);
        }

        public static void Destroy(Object obj)
        {
            Engine.s_DestroyQueue.Add(obj);
        }

        /// <summary>
        /// Does nothing here, since this stub has no scenes to unload; in Unity it keeps the object
        /// alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static T FindObjectOfType<T>()
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal bool m_IsAsset;

        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined in the project
        /// is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false, false)
        {
        }

        internal GameObject(string name, bool asset, bool rect)
        {
            m_Name = name;
            m_IsAsset = asset;
            if (!asset)
            {
                Engine.s_Objects.Add(this);
            }
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            m_Active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.m_GameObject = this;
            m_Components.Add(comp);
            if (!m_IsAsset)
            {
                Engine.Register(comp);
                if (comp is MonoBehaviour mb)
                {
                    Engine.Sync(mb);
                }
            }
            return comp;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return m_Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(m_Components.OfType<T>());
            foreach (var child in m_Transform.m_Children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in Engine.s_Objects.ToArray())
            {
                if (go.name != first || !go.activeInHierarchy)
                {
                    continue;
                }
                var found = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public bool CompareTag(string t)
        {
            return m_GameObject.CompareTag(t);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.Sync(mb);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Live;
        [NonSerialized] internal bool m_Started;
    }

    public class Transform : Component
    {
        private Vector3 m_LocalPosition;
        private float m_LocalRotation;
        private Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        /// <summary>
        /// Only the z angle is stored: x and y read as 0 and are dropped on set, unlike Unity's
        /// full 3D rotation. The read value is wrapped to [0, 360), so -30 reads as 330.
        /// </summary>
        public Vector3 localEulerAngles { get { return new Vector3(0, 0, Wrap(m_LocalRotation)); } set { m_LocalRotation = value.z; } }

        public Vector3 position
        {
            get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
        }

        float worldRotation { get { return m_LocalRotation + (m_Parent is null ? 0 : m_Parent.worldRotation); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Wrap(worldRotation)); }
            set { m_LocalRotation = value.z - (m_Parent is null ? 0 : m_Parent.worldRotation); }
        }

        public Vector3 lossyScale
        {
            get
            {
                var p = m_Parent is null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_Children.Count; } }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = m_LocalPosition + Rotate(new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z), m_LocalRotation);
            return m_Parent is null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Rotate((m_Parent is null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition, -m_LocalRotation);
            return new Vector3(local.x / m_LocalScale.x, local.y / m_LocalScale.y, local.z / m_LocalScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            float rot = worldRotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = newParent;
            newParent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                var p = newParent is null ? Vector3.one : newParent.lossyScale;
                position = pos;
                eulerAngles = new Vector3(0, 0, rot);
                m_LocalScale = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
            }
            Engine.Refresh(gameObject);
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// On a root transform this does nothing here, whereas Unity moves a root object to the end
        /// of the scene's list.
        /// </summary>
        public void SetAsLastSibling()
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent?.m_Children.Add(this);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? Rotate(translation, worldRotation) : translation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain stored value here, with no effect on position or layout, unlike Unity, where it
        /// resizes the rect.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        /// <summary>
        /// Reads only keys the host passed to Engine.PressKey before this frame's Update began, not
        /// a keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        internal static void BeginFrame()
        {
            s_Down = s_Pending;
            s_Pending = new HashSet<KeyCode>();
        }

        internal static void Press(KeyCode key)
        {
            s_Pending.Add(key);
        }
    }

    // The host's entry into the stand-in: runs frames as the Unity player loop does.
    public static class Engine
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static List<Object> s_DestroyQueue = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static float s_FixedTime;

        public static void Update(float deltaTime)
        {
            Input.BeginFrame();
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            float frameDelta = Time.deltaTime;
            s_FixedTime += frameDelta;
            // Nothing caps the fixed steps that a long frame runs, unlike Unity, which clamps
            // frame time by Time.maximumDeltaTime; with fixedDeltaTime 0.02, a 1-second frame runs
            // 50 steps. The 1e-6 slack keeps float error from dropping a step.
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = frameDelta;
            SendAll("Update");
            SendAll("LateUpdate");
            var queue = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (var obj in queue)
            {
                DestroyNow(obj);
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void Quit()
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live)
                {
                    Send(mb, "OnApplicationQuit");
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live && mb.m_Started && mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var key = (mb.GetType(), message);
            if (!s_Methods.TryGetValue(key, out var method))
            {
                // A message sent with an argument finds only one-parameter methods, and one sent
                // without an argument finds only parameterless ones; Unity also calls collision
                // messages declared with no parameter, which this lookup skips.
                for (var t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (arg == null ? 0 : 1));
                }
                s_Methods[key] = method;
            }
            try
            {
                method?.Invoke(mb, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Register(Component comp)
        {
            if (comp is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
            }
            else if (comp is Collider2D col)
            {
                s_Colliders.Add(col);
            }
        }

        internal static void Sync(MonoBehaviour mb)
        {
            var go = mb.gameObject;
            if (go.m_IsAsset || mb.m_Destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            bool live = go.activeInHierarchy && mb.enabled && !mb.m_Destroyed;
            if (live != mb.m_Live)
            {
                mb.m_Live = live;
                Send(mb, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Refresh(GameObject go)
        {
            if (go.m_IsAsset)
            {
                return;
            }
            foreach (var mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                Sync(mb);
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                foreach (var comp in go.m_Components.ToArray())
                {
                    DestroyNow(comp);
                }
                go.m_Destroyed = true;
                s_Objects.Remove(go);
                return;
            }
            var c = (Component)obj;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Live)
                {
                    mb.m_Live = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    Send(mb, "OnDestroy");
                }
                s_Behaviours.Remove(mb);
            }
            s_Colliders.Remove(c as Collider2D);
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }
    }
}
