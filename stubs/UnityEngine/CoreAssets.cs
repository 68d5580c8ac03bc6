// Stand-in for Unity's assets and prefabs: Resources loading, the JSON prefab format and Object.Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            // This casts whatever asset the path finds first, trying prefab, png, wav, json and
            // then txt, so Load<Sprite> gives null when a prefab shares the path. Unity's
            // Resources.Load<T> returns the asset of type T at that path instead.
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out var cached))
            {
                return cached;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (File.Exists(file + ".prefab"))
            {
                asset = Prefab.Build(JObject.Parse(File.ReadAllText(file + ".prefab")), null);
            }
            else if (File.Exists(file + ".png"))
            {
                var head = new byte[24];
                using (var stream = File.OpenRead(file + ".png"))
                {
                    stream.ReadExactly(head, 0, 24);
                }
                asset = new Sprite { rect = new Rect(0, 0, BigEndian(head, 16), BigEndian(head, 20)) };
            }
            else if (File.Exists(file + ".wav"))
            {
                // An AudioClip here carries no sample data, unlike Unity's, which has a length,
                // channels and frequency.
                asset = new AudioClip();
            }
            else
            {
                string text = File.Exists(file + ".json") ? file + ".json" : file + ".txt";
                asset = File.Exists(text) ? new TextAsset { text = File.ReadAllText(text) } : null;
            }
            if (asset is null)
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            s_Cache[path] = asset;
            return asset;
        }

        static int BigEndian(byte[] b, int i)
        {
            return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        }
    }

    static class Prefab
    {
        static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // Builds a template (an asset: no messages, not in the scene) from the JSON format.
        internal static GameObject Build(JObject json, Transform parent)
        {
            var fills = new List<(Component, JObject)>();
            var root = Build(json, parent, fills);
            foreach (var (comp, fields) in fills)
            {
                foreach (var field in fields.Properties())
                {
                    SetMember(comp, field.Name, field.Value, root.transform);
                }
            }
            return root;
        }

        static GameObject Build(JObject json, Transform parent, List<(Component, JObject)> fills)
        {
            GameObject go = json["prefab"] != null
                ? Clone(Resources.Load<GameObject>((string)json["prefab"]), null, true)
                : new GameObject((string)json["name"], true, json["rect"] != null);
            var t = go.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            go.name = (string)json["name"] ?? go.name;
            go.tag = (string)json["tag"] ?? go.tag;
            go.m_Active = (bool?)json["active"] ?? go.m_Active;
            if (json["pos"] != null)
            {
                t.localPosition = (Vector3)Convert(json["pos"], typeof(Vector3), null);
            }
            if (json["scale"] != null)
            {
                t.localScale = (Vector3)Convert(json["scale"], typeof(Vector3), null);
            }
            if (json["rot"] != null)
            {
                t.localEulerAngles = new Vector3(0, 0, (float)json["rot"]);
            }
            if (json["rect"] != null)
            {
                ((RectTransform)t).sizeDelta = (Vector2)Convert(json["rect"], typeof(Vector2), null);
            }
            foreach (var entry in ((JObject)json["components"])?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var type = FindType(entry.Name);
                fills.Add((go.GetComponent(type) ?? go.AddComponent(type), (JObject)entry.Value));
            }
            foreach (JObject child in (JArray)json["children"] ?? new JArray())
            {
                Build(child, t, fills);
            }
            return go;
        }

        static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out var type))
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                type = typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
                    ?? assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                s_Types[name] = type ?? throw new ArgumentException("Prefab: unknown component type " + name);
            }
            return type;
        }

        static void SetMember(object target, string name, JToken value, Transform root)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var prop = t.GetProperty(name, flags);
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(target, Convert(value, prop.PropertyType, root));
                    return;
                }
                var field = t.GetField(name, flags);
                if (field != null)
                {
                    field.SetValue(target, Convert(value, field.FieldType, root));
                    return;
                }
            }
            throw new ArgumentException("Prefab: no member " + name + " on " + target.GetType());
        }

        static object Convert(JToken value, Type type, Transform root)
        {
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = value.Select(v => Convert(v, element, root)).ToArray();
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                var f = value.Select(v => (float)v).ToArray();
                if (type == typeof(Color))
                {
                    return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
                }
                var v3 = new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                return type == typeof(Vector2) ? (object)(Vector2)v3 : v3;
            }
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                string path = (string)value;
                var node = path == "." ? root : root.Find(path) ?? throw new ArgumentException("Prefab: no object at " + path);
                return type == typeof(GameObject) ? node.gameObject : (object)node.gameObject.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load((string)value);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.ToString());
            }
            return value.ToObject(type);
        }

        // Object.Instantiate: clones the hierarchy and its serialized state, then (for scene objects) runs the messages.
        internal static GameObject Clone(GameObject original, Transform parent, bool asset)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var clone = CloneTree(original, map, pairs);
            foreach (var (src, dst) in pairs)
            {
                CopyFields(src, dst, map);
            }
            if (!asset)
            {
                clone.name = original.name + "(Clone)";
            }
            if (parent != null)
            {
                clone.transform.m_Parent = parent;
                parent.m_Children.Add(clone.transform);
            }
            else
            {
                clone.transform.localPosition = original.transform.position;
                clone.transform.localEulerAngles = original.transform.eulerAngles;
            }
            if (!asset)
            {
                foreach (var go in map.Values.OfType<GameObject>())
                {
                    go.m_IsAsset = false;
                    Engine.s_Objects.Add(go);
                    go.m_Components.ForEach(Engine.Register);
                }
                Engine.Refresh(clone);
            }
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, true, src.transform is RectTransform);
            dst.tag = src.tag;
            dst.m_Active = src.m_Active;
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add((src.transform, dst.transform));
            foreach (var comp in src.m_Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[comp] = copy;
                pairs.Add((comp, copy));
            }
            foreach (var child in src.transform.m_Children)
            {
                var c = CloneTree(child.gameObject, map, pairs).transform;
                c.m_Parent = dst.transform;
                dst.transform.m_Children.Add(c);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var engine = typeof(Object).Assembly;
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    {
                        f.SetValue(dst, MapValue(f.GetValue(src), map));
                    }
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEventBase e:
                    return Activator.CreateInstance(e.GetType());
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        array.SetValue(MapValue(a.GetValue(i), map), i);
                    }
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        copy.Add(MapValue(item, map));
                    }
                    return copy;
                default:
                    // Any other reference, such as an instance of a [Serializable] class or an
                    // element of a copied list, is shared by the original and the clone. Unity's
                    // Instantiate gives the clone its own copy of serializable class values.
                    return value;
            }
        }
    }
}
