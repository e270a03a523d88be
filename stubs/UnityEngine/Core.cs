// Stand-in for the Unity engine (UnityEngine.dll): objects, components, the scene, the lifecycle
// messages and coroutines, run as Unity runs them. Nothing is drawn. Runtime holds what Unity has
// and a host lacks: the frame loop, a key press, the pause message and a reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj) { Runtime.destroyQueue.Add(obj); }

        /// <summary>
        /// The body is empty here. In Unity this keeps the object alive when another scene loads,
        /// and this stub never loads a scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Copies a GameObject with its children and components; references inside the copy
        /// point at the copy. Awake and OnEnable run when the copy is active.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject or a Component can be copied here, and any other Object fails the
            // cast. Unity's Instantiate also copies other objects, such as materials.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Runtime.building = true;
            GameObject copy = source.CloneTree(map);
            foreach (var pair in map)
                if (pair.Value is Component component && !(component is Transform))
                    component.CopyFields((Component)pair.Key, map);
            Runtime.building = false;
            copy.transform.parent = null;
            Runtime.Refresh(copy);
            return map[original];
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// This gives the bare name. Unity's ToString adds the type in brackets, as in "Player
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }
    }

    /// <summary>Marks a non-public field that Instantiate copies, as Unity's serializer does.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal void CopyFields(Component source, Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    object value = field.GetValue(source);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                        value = mapped;
                    // The value is assigned as it is, so a list, array or plain class field ends
                    // up shared by the original and the copy. Unity's serializer gives the copy
                    // its own instances of these.
                    field.SetValue(this, value);
                }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; if (gameObject != null) Runtime.Refresh(gameObject); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeTime;
        internal int resumeFrame;
        internal bool done;

        internal bool Ready
        {
            get
            {
                if (wait is WWW www) return www.isDone;
                if (wait is Coroutine inner) return inner.done;
                if (wait is WaitForSeconds) return Runtime.time >= resumeTime;
                return Runtime.frameCount >= resumeFrame;
            }
        }

        internal void Step()
        {
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = top.Current;
                    resumeFrame = Runtime.frameCount + 1;
                    if (wait is WaitForSeconds seconds) resumeTime = Runtime.time + seconds.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            done = true;
            wait = null;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Runtime.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Runtime.FindMethod(GetType(), methodName).Invoke(this, null));
        }

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Brings Awake, OnEnable and OnDisable in line with the object's state.</summary>
        internal void Refresh()
        {
            if (destroyed || gameObject.asset) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken) { awoken = true; Runtime.Send(this, "Awake"); }
            bool live = active && enabled;
            if (live && !onEnabled)
            {
                onEnabled = true;
                Runtime.Send(this, "OnEnable");
                if (!startQueued) { startQueued = true; Runtime.pendingStart.Add(this); }
            }
            else if (!live && onEnabled)
            {
                onEnabled = false;
                // A coroutine of this script keeps running here after its GameObject goes
                // inactive. Unity stops all of a script's coroutines when its GameObject is
                // deactivated.
                Runtime.Send(this, "OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // Only local values exist, so the object keeps its localPosition and moves with its
            // new parent. Unity's parent setter keeps the world position instead.
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Runtime.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.asset) Runtime.roots.Add(gameObject);
                Runtime.Refresh(gameObject);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset;
        bool self = true;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            asset = Runtime.building;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!asset) Runtime.roots.Add(this);
        }

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Unity's old name for activeInHierarchy; setting it calls SetActive.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            // Each change of the object's own active flag is logged here. Unity writes nothing at
            // this point.
            if (!asset) Debug.Log("[Unity] " + name + (value ? " shown" : " hidden"));
            Runtime.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Runtime.Refresh(this);
            return component;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            return Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>Calls the named method, whatever its visibility, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                received |= Runtime.Send(script, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active scene object of that name.</summary>
        public static GameObject Find(string name)
        {
            return Runtime.Scene().FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.destroyed);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject o in child.gameObject.Tree())
                    yield return o;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { self = self, asset = false };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public static class Runtime
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<Action> nextFrame = new List<Action>();
        internal static int frameCount;
        internal static float time;
        internal static bool building;
        internal static KeyCode keyDown;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool quit;

        /// <summary>True while a coroutine waits on a web request or an SDK has a report queued.</summary>
        public static bool Busy { get { return nextFrame.Count > 0 || coroutines.Any(c => !c.done && c.wait is WWW); } }

        /// <summary>One frame: Start for new scripts, Update, coroutines, queued SDK reports, then
        /// the objects destroyed during the frame.</summary>
        public static void Frame()
        {
            frameCount++;
            // Game time advances a fixed thirtieth of a second per frame, whatever the wall clock
            // does, so WaitForSeconds(1) resumes about thirty frames after it was yielded. In
            // Unity the step follows the real frame time.
            time += 1f / 30f;
            for (bool started = true; started;)
            {
                started = false;
                foreach (MonoBehaviour script in pendingStart.ToList())
                {
                    if (script.destroyed) pendingStart.Remove(script);
                    else if (script.onEnabled) { pendingStart.Remove(script); started = true; Send(script, "Start"); }
                }
            }
            foreach (MonoBehaviour script in Live().ToList())
                if (!pendingStart.Contains(script) && !script.destroyed && script.onEnabled) Send(script, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && coroutine.Ready) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action report in due) report();
            List<Object> doomed = destroyQueue;
            destroyQueue = new List<Object>();
            foreach (Object obj in doomed) Kill(obj);
            keyDown = KeyCode.None;
        }

        /// <summary>The key reads as pressed (Input.GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key) { keyDown = key; }

        /// <summary>Sends OnApplicationPause to every active script, as the player does when the
        /// app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour script in Live().ToList()) Send(script, "OnApplicationPause", paused);
        }

        /// <summary>Destroys the whole scene and forgets the prefabs, for a fresh start in tests.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) Kill(root);
            coroutines.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            Resources.prefabs.Clear();
            keyDown = KeyCode.None;
            quit = false;
        }

        internal static void Later(Action report) { nextFrame.Add(report); }

        internal static IEnumerable<GameObject> Scene() { return roots.ToList().SelectMany(r => r.Tree()); }

        static IEnumerable<MonoBehaviour> Live() { return Scene().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.onEnabled); }

        internal static void Refresh(GameObject obj)
        {
            if (building || obj.asset || obj.destroyed) return;
            foreach (GameObject o in obj.Tree().ToList())
                foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList())
                    script.Refresh();
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree().ToList();
                foreach (GameObject o in tree)
                    foreach (Component component in o.components.ToList()) KillComponent(component);
                foreach (GameObject o in tree) o.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component component)
            {
                KillComponent(component);
                component.gameObject.components.Remove(component);
            }
        }

        static void KillComponent(Component component)
        {
            if (component is MonoBehaviour script)
            {
                if (script.onEnabled) { script.onEnabled = false; Send(script, "OnDisable"); }
                if (script.awoken) Send(script, "OnDestroy");
                foreach (Coroutine coroutine in coroutines.Where(c => c.owner == script)) coroutine.done = true;
            }
            component.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on a script if it has one; an exception is logged, as Unity does.</summary>
        internal static bool Send(MonoBehaviour script, string name, object value = null)
        {
            MethodInfo method = FindMethod(script.GetType(), name);
            if (method == null) return false;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
