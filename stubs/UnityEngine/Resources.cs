// Stand-in for the Unity engine (UnityEngine): Resources.Load and the copying of prefabs.
// The game's data lies under Resources/ beside the program: a .json file is a ScriptableObject
// asset (it names its "type" and fields) or a prefab (a tree of nodes: name, active, layer, ui,
// components, children, and Transform values); a .png is a blank Sprite, a .wav a silent AudioClip.
// A field of an asset type holds a Resources path; a field of a Component or GameObject type
// holds a path from the prefab's root ("" is the root itself).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>
        /// Reads the data once per path and gives the same object each time; null when there is
        /// none.
        /// </summary>
        public static Object Load(string _path)
        {
            if (s_Cache.TryGetValue(_path, out Object cached))
            {
                return cached;
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(_path) ?? "");
            string name = Path.GetFileName(_path);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            // The path is cached as null before the file is read. So if a chain of asset fields
            // leads back to this same path while its JSON is still being read, that load gives
            // null. Unity would give the asset itself.
            s_Cache[_path] = null;
            Object obj = null;
            switch (file == null ? "" : Path.GetExtension(file))
            {
                case ".png":
                    obj = new Sprite();
                    break;
                case ".wav":
                    obj = new AudioClip();
                    break;
                case ".json":
                    obj = DataReader.Read(File.ReadAllText(file), _path);
                    break;
            }
            if (obj != null)
            {
                obj.name = obj.name ?? name;
            }
            s_Cache[_path] = obj;
            return obj;
        }
    }

    /// <summary>
    /// Fills assets and prefabs from their JSON.
    /// </summary>
    internal static class DataReader
    {
        private static Dictionary<string, Type> s_Types;

        internal static Type FindType(string _name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in types.Where(t => t.Namespace == null || t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro"))
                    {
                        s_Types[t.Name] = t;
                    }
                }
            }
            if (!s_Types.TryGetValue(_name, out Type type))
            {
                s_Types = null;
                throw new Exception("Unknown type in data: " + _name);
            }
            return type;
        }

        internal static Object Read(string _json, string _path)
        {
            JsonElement root = JsonDocument.Parse(_json).RootElement;
            if (root.TryGetProperty("type", out JsonElement type))
            {
                ScriptableObject asset = ScriptableObject.CreateInstance(FindType(type.GetString()));
                Fill(asset, root, null);
                return asset;
            }
            World.s_BuildingPrefab = true;
            try
            {
                List<Action> links = new List<Action>();
                GameObject prefab = Node(root, null, links);
                links.ForEach(a => a());
                return prefab;
            }
            finally
            {
                World.s_BuildingPrefab = false;
            }
        }

        private static GameObject Node(JsonElement _node, Transform _parent, List<Action> _links)
        {
            bool ui = _node.TryGetProperty("ui", out JsonElement u) && u.GetBoolean();
            GameObject obj = ui ? new GameObject(_node.GetProperty("name").GetString(), typeof(RectTransform)) : new GameObject(_node.GetProperty("name").GetString());
            obj.transform.SetParent(_parent, false);
            GameObject root = _parent == null ? obj : _parent.root.gameObject;
            foreach (JsonProperty p in _node.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "name":
                    case "ui":
                        break;
                    case "active":
                        obj.m_ActiveSelf = p.Value.GetBoolean();
                        break;
                    case "layer":
                        obj.layer = p.Value.GetInt32();
                        break;
                    case "components":
                        foreach (JsonElement c in p.Value.EnumerateArray())
                        {
                            Component comp = obj.AddComponent(FindType(c.GetProperty("type").GetString()));
                            _links.Add(() => Fill(comp, c, root.transform));
                        }
                        break;
                    case "children":
                        foreach (JsonElement c in p.Value.EnumerateArray())
                        {
                            Node(c, obj.transform, _links);
                        }
                        break;
                    default:
                        Set(obj.transform, p, null);
                        break;
                }
            }
            return obj;
        }

        internal static void Fill(object _target, JsonElement _json, Transform _root)
        {
            foreach (JsonProperty p in _json.EnumerateObject())
            {
                if (p.Name != "type")
                {
                    Set(_target, p, _root);
                }
            }
        }

        private static void Set(object _target, JsonProperty _p, Transform _root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = _target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(_p.Name, flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(_target, Value(_p.Value, field.FieldType, _root));
                    return;
                }
                PropertyInfo prop = t.GetProperty(_p.Name, flags | BindingFlags.DeclaredOnly);
                if (prop != null)
                {
                    prop.SetValue(_target, Value(_p.Value, prop.PropertyType, _root));
                    return;
                }
            }
            throw new Exception("No member " + _p.Name + " on " + _target.GetType().Name);
        }

        private static float[] Floats(JsonElement _v)
        {
            return _v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
        }

        private static object Value(JsonElement _v, Type _type, Transform _root)
        {
            if (_v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (_type == typeof(string)) return _v.GetString();
            if (_type == typeof(int)) return _v.GetInt32();
            if (_type == typeof(float)) return _v.GetSingle();
            if (_type == typeof(bool)) return _v.GetBoolean();
            if (_type.IsEnum) return Enum.Parse(_type, _v.GetString());
            if (_type == typeof(Vector2)) { float[] f = Floats(_v); return new Vector2(f[0], f[1]); }
            if (_type == typeof(Vector3)) { float[] f = Floats(_v); return new Vector3(f[0], f[1], f[2]); }
            if (_type == typeof(Color)) { float[] f = Floats(_v); return new Color(f[0], f[1], f[2], f[3]); }
            if (_type == typeof(Bounds))
            {
                return new Bounds((Vector3)Value(_v.GetProperty("center"), typeof(Vector3), null), (Vector3)Value(_v.GetProperty("size"), typeof(Vector3), null));
            }
            if (typeof(Component).IsAssignableFrom(_type) || _type == typeof(GameObject))
            {
                Transform found = _v.GetString() == "" ? _root : _root.Find(_v.GetString());
                return _type == typeof(GameObject) ? found.gameObject : found.GetComponent(_type);
            }
            if (typeof(Object).IsAssignableFrom(_type))
            {
                return Resources.Load(_v.GetString());
            }
            if (_type.IsArray || _type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type item = _type.IsArray ? _type.GetElementType() : _type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement e in _v.EnumerateArray())
                {
                    list.Add(Value(e, item, _root));
                }
                return _type.IsArray ? Cloner.ToArray(list, item) : list;
            }
            object obj = _type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(_type) : RuntimeHelpers.GetUninitializedObject(_type);
            Fill(obj, _v, _root);
            return obj;
        }
    }

    /// <summary>
    /// Copies a hierarchy as Instantiate does: transforms, and each component's serialized fields
    /// (public or [SerializeField]), with references inside the copied tree pointing at the copy.
    /// </summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject _source, Transform _parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(_source, map);
            copy.name = _source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            copy.transform.SetParent(_parent, false);
            copy.SetActive(_source.m_ActiveSelf);
            return copy;
        }

        private static GameObject Copy(GameObject _source, Dictionary<Object, Object> _map)
        {
            GameObject obj = _source.transform is RectTransform ? new GameObject(_source.name, typeof(RectTransform)) : new GameObject(_source.name);
            obj.layer = _source.layer;
            obj.m_ActiveSelf = false;
            _map[_source] = obj;
            _map[_source.transform] = obj.transform;
            Transform from = _source.transform;
            obj.transform.localPosition = from.localPosition;
            obj.transform.localRotation = from.localRotation;
            obj.transform.localScale = from.localScale;
            if (from is RectTransform)
            {
                ((RectTransform)obj.transform).sizeDelta = ((RectTransform)from).sizeDelta;
            }
            foreach (Component comp in _source.m_Components.Skip(1))
            {
                _map[comp] = obj.AddComponent(comp.GetType());
            }
            foreach (Transform child in from.m_Children)
            {
                GameObject c = Copy(child.gameObject, _map);
                c.transform.SetParent(obj.transform, false);
                c.m_ActiveSelf = child.gameObject.m_ActiveSelf;
            }
            return obj;
        }

        private static bool Serialized(FieldInfo _f)
        {
            return !_f.IsInitOnly && !_f.IsDefined(typeof(NonSerializedAttribute)) && (_f.IsPublic || _f.IsDefined(typeof(SerializeField)));
        }

        private static void CopyFields(object _from, object _to, Type _type, Dictionary<Object, Object> _map)
        {
            for (Type t = _type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f) && Serializable(f.FieldType))
                    {
                        f.SetValue(_to, Copy(f.GetValue(_from), _map));
                    }
                }
            }
        }

        private static bool Serializable(Type _type)
        {
            if (_type.IsArray)
            {
                return Serializable(_type.GetElementType());
            }
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(_type.GetGenericArguments()[0]);
            }
            // Every value type counts as serializable here, so this stub copies a plain struct
            // field that lacks [Serializable]. Unity skips such a field when instantiating and
            // leaves the copy's default value.
            return _type.IsPrimitive || _type.IsEnum || _type == typeof(string) || _type.IsValueType ||
                typeof(Object).IsAssignableFrom(_type) || _type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object Copy(object _value, Dictionary<Object, Object> _map)
        {
            if (_value == null || _value is string || _value.GetType().IsValueType)
            {
                return _value;
            }
            if (_value is Object)
            {
                return _map.TryGetValue((Object)_value, out Object mapped) ? mapped : _value;
            }
            if (_value is IList)
            {
                Type type = _value.GetType();
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (object e in (IList)_value)
                {
                    list.Add(Copy(e, _map));
                }
                return type.IsArray ? ToArray(list, item) : list;
            }
            object obj = RuntimeHelpers.GetUninitializedObject(_value.GetType());
            CopyFields(_value, obj, _value.GetType(), _map);
            return obj;
        }

        internal static Array ToArray(IList _list, Type _item)
        {
            Array array = Array.CreateInstance(_item, _list.Count);
            _list.CopyTo(array, 0);
            return array;
        }
    }
}
