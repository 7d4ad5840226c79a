// Stand-in for Unity's Resources folder and prefab assets, for building and running the game's scripts outside Unity.
//
// Resources.Load<GameObject>("A/B") reads <output>/Resources/A/B.json and builds an inactive template: never awoken,
// not in the scene, not findable. One JSON object per GameObject:
//   {"name": "x", "active": true, "position": [x, y, z], "layer": 0,
//    "components": {"TypeName": {"field": value, ...}, ...}, "children": [ ... ]}
// Every key may be left out; the root's name defaults to the file's name, a child's to "GameObject".
// The transform takes no entry of its own: "position" sets it, and no prefab file has a "Transform" entry.
// All objects and components of the file are made first, then fields are filled, so paths can point anywhere.
//
// Fields filled: public instance fields and [SerializeField] non-public ones (not static, readonly or [NonSerialized]);
// on Unity's own components (Image, Text, Slider...) their public settable properties too (e.g. "value", "text").
// Values: numbers, bools, strings, enums by name (or number), [x,y] / [x,y,z] / [r,g,b(,a)] for Vector2 / Vector3 / Color,
// arrays and List<T> of these, JSON objects for [Serializable] classes and structs (same rules inside).
// A reference (GameObject, Transform, any Component type, project behaviours too) is a path from the prefab's root:
// "" or "." is the root itself, "A/b" is its child A's child b; a component reference takes the component of the
// field's type on that object. An asset reference (Sprite, AudioClip, Material, TextAsset) is the new blank asset's name.
// For any array or List a number N instead of a JSON array means N blank elements (placeholders, new [Serializable]
// instances, "" or zero); a null element of a JSON array is one blank element.
//
// Placeholders, on the game's own components only (Unity's own components get only what the JSON gives).
// A slot's name is the field's name; inside the i-th element of an array field "arr" it is "arr" + i + name, and
// the i-th element of an array field "arr" is itself the slot "arr" + i. A plain [Serializable] field adds nothing
// to the names of the slots inside it. Examples, on a component of object O:
//   Button backBtn left out               -> child "backBtn" of O, with a Button (and an Image, as Unity's default button)
//   Text[] texts = 2                      -> children "texts0", "texts1" of O, each with a Text
//   Stage stage left out ([Serializable]) -> a new Stage; its Transform tf left out -> child "tf" of O
//   Stage[] stages = [{...}, {...}]       -> stages[1].tf left out -> child "stages1tf" of O
//   Sprite icon left out                  -> a blank Sprite named "icon"; Sprite[] icons = 3 -> "icons0".."icons2"
// A reference slot left out (or null) gets the child of O with the slot's name: an existing child with that name
// first (so the JSON can give it children, values or "active": false), else a new active child; then the component
// of the field's type on it, added when missing (GameObject and Transform slots add none). A component added this way
// gets its own left-out references filled in the same way, on its own object, up to 6 levels deep.
// A [Serializable] class field left out (or null) gets a new instance filled the same way; an array or List left out
// becomes empty (when its initializer gives none), and null array elements of [Serializable] classes become new
// instances; a string left out becomes ""; other values keep the field initializer's value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        internal static Object Load(string path, Type type)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string shortName = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string file = Path.Combine(root, path + ".json");
                if (!File.Exists(file)) return null;
                GameObject go = PrefabLoader.Load(file, path, shortName);
                return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) return null;
                string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
                if (files.Length == 0) return null;
                Array.Sort(files, StringComparer.Ordinal);
                TextAsset asset = new TextAsset(File.ReadAllText(files[0]));
                asset.name = shortName;
                return asset;
            }
            if (type.IsAbstract || type == typeof(Object)) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = shortName;
            return blank;
        }
    }

    internal sealed class PrefabException : Exception
    {
        public PrefabException(string message) : base(message)
        {
        }
    }

    internal static class PrefabLoader
    {
        private const int MaxDepth = 6;
        private static Dictionary<string, List<Type>> componentTypes;
        private static bool loadedFolder;

        private sealed class Context
        {
            public string source;
            public GameObject root;
        }

        internal static GameObject Load(string file, string resourcePath, string rootName)
        {
            Context ctx = new Context { source = resourcePath };
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(File.ReadAllText(file), options);
            }
            catch (JsonException e)
            {
                throw new PrefabException("Prefab '" + resourcePath + "': bad JSON: " + e.Message);
            }
            using (doc)
            {
                List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
                ctx.root = Build(doc.RootElement, null, rootName, pending, ctx);
                foreach (KeyValuePair<Component, JsonElement> p in pending)
                {
                    bool ours = !IsStandIn(p.Key.GetType());
                    FillObject(p.Key, p.Key.GetType(), p.Value, p.Key.gameObject, "", 0, ours, ctx);
                }
            }
            return ctx.root;
        }

        private static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        private static GameObject Build(JsonElement node, GameObject parent, string defaultName, List<KeyValuePair<Component, JsonElement>> pending, Context ctx)
        {
            if (node.ValueKind != JsonValueKind.Object) throw Error(ctx, "every object must be a JSON object, found " + node.ValueKind);
            JsonElement el;
            string name = defaultName;
            if (node.TryGetProperty("name", out el) && el.ValueKind == JsonValueKind.String) name = el.GetString();
            GameObject go = new GameObject(name, false);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(go.m_Transform);
            }
            string where = parent == null ? name : PathOf(go);
            foreach (JsonProperty prop in node.EnumerateObject())
            {
                JsonElement v = prop.Value;
                switch (prop.Name)
                {
                    case "name":
                        if (v.ValueKind != JsonValueKind.String) throw Error(ctx, where + ": \"name\" must be a string");
                        break;
                    case "active":
                        if (v.ValueKind != JsonValueKind.True && v.ValueKind != JsonValueKind.False) throw Error(ctx, where + ": \"active\" must be true or false");
                        go.m_Active = v.GetBoolean();
                        break;
                    case "position":
                        go.m_Transform.localPosition = (Vector3)ToVector(v, 2, 3, ctx, where + ".position");
                        break;
                    case "layer":
                        int layer;
                        if (v.ValueKind != JsonValueKind.Number || !v.TryGetInt32(out layer)) throw Error(ctx, where + ": \"layer\" must be a whole number");
                        go.layer = layer;
                        break;
                    case "components":
                    case "children":
                        break;
                    default:
                        throw Error(ctx, where + ": unknown key \"" + prop.Name + "\"");
                }
            }
            if (node.TryGetProperty("components", out el))
            {
                if (el.ValueKind != JsonValueKind.Object) throw Error(ctx, where + ": \"components\" must be an object");
                foreach (JsonProperty prop in el.EnumerateObject())
                {
                    Type t = ComponentType(prop.Name);
                    if (t == null) throw Error(ctx, where + ": unknown component type \"" + prop.Name + "\"");
                    if (t.IsAbstract) throw Error(ctx, where + ": component type \"" + prop.Name + "\" is abstract");
                    Component c = go.AddComponent(t);
                    if (prop.Value.ValueKind != JsonValueKind.Object && prop.Value.ValueKind != JsonValueKind.Null)
                        throw Error(ctx, where + ": the fields of " + prop.Name + " must be an object");
                    pending.Add(new KeyValuePair<Component, JsonElement>(c, prop.Value));
                }
            }
            if (node.TryGetProperty("children", out el))
            {
                if (el.ValueKind != JsonValueKind.Array) throw Error(ctx, where + ": \"children\" must be an array");
                foreach (JsonElement child in el.EnumerateArray()) Build(child, go, "GameObject", pending, ctx);
            }
            return go;
        }

        private static string PathOf(GameObject go)
        {
            string path = go.m_Name;
            for (Transform t = go.m_Transform.m_Parent; t != null; t = t.m_Parent) path = t.m_GameObject.m_Name + "/" + path;
            return path;
        }

        private static PrefabException Error(Context ctx, string message)
        {
            return new PrefabException("Prefab '" + ctx.source + "': " + message);
        }

        internal static Type ComponentType(string name)
        {
            if (componentTypes == null) componentTypes = ScanAssemblies();
            List<Type> found;
            if (!componentTypes.TryGetValue(name, out found))
            {
                componentTypes = ScanAssemblies();
                if (!componentTypes.TryGetValue(name, out found) && !loadedFolder)
                {
                    loadedFolder = true;
                    LoadFolderAssemblies();
                    componentTypes = ScanAssemblies();
                    componentTypes.TryGetValue(name, out found);
                }
            }
            if (found == null) return null;
            if (found.Count > 1)
            {
                throw new PrefabException("Component type name \"" + name + "\" is ambiguous: "
                    + string.Join(", ", found.Select(t => t.FullName + " in " + t.Assembly.GetName().Name)));
            }
            return found[0];
        }

        private static void LoadFolderAssemblies()
        {
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    Assembly.Load(AssemblyName.GetAssemblyName(dll));
                }
                catch (Exception)
                {
                    try
                    {
                        Assembly.LoadFrom(dll);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static Dictionary<string, List<Type>> ScanAssemblies()
        {
            Dictionary<string, List<Type>> map = new Dictionary<string, List<Type>>();
            Assembly own = typeof(Object).Assembly;
            string ownName = own.GetName().Name;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                if (a != own && !a.GetReferencedAssemblies().Any(r => r.Name == ownName)) continue;
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsGenericTypeDefinition) continue;
                    foreach (string key in new[] { t.Name, t.FullName })
                    {
                        List<Type> list;
                        if (!map.TryGetValue(key, out list))
                        {
                            list = new List<Type>();
                            map[key] = list;
                        }
                        if (!list.Contains(t)) list.Add(t);
                    }
                }
            }
            return map;
        }

        private static bool IsReference(Type t)
        {
            return typeof(Object).IsAssignableFrom(t);
        }

        private static bool IsAsset(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t);
        }

        private static void FillObject(object target, Type type, JsonElement json, GameObject owner, string prefix, int depth, bool placeholders, Context ctx)
        {
            FieldInfo[] fields = Serialization.SerializedFields(type);
            HashSet<string> given = new HashSet<string>();
            string where = PathOf(owner) + ": " + type.Name;
            if (json.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty prop in json.EnumerateObject())
                {
                    FieldInfo f = fields.FirstOrDefault(x => x.Name == prop.Name);
                    if (f != null)
                    {
                        if (prop.Value.ValueKind == JsonValueKind.Null) continue;
                        given.Add(f.Name);
                        object value = Convert(prop.Value, f.FieldType, owner, prefix + f.Name, prefix, depth, placeholders, ctx, where + "." + f.Name);
                        f.SetValue(target, value);
                        continue;
                    }
                    PropertyInfo p = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (p != null && p.CanWrite && p.GetSetMethod() != null && IsStandIn(p.DeclaringType) && prop.Value.ValueKind != JsonValueKind.Null)
                    {
                        p.SetValue(target, Convert(prop.Value, p.PropertyType, owner, prefix + p.Name, prefix, depth, placeholders, ctx, where + "." + p.Name));
                        continue;
                    }
                    throw Error(ctx, where + " has no serialized field \"" + prop.Name + "\"");
                }
            }
            if (!placeholders) return;
            foreach (FieldInfo f in fields)
            {
                if (given.Contains(f.Name)) continue;
                object current = f.GetValue(target);
                object filled = Missing(f.FieldType, current, owner, prefix + f.Name, prefix, depth, ctx);
                if (!ReferenceEquals(filled, current)) f.SetValue(target, filled);
            }
        }

        private static object Missing(Type t, object current, GameObject owner, string slot, string innerPrefix, int depth, Context ctx)
        {
            if (IsReference(t))
            {
                Object o = current as Object;
                if (!Object.IsNull(o)) return current;
                return Placeholder(t, owner, slot, depth, ctx);
            }
            Type e = Serialization.ElementType(t);
            if (e != null)
            {
                if (current == null) return MakeCollection(t, e, new List<object>());
                if (Serialization.IsSerializableClass(e))
                {
                    IList list = (IList)current;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = Blank(e, owner, slot + i, depth, ctx);
                    }
                }
                return current;
            }
            if (Serialization.IsSerializableClass(t) || (Serialization.IsSerializableStruct(t) && !IsMathStruct(t)))
            {
                if (depth >= MaxDepth) return current;
                object obj = current ?? Serialization.NewInstance(t);
                FillObject(obj, t, default(JsonElement), owner, innerPrefix, depth + 1, true, ctx);
                return obj;
            }
            if (t == typeof(string) && current == null) return "";
            return current;
        }

        private static bool IsMathStruct(Type t)
        {
            return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion);
        }

        private static object Blank(Type t, GameObject owner, string slot, int depth, Context ctx)
        {
            if (IsReference(t)) return Placeholder(t, owner, slot, depth, ctx);
            if (Serialization.IsSerializableClass(t) || Serialization.IsSerializableStruct(t))
            {
                if (depth >= MaxDepth) return t.IsValueType ? Activator.CreateInstance(t) : null;
                object obj = Serialization.NewInstance(t);
                FillObject(obj, t, default(JsonElement), owner, slot, depth + 1, true, ctx);
                return obj;
            }
            if (t == typeof(string)) return "";
            Type e = Serialization.ElementType(t);
            if (e != null) return MakeCollection(t, e, new List<object>());
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        private static object Placeholder(Type t, GameObject owner, string slot, int depth, Context ctx)
        {
            if (IsAsset(t))
            {
                if (t.IsAbstract || t == typeof(Object)) return null;
                Object asset = (Object)Activator.CreateInstance(t, true);
                asset.m_Name = slot;
                return asset;
            }
            if (depth >= MaxDepth) return null;
            if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            GameObject child = null;
            foreach (Transform t2 in owner.m_Transform.m_Children)
            {
                if (t2.m_GameObject.m_Name == slot)
                {
                    child = t2.m_GameObject;
                    break;
                }
            }
            if (child == null)
            {
                child = new GameObject(slot, false);
                child.m_Transform.m_Parent = owner.m_Transform;
                owner.m_Transform.m_Children.Add(child.m_Transform);
            }
            if (t == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(t)) return child.m_Transform;
            Component c = child.GetComponent(t);
            if (c == null)
            {
                c = child.AddComponent(t);
                if (!IsStandIn(t)) FillObject(c, t, default(JsonElement), child, "", depth + 1, true, ctx);
            }
            if (c is UI.Button && child.GetComponent<UI.Image>() == null) child.AddComponent<UI.Image>();
            return c;
        }

        internal static object MakeCollection(Type t, Type e, List<object> items)
        {
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object item in items) list.Add(item);
            return list;
        }

        private static object ToVector(JsonElement v, int min, int max, Context ctx, string where)
        {
            if (v.ValueKind != JsonValueKind.Array || v.GetArrayLength() < min || v.GetArrayLength() > max)
                throw Error(ctx, where + " must be an array of " + (min == max ? min.ToString() : min + " to " + max) + " numbers");
            float[] n = new float[4];
            int i = 0;
            foreach (JsonElement item in v.EnumerateArray())
            {
                if (item.ValueKind != JsonValueKind.Number) throw Error(ctx, where + " must hold numbers only");
                n[i++] = item.GetSingle();
            }
            if (max == 2) return new Vector2(n[0], n[1]);
            if (max == 3) return new Vector3(n[0], n[1], n[2]);
            return new Color(n[0], n[1], n[2], i == 4 ? n[3] : 1f);
        }

        private static object Convert(JsonElement v, Type t, GameObject owner, string slot, string prefix, int depth, bool placeholders, Context ctx, string where)
        {
            if (t == typeof(string))
            {
                if (v.ValueKind != JsonValueKind.String) throw Error(ctx, where + " must be a string");
                return v.GetString();
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind != JsonValueKind.True && v.ValueKind != JsonValueKind.False) throw Error(ctx, where + " must be true or false");
                return v.GetBoolean();
            }
            if (Serialization.IsNumber(t))
            {
                if (v.ValueKind != JsonValueKind.Number) throw Error(ctx, where + " must be a number");
                if (t == typeof(float)) return v.GetSingle();
                if (t == typeof(double)) return v.GetDouble();
                if (t == typeof(decimal)) return v.GetDecimal();
                long whole;
                if (!v.TryGetInt64(out whole)) throw Error(ctx, where + " must be a whole number");
                try
                {
                    return System.Convert.ChangeType(whole, t, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    throw Error(ctx, where + " is out of range");
                }
            }
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number)
                {
                    long n;
                    if (!v.TryGetInt64(out n)) throw Error(ctx, where + " must be a whole number or a name");
                    return Enum.ToObject(t, n);
                }
                if (v.ValueKind != JsonValueKind.String) throw Error(ctx, where + " must be one of " + string.Join(", ", Enum.GetNames(t)));
                string s = v.GetString();
                if (!Enum.GetNames(t).Contains(s)) throw Error(ctx, where + ": \"" + s + "\" is not one of " + string.Join(", ", Enum.GetNames(t)));
                return Enum.Parse(t, s);
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                if (t == typeof(Vector2)) return ToVector(v, 2, 2, ctx, where);
                if (t == typeof(Vector3)) return ToVector(v, 2, 3, ctx, where);
                if (t == typeof(Color)) return ToVector(v, 3, 4, ctx, where);
            }
            Type e = Serialization.ElementType(t);
            if (e != null)
            {
                List<object> items = new List<object>();
                if (v.ValueKind == JsonValueKind.Number)
                {
                    int count;
                    if (!v.TryGetInt32(out count) || count < 0) throw Error(ctx, where + " must be an array or a count");
                    for (int i = 0; i < count; i++) items.Add(Blank(e, owner, slot + i, depth, ctx));
                }
                else if (v.ValueKind == JsonValueKind.Array)
                {
                    int i = 0;
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        string itemSlot = slot + i;
                        if (item.ValueKind == JsonValueKind.Null) items.Add(Blank(e, owner, itemSlot, depth, ctx));
                        else items.Add(Convert(item, e, owner, itemSlot, itemSlot, depth, placeholders, ctx, where + "[" + i + "]"));
                        i++;
                    }
                }
                else
                {
                    throw Error(ctx, where + " must be an array or a count");
                }
                return MakeCollection(t, e, items);
            }
            if (IsReference(t))
            {
                if (v.ValueKind != JsonValueKind.String) throw Error(ctx, where + " must be a path (a string)");
                string path = v.GetString();
                if (IsAsset(t))
                {
                    if (t.IsAbstract || t == typeof(Object)) throw Error(ctx, where + ": cannot make an asset of type " + t.Name);
                    Object asset = (Object)Activator.CreateInstance(t, true);
                    asset.m_Name = path;
                    return asset;
                }
                GameObject target = ResolvePath(ctx.root, path);
                if (target == null) throw Error(ctx, where + ": no object at path \"" + path + "\"");
                if (t == typeof(GameObject)) return target;
                if (typeof(Transform).IsAssignableFrom(t)) return target.m_Transform;
                Component c = target.GetComponent(t);
                if (c == null) throw Error(ctx, where + ": the object at \"" + path + "\" has no " + t.Name);
                return c;
            }
            if (Serialization.IsSerializableClass(t) || Serialization.IsSerializableStruct(t))
            {
                if (v.ValueKind != JsonValueKind.Object) throw Error(ctx, where + " must be an object");
                object obj = Serialization.NewInstance(t);
                FillObject(obj, t, v, owner, prefix, depth + 1, placeholders, ctx);
                return obj;
            }
            throw Error(ctx, where + ": fields of type " + t.Name + " cannot be set from a prefab");
        }

        private static GameObject ResolvePath(GameObject root, string path)
        {
            if (path == "" || path == ".") return root;
            Transform t = root.m_Transform.Find(path);
            return t == null ? null : t.m_GameObject;
        }
    }
}
