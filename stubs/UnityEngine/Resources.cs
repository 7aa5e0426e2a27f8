// Stand-in for the Unity engine: Resources.Load, reading the game's JSON views (prefabs) and text files beside the program (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Load(path) reads &lt;program folder&gt;/Resources/&lt;path&gt;.json. A JSON object with a
    /// "components" array is a prefab: an asset GameObject (a template, cached per path). Any other
    /// file is a TextAsset. A missing file gives null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object cached))
                return cached;
            TextAsset text = LoadText(path);
            if (text == null)
                return null;

            Object result = text;
            JsonDocument doc = null;
            try
            {
                doc = JsonDocument.Parse(text.text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            }
            catch (JsonException)
            {
            }
            if (doc != null)
            {
                using (doc)
                {
                    JsonElement root = doc.RootElement;
                    if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("components", out JsonElement c) && c.ValueKind == JsonValueKind.Array)
                        result = new PrefabReader(path).Read(root);
                }
            }
            assets[path] = result;
            return result;
        }

        /// <summary>A TextAsset always gives the file's text; a component type gives the prefab root's component.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Here a TextAsset request gives the file's text even when the file is a prefab. In
            // Unity a prefab asset is not a TextAsset, so asking for one at a prefab-only path
            // gives null.
            if (typeof(T) == typeof(TextAsset))
                return LoadText(path) as T;
            Object asset = Load(path);
            if (asset is T found)
                return found;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
                return go.GetComponent<T>();
            return null;
        }

        static TextAsset LoadText(string path)
        {
            if (texts.TryGetValue(path, out TextAsset cached))
                return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            texts[path] = text;
            return text;
        }

        internal static void ClearCache()
        {
            assets.Clear();
            texts.Clear();
        }
    }

    /// <summary>
    /// Builds an asset GameObject tree from a prefab file:
    /// {"name", "active" (default true), "layer", "components": [{"type", "fields": {...}}], "children": [...]}.
    /// Fields (or settable properties) are set after the whole tree exists, so a reference field
    /// can name any object of the tree.
    /// </summary>
    sealed class PrefabReader
    {
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly HashSet<string> nodeKeys = new HashSet<string> { "name", "active", "layer", "components", "children" };

        readonly string path;
        readonly List<GameObject> objects = new List<GameObject>();
        readonly List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();

        public PrefabReader(string path)
        {
            this.path = path;
        }

        public GameObject Read(JsonElement root)
        {
            GameObject go = ReadNode(root, null);
            foreach (var p in pending)
                SetMembers(p.Key, p.Value);
            return go;
        }

        GameObject ReadNode(JsonElement node, GameObject parent)
        {
            if (node.ValueKind != JsonValueKind.Object)
                throw Error("an object in the tree is not a JSON object");
            foreach (JsonProperty p in node.EnumerateObject())
            {
                if (!nodeKeys.Contains(p.Name))
                    throw Error("unknown key '" + p.Name + "' (allowed: name, active, layer, components, children)");
            }
            string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : Path.GetFileName(path);
            var go = new GameObject(name, true);
            if (parent != null)
                go.transform.Attach(parent.transform);
            if (node.TryGetProperty("active", out JsonElement active))
                go.SetActiveRaw(active.GetBoolean());
            if (node.TryGetProperty("layer", out JsonElement layer))
                go.layer = layer.GetInt32();
            objects.Add(go);

            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    if (!c.TryGetProperty("type", out JsonElement typeName))
                        throw Error("a component of '" + name + "' has no \"type\"");
                    Type type = FindType(typeName.GetString());
                    Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    if (c.TryGetProperty("fields", out JsonElement fields))
                        pending.Add(new KeyValuePair<object, JsonElement>(component, fields));
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                    ReadNode(child, go);
            }
            return go;
        }

        /// <summary>A component type by full name ("UI.Popup") or simple name, first match.</summary>
        Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out Type cached))
                return cached;
            Assembly engine = typeof(Component).Assembly;
            string engineName = engine.GetName().Name;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm != engine && Array.FindIndex(asm.GetReferencedAssemblies(), r => r.Name == engineName) < 0)
                    continue;
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                        continue;
                    if (t.Name == name || t.FullName == name || t.FullName.Replace('+', '.') == name)
                    {
                        typeCache[name] = t;
                        return t;
                    }
                }
            }
            throw Error("unknown component type '" + name + "'");
        }

        void SetMembers(object target, JsonElement fields)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                // Any instance field of any visibility can be set from the file, readonly ones
                // included, and so can any settable property. Unity serializes only fields that
                // are public or marked SerializeField, skips readonly fields, and never serializes
                // properties.
                MemberInfo member = FindMember(type, p.Name);
                if (member is FieldInfo f)
                    f.SetValue(target, Convert(p.Value, f.FieldType, type.Name + "." + p.Name));
                else if (member is PropertyInfo prop)
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, type.Name + "." + p.Name));
                else
                    throw Error(type.Name + " has no field '" + p.Name + "'");
            }
        }

        /// <summary>An instance field of the type or its bases (any visibility), else a settable property.</summary>
        static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                    return f;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
                    return p;
            }
            return null;
        }

        object Convert(JsonElement v, Type t, string where)
        {
            // A JSON null leaves a reference-type field null here. Unity never leaves a field of a
            // serializable plain class null after loading; it gives that field a new instance
            // instead.
            if (v.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool))
                return v.GetBoolean();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String)
                    return System.Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                if (v.TryGetInt64(out long whole))
                    return System.Convert.ChangeType(whole, t, CultureInfo.InvariantCulture);
                return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Vector2))
            {
                float[] f = Floats(v, 2, where);
                return new Vector2(f[0], f[1]);
            }
            if (t == typeof(Vector3))
            {
                float[] f = Floats(v, 2, where);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (t == typeof(Color))
            {
                float[] f = Floats(v, 3, where);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (t == typeof(AnimationCurve))
            {
                var keys = new List<Keyframe>();
                foreach (JsonElement k in v.EnumerateArray())
                {
                    float[] f = Floats(k, 2, where);
                    keys.Add(new Keyframe(f[0], f[1]));
                }
                return new AnimationCurve(keys.ToArray());
            }
            if (t.IsArray && v.ValueKind == JsonValueKind.Array)
            {
                Type element = t.GetElementType();
                Array array = Array.CreateInstance(element, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray())
                    array.SetValue(Convert(e, element, where), i++);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
            {
                Type element = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray())
                    list.Add(Convert(e, element, where));
                return list;
            }
            // A reference can name only an object inside this same prefab, whereas a Unity
            // reference can also point to other assets. Interface-typed fields are filled here
            // too, which Unity does not do for a plain serialized field.
            if (v.ValueKind == JsonValueKind.String && (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsInterface))
                return Reference(v.GetString(), t, where);
            if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
            {
                // A plain data class or struct: its fields by name.
                object value = Activator.CreateInstance(t, true);
                SetMembers(value, v);
                return value;
            }
            throw Error(where + ": cannot make a " + t.Name + " from " + v.GetRawText());
        }

        /// <summary>The named object of this prefab, or its component of the wanted type.</summary>
        object Reference(string name, Type t, string where)
        {
            GameObject go = objects.Find(o => o.name == name);
            if (go == null)
                throw Error(where + ": no object named '" + name + "' in this prefab");
            if (t == typeof(Object) || t == typeof(GameObject))
                return go;
            Component c = go.GetComponent(t);
            if (c == null)
                throw Error(where + ": object '" + name + "' has no " + t.Name);
            return c;
        }

        float[] Floats(JsonElement v, int min, string where)
        {
            if (v.ValueKind != JsonValueKind.Array || v.GetArrayLength() < min)
                throw Error(where + ": expected an array of at least " + min + " numbers, got " + v.GetRawText());
            var f = new float[v.GetArrayLength()];
            int i = 0;
            foreach (JsonElement e in v.EnumerateArray())
                f[i++] = e.GetSingle();
            return f;
        }

        Exception Error(string message)
        {
            return new InvalidOperationException("Prefab '" + path + "': " + message);
        }
    }
}
