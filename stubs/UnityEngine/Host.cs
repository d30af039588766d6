// Stand-in for the Unity player loop and UnityEngine.SceneManagement. Host is this stand-in's own
// entry for the program that plays the engine's part: it loads a scene built by a callback (and
// builds it again when a script loads it through SceneManager), runs frames, presses keys, clicks
// buttons, renders and runs editor context menus. Scripts get Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnDisable and OnDestroy by name as Unity gives them, plus coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part for scripts. LoadScene destroys the unkept root objects, builds the
    /// scene while new components wait in pending, then wakes them. Frame advances time and starts
    /// new behaviours, then runs fixed steps, Update, due Invokes, coroutine steps and LateUpdate.
    /// It then applies queued destroys and any requested reload. Clone copies a hierarchy through a
    /// reference map, so references inside the copied hierarchy point at the copies.
    /// </summary>
    public static class Host
    {
        /// <summary>Unscaled length of one frame, in seconds.</summary>
        public static float frameTime = 0.02f;
        /// <summary>Exceptions that scripts threw inside the player loop; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> pending;
        static Action scene;
        internal static bool reload;
        internal static double time, unscaledTime;
        static float fixedLag;
        internal static bool inFixedStep;
        static int frame;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double time;
        }

        /// <summary>Destroys every object that is not kept, builds the new scene, then wakes it in creation order.</summary>
        public static void LoadScene(Action build)
        {
            scene = build;
            reload = false;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToArray()) DestroyNow(go);
            pressed.Clear();
            destroyQueue.Clear();
            pending = new List<Component>();
            build();
            Flush();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--) Frame();
        }

        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }

        /// <summary>A player's tap: the button answers only while it is shown and interactable.</summary>
        public static bool Click(Button button)
        {
            if (!button.isActiveAndEnabled || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>Runs the editor's context-menu item of that name on a component.</summary>
        public static void ContextMenu(Object target, string item)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item)) { Call(target, m, null); return; }
            throw new MissingMethodException(target.GetType().Name, item);
        }

        /// <summary>Each active camera renders: renderers hear OnWillRenderObject, camera scripts get OnRenderImage.</summary>
        public static void Render()
        {
            foreach (Camera cam in Live<Camera>())
            {
                Camera.current = cam;
                // Every enabled renderer on an active object hears OnWillRenderObject for each
                // camera, with no visibility test, unlike Unity, which sends it only when the
                // renderer is visible to that camera.
                foreach (Renderer r in Live<Renderer>().Where(r => r.enabled)) r.SendMessage("OnWillRenderObject");
                foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
                {
                    MethodInfo m = FindMethod(mb.GetType(), "OnRenderImage");
                    if (m != null) Call(mb, m, new object[] { new RenderTexture(), cam.targetTexture ?? new RenderTexture() });
                }
                Camera.current = null;
            }
        }

        static IEnumerable<T> Live<T>() { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray(); }

        public static void Frame()
        {
            frame++;
            unscaledTime += frameTime;
            time += frameTime * Time.timeScale;
            keysDown.Clear();
            keysDown.UnionWith(pressed);
            pressed.Clear();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Safe(mb, "Start") is IEnumerator routine) StartRoutine(mb, routine, null);
            }
            for (fixedLag += frameTime * Time.timeScale; fixedLag >= Time.fixedDeltaTime; fixedLag -= Time.fixedDeltaTime)
            {
                inFixedStep = true;
                Tick("FixedUpdate");
                inFixedStep = false;
            }
            Tick("Update");
            foreach (Invocation inv in invokes.Where(i => i.time <= time + 1e-5).ToArray())
            {
                invokes.Remove(inv);
                if (inv.target) Safe(inv.target, inv.method);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                foreach (Coroutine c in mb.routines.ToArray())
                    if (c.stepFrame < frame && mb.routines.Contains(c) && c.resumeAt <= time + 1e-5 && mb.gameObject.activeInHierarchy) Step(c);
            Tick("LateUpdate");
            foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
            if (reload) LoadScene(scene);
        }

        static void Tick(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) Safe(mb, message);
        }

        static object Safe(MonoBehaviour mb, string message)
        {
            try { return Message(mb, message); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static object Message(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            return m == null ? null : Call(mb, m, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 2);
            return methods[(type, name)] = found;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return c;
            }
            owner.routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.Stop(); return; }
            c.stepFrame = frame;
            // Only WaitForSeconds delays here. Any other yielded value, including a Coroutine,
            // WaitForEndOfFrame or WaitForFixedUpdate, resumes on the next frame's coroutine pass,
            // unlike Unity, which waits for the nested coroutine to finish, or for the end of the
            // frame or the next fixed step.
            c.resumeAt = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// <summary>A new component wakes at once on an active object, or with the scene or clone being built.</summary>
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (pending != null) pending.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Flush()
        {
            List<Component> woken = pending;
            pending = null;
            foreach (Component c in woken)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            // Awake and OnEnable go through Message, not Safe, so an exception they throw leaves
            // this call and the load, AddComponent or activation that caused it, unlike Unity,
            // which logs it and goes on.
            Message(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable");
        }

        /// <summary>Walks the part of the hierarchy whose activity changed with this object.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (pending != null) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (nowActive && !mb.awoken) Wake(mb);
                else if (mb.awoken && mb.enabled) Message(mb, nowActive ? "OnEnable" : "OnDisable");
                if (!nowActive) mb.routines.Clear();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                go.active = false;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (Component c in go.components) Forget(c);
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.isActiveAndEnabled) Message(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { if (mb.awoken) Safe(mb, "OnDestroy"); behaviours.Remove(mb); mb.routines.Clear(); }
        }

        /// <summary>
        /// Object.Instantiate: the hierarchy is copied, with its public and [SerializeField] fields;
        /// references into the copied hierarchy point at the clone's counterparts.
        /// </summary>
        internal static Object Clone(Object original)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = original.ShallowCopy();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> outer = pending;
            pending = new List<Component>();
            GameObject root = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToArray()) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.localPos = source.transform.position;
            root.transform.localRot = source.transform.rotation;
            if (outer != null) { outer.AddRange(pending); pending = outer; }
            else Flush();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            if (source.transform is RectTransform) go.transform.ReplaceWithRect();
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    go.Attach(copy);
                    Added(copy);
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object obj) return map.TryGetValue(obj, out object copy) ? copy : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // An instance of a class without [Serializable] is shared between original and clone,
            // unlike Unity, which does not serialize such a field, so the clone keeps what its own
            // constructor or initializer set.
            if (!value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
            object plain = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, plain, map);
            return plain;
        }

        /// <summary>As Unity's serializer does for a new component: no serialized string, array, list or plain class stays null.</summary>
        internal static void SerializedDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// sceneBuildIndex is ignored, unlike Unity, which loads the scene with that build index.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>The host holds the one game scene: it is built anew at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.reload = true; }
    }
}
