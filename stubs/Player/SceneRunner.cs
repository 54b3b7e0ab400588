// The player: the host's part that Unity would play. It builds a scene from typed commands (what a
// person would otherwise build in the editor and do with the game), wakes it, runs frames, delivers
// input and prints what is asked for. See README.md for the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ScenePlayer
{
    public class SceneRunner
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<Component> filled = new HashSet<Component>();
        readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        readonly HashSet<Tuple<object, string>> none = new HashSet<Tuple<object, string>>();
        readonly TextWriter output;

        public SceneRunner(TextWriter output)
        {
            this.output = output;
            // The game's own types come first where a stand-in has the same short name.
            foreach (var asm in new[] { typeof(Object).Assembly, Assembly.Load("Assembly-CSharp") })
                foreach (var t in asm.GetTypes().Where(t => t.IsPublic || t.IsNestedPublic))
                {
                    types[t.FullName.Replace('+', '.')] = t;
                    if (t.IsPublic) types[t.Name] = t;
                }
        }

        public void Run(TextReader input)
        {
            string line;
            int number = 0;
            while ((line = input.ReadLine()) != null)
            {
                number++;
                try
                {
                    Execute(line);
                }
                catch (Exception e)
                {
                    if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                    output.WriteLine("line " + number + ": " + e.Message);
                }
            }
        }

        public void Execute(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            string rest = w.Length > 3 ? string.Join(" ", w.Skip(3)) : null;
            switch (w[0])
            {
                case "scene":
                    SceneManager.SetActive(w[1]);
                    break;
                case "object":
                    Engine.Loading = true;
                    GameObject go = FindOrMake(w[1]);
                    foreach (string name in w.Skip(2)) go.AddComponent(Component(name));
                    break;
                case "set":
                    Engine.Loading = true;
                    Set(w[1], w[2], rest ?? "");
                    break;
                case "tag":
                    Find(w[1]).tag = w[2];
                    break;
                case "inactive":
                    Find(w[1]).SetActive(false);
                    break;
                case "prefab":
                    GameObject prefab = Find(w[1]);
                    Resources.Register(prefab.name, prefab);
                    break;
                case "call":
                    Wake();
                    Call(w[1], w[2], w.Skip(3).ToArray());
                    break;
                case "click":
                    Wake();
                    Find(w[1]).GetComponent<Button>().onClick.Invoke();
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    break;
                case "axis":
                    Input.SetAxis(w[1], float.Parse(w[2], Inv));
                    break;
                case "touch":
                    var touch = new Touch { phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), w[1], true), position = new Vector2(float.Parse(w[2], Inv), float.Parse(w[3], Inv)) };
                    if (w.Length > 5) touch.deltaPosition = new Vector2(float.Parse(w[4], Inv), float.Parse(w[5], Inv));
                    Input.AddTouch(touch);
                    break;
                case "trigger":
                    Wake();
                    Physics.ReportTrigger(Find(w[1]), Find(w[2]), w.Length > 3 && w[3] == "exit");
                    break;
                case "collide":
                    Wake();
                    Physics.ReportCollision(Find(w[1]), Find(w[2]), w.Length > 3 ? float.Parse(w[3], Inv) : 1);
                    break;
                case "pause":
                case "resume":
                    Wake();
                    Engine.ApplicationPause(w[0] == "pause");
                    break;
                case "frames":
                    Wake();
                    Engine.RunFrames(int.Parse(w[1], Inv));
                    break;
                case "seconds":
                    Wake();
                    Engine.RunSeconds(float.Parse(w[1], Inv));
                    break;
                case "print":
                    Wake();
                    Print(w[1], w.Length > 2 ? w[2] : null);
                    break;
                case "prefs":
                    var all = PlayerPrefs.All().ToDictionary(p => p.Key, p => p.Value);
                    foreach (string key in w.Length > 1 ? w.Skip(1) : all.Keys)
                        output.WriteLine(key + " = " + (all.TryGetValue(key, out var v) ? Format(v) : "(none)"));
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]);
            }
        }

        // ---- objects and types ----

        Type Component(string name)
        {
            if (!types.TryGetValue(name, out var t) || !typeof(Component).IsAssignableFrom(t))
                throw new ArgumentException("unknown component type " + name);
            return t;
        }

        static GameObject FindPath(string path) { return FindAll(path).FirstOrDefault(); }

        /// <summary>Every object at the path, as clones of one prefab share a name.</summary>
        static IEnumerable<GameObject> FindAll(string path)
        {
            string[] parts = path.Split('/');
            foreach (var root in Engine.AllObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) yield return t.gameObject;
            }
        }

        static GameObject Find(string path)
        {
            return FindPath(path) ?? throw new ArgumentException("no object " + path);
        }

        static GameObject FindOrMake(string path)
        {
            GameObject go = FindPath(path);
            if (go != null) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(slash < 0 ? path : path.Substring(slash + 1));
            if (slash >= 0) go.transform.SetParent(FindOrMake(path.Substring(0, slash)).transform, false);
            return go;
        }

        /// <summary>Splits "Type.member.sub[2]" into the component type and the member chain.</summary>
        Tuple<Type, string[]> Member(string spec)
        {
            string[] parts = spec.Split('.');
            for (int n = parts.Length - 1; n >= 1; n--)
                if (types.TryGetValue(string.Join(".", parts.Take(n)), out var t))
                    return Tuple.Create(t, parts.Skip(n).ToArray());
            throw new ArgumentException("unknown type in " + spec);
        }

        object Target(string path, Type type)
        {
            GameObject go = Find(path);
            if (type == typeof(GameObject)) return go;
            return go.GetComponent(type) ?? throw new ArgumentException(path + " has no " + type.Name);
        }

        // ---- set, call, print ----

        void Set(string path, string spec, string value)
        {
            var m = Member(spec);
            object owner = Target(path, m.Item1);
            string[] chain = m.Item2;
            for (int i = 0; i < chain.Length - 1; i++) owner = Get(owner, chain[i], true);
            SetValue(owner, chain[chain.Length - 1], value);
        }

        static string Name(string part, out int index)
        {
            index = -1;
            int b = part.IndexOf('[');
            if (b < 0) return part;
            index = int.Parse(part.Substring(b + 1, part.IndexOf(']') - b - 1), Inv);
            return part.Substring(0, b);
        }

        static MemberInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? t.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            throw new ArgumentException(type.Name + " has no member " + name);
        }

        static Type TypeOf(MemberInfo m) { return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType; }
        static object Read(MemberInfo m, object o) { return m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o); }
        static void Write(MemberInfo m, object o, object v)
        {
            if (m is FieldInfo f) f.SetValue(o, v);
            else ((PropertyInfo)m).SetValue(o, v);
        }

        object Get(object owner, string part, bool create)
        {
            MemberInfo m = Field(owner.GetType(), Name(part, out int index));
            object value = Read(m, owner);
            if (value == null && create)
            {
                value = TypeOf(m).IsArray ? Array.CreateInstance(TypeOf(m).GetElementType(), 0) : Activator.CreateInstance(TypeOf(m));
                Write(m, owner, value);
            }
            if (index < 0) return value;
            var list = (IList)value;
            if (create && list is Array a && a.Length <= index)
            {
                Array grown = Array.CreateInstance(a.GetType().GetElementType(), index + 1);
                Array.Copy(a, grown, a.Length);
                Write(m, owner, grown);
                list = grown;
            }
            Type element = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
            if (list[index] == null && create && !typeof(Object).IsAssignableFrom(element)) list[index] = Activator.CreateInstance(element);
            return list[index];
        }

        void SetValue(object owner, string part, string text)
        {
            string name = Name(part, out int index);
            MemberInfo m = Field(owner.GetType(), name);
            Type type = TypeOf(m);
            if (index < 0)
            {
                if (text == "none") none.Add(Tuple.Create(owner, name));
                Write(m, owner, Parse(type, text));
                return;
            }
            var holder = Get(owner, name, false) as Array ?? Array.CreateInstance(type.GetElementType(), 0);
            if (holder.Length <= index)
            {
                Array grown = Array.CreateInstance(type.GetElementType(), index + 1);
                Array.Copy(holder, grown, holder.Length);
                holder = grown;
            }
            holder.SetValue(Parse(type.GetElementType(), text), index);
            Write(m, owner, holder);
        }

        object Parse(Type type, string text)
        {
            if (type == typeof(string)) return text;
            if (text == "null" || text == "none") return null;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = text.Split(';').Select(s => Parse(element, s.Trim())).ToArray();
                if (!type.IsArray) return Activator.CreateInstance(type, new object[] { ToArray(element, items) });
                return ToArray(element, items);
            }
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(PointerEventData))
            {
                float[] f = text.Split(',').Select(s => float.Parse(s, Inv)).ToArray();
                if (type == typeof(PointerEventData)) return new PointerEventData(null) { delta = new Vector2(f[0], f[1]) };
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
                if (type == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
            }
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(text, type, Inv);
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject go = FindPath(text);
                if (type == typeof(GameObject) && go != null) return go;
                if (typeof(Component).IsAssignableFrom(type) && go != null)
                    return go.GetComponent(type) ?? throw new ArgumentException(text + " has no " + type.Name);
                if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Asset(type, text);
                throw new ArgumentException("no object " + text);
            }
            throw new ArgumentException("cannot set a " + type.Name);
        }

        static Array ToArray(Type element, object[] items)
        {
            Array a = Array.CreateInstance(element, items.Length);
            for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
            return a;
        }

        void Call(string path, string spec, string[] args)
        {
            var m = Member(spec);
            object target = Target(path, m.Item1);
            MethodInfo method = m.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(mi => mi.Name == m.Item2[0] && mi.GetParameters().Count(p => !p.IsOptional) <= args.Length && mi.GetParameters().Length >= args.Length)
                ?? throw new ArgumentException(m.Item1.Name + " has no method " + m.Item2[0] + " taking " + args.Length + " arguments");
            var parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < args.Length ? Parse(p.ParameterType, args[i]) : p.DefaultValue).ToArray();
            try
            {
                object result = method.Invoke(target, values);
                if (method.ReturnType != typeof(void)) output.WriteLine(path + " " + spec + ": " + Format(result));
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        void Print(string path, string spec)
        {
            GameObject go = FindPath(path);
            if (spec == null || go == null)
            {
                output.WriteLine(path + ": " + (go == null ? "missing" : go.activeInHierarchy ? "active" : "inactive"));
                return;
            }
            var m = Member(spec);
            foreach (GameObject each in FindAll(path))
            {
                object value = m.Item1 == typeof(GameObject) ? each : each.GetComponent(m.Item1) ?? throw new ArgumentException(path + " has no " + m.Item1.Name);
                foreach (string part in m.Item2) value = value == null ? null : Get(value, part, false);
                output.WriteLine(path + " " + spec + ": " + Format(value));
            }
        }

        static string Format(object v)
        {
            if (v == null || (v is Object o && !o)) return "null";
            if (v is Object obj) return obj.name;
            if (v is float f) return f.ToString("0.###", Inv);
            if (v is double d) return d.ToString("0.###", Inv);
            if (v is bool b) return b ? "true" : "false";
            if (v is string s) return s;
            if (v is IEnumerable e) return string.Join(";", e.Cast<object>().Select(Format));
            return Convert.ToString(v, Inv);
        }

        // ---- waking the scene ----

        /// <summary>
        /// Wakes what the commands built. First every serialized reference still unset gets what a
        /// scene file would have given it: a new active object named after the field, with the
        /// field's component; a blank asset; empty arrays and lists; "" for strings; an instance of
        /// a serializable class.
        /// </summary>
        public void Wake()
        {
            if (!Engine.Loading) return;
            List<Component> todo;
            while ((todo = Engine.AllObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => !c.awoken && !filled.Contains(c)).Cast<Component>().ToList()).Count > 0)
                foreach (var c in todo)
                {
                    filled.Add(c);
                    Fill(c, 0);
                }
            Engine.Wake();
        }

        void Fill(object owner, int depth)
        {
            for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) continue;
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || none.Contains(Tuple.Create(owner, f.Name))) continue;
                    Type type = f.FieldType;
                    // Only arrays get their null elements replaced here, so a List of a
                    // serializable class keeps any null element, while Unity creates an instance
                    // for each one.
                    if (f.GetValue(owner) is Array items && Serialized(items.GetType().GetElementType()) && depth < 4)
                        for (int i = 0; i < items.Length; i++)
                        {
                            // Unity keeps no null element in an array of a serializable class.
                            items.SetValue(items.GetValue(i) ?? Activator.CreateInstance(items.GetType().GetElementType()), i);
                            Fill(items.GetValue(i), depth + 1);
                        }
                    if (f.GetValue(owner) != null) continue;
                    // Unity leaves an unassigned object reference null, but here only one marked
                    // HideInInspector stays null, and any other gets a placeholder object or a
                    // blank asset.
                    bool shown = f.GetCustomAttribute<HideInInspector>() == null;
                    object value = null;
                    if (type == typeof(string)) value = "";
                    else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
                    else if (typeof(Object).IsAssignableFrom(type)) value = shown ? Placeholder(f.Name, type) : null;
                    else if (Serialized(type) && depth < 4)
                    {
                        // Serializable classes are created only while depth is below 4, so one
                        // nested four deep stays null, while Unity's serializer goes on to a depth
                        // of 10.
                        value = Activator.CreateInstance(type);
                        Fill(value, depth + 1);
                    }
                    if (value != null) f.SetValue(owner, value);
                }
        }

        static bool Serialized(Type type)
        {
            // Only classes qualify, so the fields of a Serializable struct are never filled and a
            // string inside one stays null, while Unity serializes such structs and would give
            // that string "".
            return type.IsClass && type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null;
        }

        Object Placeholder(string name, Type type)
        {
            if (type.IsAbstract && type != typeof(Object)) return null;
            if (placeholders.TryGetValue(name + ":" + type.FullName, out var made) && made) return made;
            Object value;
            if (type == typeof(GameObject) || type == typeof(Object)) value = new GameObject(name);
            else if (type == typeof(Transform)) value = new GameObject(name).transform;
            else if (typeof(Component).IsAssignableFrom(type)) value = new GameObject(name).AddComponent(type);
            else value = Asset(type, name);
            placeholders[name + ":" + type.FullName] = value;
            return value;
        }

        /// <summary>A blank asset of the given type, one per name.</summary>
        Object Asset(Type type, string name)
        {
            string key = "asset:" + name + ":" + type.FullName;
            if (placeholders.TryGetValue(key, out var made)) return made;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(1, 1);
            else if (type == typeof(RenderTexture)) asset = new RenderTexture(1, 1, 0);
            else if (type == typeof(Sprite)) asset = new Sprite { texture = new Texture2D(1, 1) };
            else asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return placeholders[key] = asset;
        }
    }
}
