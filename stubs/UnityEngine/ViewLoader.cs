// Stands in for Resources and AssetBundle, loading views (prefabs) and assets from JSON files.
// A view is <name>.json: {"name":"Root","active":true,"layer":0,"tag":"Untagged",
//   "components":[{"type":"RectTransform","fields":{...}},...],"children":[{same shape}]}.
// "type" is a simple or full type name; "fields" sets fields (any access, base classes too) or else properties.
// Values: numbers, strings, bools; [x,y(,z,w)] vectors, rects [x,y,w,h]; colours [r,g,b,a] or "#RRGGBB(AA)";
// enums by name; "@" (the root) or "@A/B" (path from the root) for the GameObject or its component of the
// field's type ("@A/B:Text" names the component type, for a field of type Object); JSON arrays for arrays
// and lists; JSON objects for plain classes; a string for an art type (Sprite, Texture, AudioClip, Font,
// Material ...) makes a blank placeholder of that name.
// A non-view asset is {"asset":"AudioClip","name":"click","length":0.5}.
// A loaded view is an inactive template outside the scene; Object.Instantiate copies it into the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static partial class Resources
{
    static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public static Object Load(string path) { return Load(path, typeof(Object)); }
    public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    public static Object Load(string path, Type systemTypeInstance)
    {
        return ViewLoader.Load(Path.Combine(AppContext.BaseDirectory, "Resources"), path, systemTypeInstance, cache);
    }
    /// <summary>Built-in resources (fonts ...) are blank placeholders of that name.</summary>
    public static T GetBuiltinResource<T>(string path) where T : Object { return (T)ViewLoader.Placeholder(typeof(T), path); }
    internal static void Reset() { cache.Clear(); }
}

public partial class AssetBundle : Object
{
    string dir;
    readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

    /// <summary>A bundle is a directory of view/asset files; null when it is absent.</summary>
    public static AssetBundle LoadFromFile(string path)
    {
        if (!Directory.Exists(path))
        {
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }
        return new AssetBundle { dir = path, name = Path.GetFileName(path) };
    }
    public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
    public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
    public Object LoadAsset(string name, Type type) { return destroyed ? null : ViewLoader.Load(dir, name, type, cache); }
    public void Unload(bool unloadAllLoadedObjects)
    {
        if (unloadAllLoadedObjects)
            foreach (Object o in cache.Values)
                o.destroyed = true;
        cache.Clear();
        destroyed = true;
    }
}

internal static class ViewLoader
{
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    static int assemblyCount;

    internal static Object Load(string dir, string path, Type type, Dictionary<string, Object> cache)
    {
        string file = FindFile(dir, path);
        if (file == null)
            return null;
        if (!cache.TryGetValue(file, out Object obj))
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            JsonElement root = doc.RootElement;
            if (root.TryGetProperty("asset", out JsonElement at))
            {
                obj = Placeholder(ResolveType(at.GetString()), null);
                SetMembers(obj, root, null, file);
            }
            else
                obj = BuildView(root, file);
            cache[file] = obj;
        }
        if (type.IsInstanceOfType(obj))
            return obj;
        return obj is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
    }

    // <path>.json with the file name matched without case (a ".prefab"-like extension dropped).
    static string FindFile(string dir, string path)
    {
        string full = Path.Combine(dir, path);
        string folder = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
        if (!Directory.Exists(folder))
            return null;
        foreach (string f in Directory.GetFiles(folder))
            if (string.Equals(Path.GetFileName(f), stem + ".json", StringComparison.OrdinalIgnoreCase))
                return f;
        // A path that still ends in an extension such as .prefab is tried again without it here,
        // whereas Unity's Resources.Load takes paths with the extension left off.
        return stem.Contains('.') ? FindFile(dir, Path.ChangeExtension(path, null)) : null;
    }

    static GameObject BuildView(JsonElement root, string file)
    {
        var fields = new List<KeyValuePair<object, JsonElement>>();
        GameObject go = Build(root, fields, file);
        foreach (var pair in fields)
            SetMembers(pair.Key, pair.Value, go, file);
        return go;
    }

    static GameObject Build(JsonElement node, List<KeyValuePair<object, JsonElement>> fields, string file)
    {
        bool rect = false;
        if (node.TryGetProperty("components", out JsonElement comps))
            foreach (JsonElement c in comps.EnumerateArray())
                rect |= c.GetProperty("type").GetString().EndsWith("RectTransform");
        var go = new GameObject(Str(node, "name") ?? "GameObject", rect, true);
        if (node.TryGetProperty("active", out JsonElement a))
            go.m_ActiveSelf = a.GetBoolean();
        if (node.TryGetProperty("layer", out JsonElement l))
            go.layer = l.GetInt32();
        go.tag = Str(node, "tag") ?? go.tag;
        if (comps.ValueKind == JsonValueKind.Array)
            foreach (JsonElement c in comps.EnumerateArray())
            {
                Type t = ResolveType(c.GetProperty("type").GetString());
                if (t == null)
                {
                    Debug.LogWarning(file + ": no type " + c.GetProperty("type").GetString());
                    continue;
                }
                Component comp = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.Attach(t);
                if (c.TryGetProperty("fields", out JsonElement f))
                    fields.Add(new KeyValuePair<object, JsonElement>(comp, f));
            }
        if (node.TryGetProperty("children", out JsonElement children))
            foreach (JsonElement c in children.EnumerateArray())
                Build(c, fields, file).transform.SetParent(go.transform, false);
        return go;
    }

    static string Str(JsonElement e, string name) { return e.TryGetProperty(name, out JsonElement v) ? v.GetString() : null; }

    static void SetMembers(object target, JsonElement fields, GameObject root, string file)
    {
        foreach (JsonProperty p in fields.EnumerateObject())
        {
            if (p.Name == "asset")
                continue;
            bool done = false;
            for (Type t = target.GetType(); t != null && !done; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(p.Name, all);
                PropertyInfo pi = f == null ? t.GetProperty(p.Name, all) : null;
                if (f != null)
                    f.SetValue(target, Value(p.Value, f.FieldType, root, file));
                else if (pi != null && pi.SetMethod != null)
                    pi.SetValue(target, Value(p.Value, pi.PropertyType, root, file));
                else
                    continue;
                done = true;
            }
            if (!done)
                Debug.LogWarning(file + ": " + target.GetType().Name + " has no member " + p.Name);
        }
    }

    static object Value(JsonElement v, Type t, GameObject root, string file)
    {
        if (v.ValueKind == JsonValueKind.Null)
            return null;
        if (t.IsEnum)
            return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
        if (t == typeof(string))
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        if (t.IsPrimitive || t == typeof(decimal))
            return t == typeof(bool) ? v.GetBoolean() : Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
        if (v.ValueKind == JsonValueKind.String && (t == typeof(Color) || t == typeof(Color32)))
        {
            string h = v.GetString().TrimStart('#');
            float B(int i) { return i < h.Length ? Convert.ToInt32(h.Substring(i, 2), 16) / 255f : 1f; }
            Color c = new Color(B(0), B(2), B(4), B(6));
            return t == typeof(Color) ? c : (Color32)c;
        }
        if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t))
        {
            string s = v.GetString();
            if (!s.StartsWith("@"))
                return Placeholder(t, s);
            int colon = s.IndexOf(':');
            if (colon > 0)
                t = ResolveType(s.Substring(colon + 1)) ?? t;
            string path = colon > 0 ? s.Substring(1, colon - 1) : s.Substring(1);
            Transform tr = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (tr == null)
                Debug.LogWarning(file + ": no object " + s);
            return tr == null ? null : t.IsAssignableFrom(typeof(GameObject)) ? tr.gameObject : (object)tr.gameObject.GetComponent(t);
        }
        if (v.ValueKind == JsonValueKind.Array)
        {
            var items = new List<JsonElement>(v.EnumerateArray());
            float F(int i) { return i < items.Count ? items[i].GetSingle() : 0f; }
            if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
            if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
            if (t == typeof(Vector4)) return new Vector4(F(0), F(1), F(2), F(3));
            if (t == typeof(Quaternion)) return items.Count == 3 ? Quaternion.Euler(new Vector3(F(0), F(1), F(2))) : new Quaternion(F(0), F(1), F(2), F(3));
            if (t == typeof(Rect)) return new Rect(F(0), F(1), F(2), F(3));
            if (t == typeof(Color) || t == typeof(Color32))
            {
                Color c = new Color(F(0), F(1), F(2), items.Count > 3 ? F(3) : 1f);
                return t == typeof(Color) ? c : (Color32)c;
            }
            Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++)
            {
                object e = Value(items[i], et, root, file);
                if (t.IsArray) list[i] = e; else list.Add(e);
            }
            return list;
        }
        if (v.ValueKind == JsonValueKind.Object)
        {
            object o = Activator.CreateInstance(t, true);
            SetMembers(o, v, root, file);
            return o;
        }
        return t == typeof(object) ? v.ToString() : Convert.ChangeType(v.ToString(), t, CultureInfo.InvariantCulture);
    }

    /// <summary>A blank object of an art type (Sprite, Font, AudioClip ...) with the given name.</summary>
    internal static Object Placeholder(Type t, string name)
    {
        Object o = (Object)Activator.CreateInstance(t, true);
        if (name != null)
            o.name = name;
        return o;
    }

    static Type ResolveType(string name)
    {
        Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
        if (asms.Length != assemblyCount)
        {
            assemblyCount = asms.Length;
            foreach (Assembly asm in asms)
            {
                Type[] ts;
                try { ts = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { ts = Array.FindAll(e.Types, x => x != null); }
                foreach (Type t in ts)
                {
                    if (t.FullName != null)
                        types.TryAdd(t.FullName, t);
                    if (!types.TryGetValue(t.Name, out Type had) || !typeof(Object).IsAssignableFrom(had) && typeof(Object).IsAssignableFrom(t))
                        types[t.Name] = t;
                }
            }
        }
        return types.TryGetValue(name, out Type found) ? found : null;
    }
}
