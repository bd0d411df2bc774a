// Stand-in of Unity's engine: the object tree, component lookup, coroutines and the frame loop.
// Written from the game's calls, not Unity's code; Host is the host program's side (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        /// <summary>
        /// A destroyed object here still compares unequal to null, because == is not overloaded.
        /// Unity makes a destroyed object equal null.
        /// </summary>
        internal bool destroyed;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original is handled here: a component original gives a null
            // GameObject and fails on its name. Unity instead clones that component's whole object
            // and returns the copied component.
            GameObject clone = Clone(original as GameObject, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone as T;
        }

        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name);
            clone.tag = original.tag;
            clone.SetActive(original.activeSelf);
            Transform from = original.transform, to = clone.transform;
            to.position = from.position;
            to.eulerAngles = from.eulerAngles;
            to.localScale = from.localScale;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            to.parent = parent;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                // The copy is shallow, so fields that point at objects inside the original still
                // point at the originals. Unity redirects references within the cloned hierarchy
                // to the clones.
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour mb) mb.ResetLife();
                clone.components.Add(copy);
            }
            foreach (Transform child in from.children) Clone(child.gameObject, to);
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Host.destroyQueue.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null ? Host.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // The new component gets Awake only when the next Frame starts. Unity calls Awake
            // inside AddComponent when the object is active.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>Self first, then children depth-first in sibling order; active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!active) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.ToList()) child.gameObject.Collect(found);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Host.ActiveObjects().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 euler;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Kept in [0, 360) on each axis.</summary>
        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        public Quaternion rotation { get { return new Quaternion { euler = euler }; } set { eulerAngles = value.euler; } }
        public void Rotate(Vector3 angles) { eulerAngles = euler + angles; }

        /// <summary>null is the scene's root.</summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Host.roots.Add(gameObject);
        }

        public int childCount { get { return children.Count; } }
        /// <summary>The direct child of that name, or null.</summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order here. Unity also reorders objects among the scene's
            // roots.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// x and y are always zero here. In Unity they are minus the pivot times the size, so a
        /// centred pivot gives x = -width / 2.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeAt;
        internal int frame = Host.frameCount;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void ResetLife() { awoken = started = false; coroutines = new List<Coroutine>(); }

        /// <summary>
        /// Writes to standard output rather than to Unity's log.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }

        /// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            if (Host.Advance(c)) coroutines.Add(c);
            return c;
        }

        /// <summary>The argument is converted to the method's parameter type.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object arg = Convert.ChangeType(value, m.GetParameters()[0].ParameterType);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { arg }));
        }
    }

    /// <summary>
    /// The host program's side, not Unity's API: scene builders, frames and pointer clicks.
    /// One frame is 0.02 s of game time.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? pendingScene;
        internal static int frameCount;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        public static int Scene { get; private set; } = -1;
        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        public static void Register(int scene, Action build) { builders[scene] = build; }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (Transform t in root.GetComponentsInChildren<Transform>()) yield return t.gameObject;
        }

        static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            object result = m.Invoke(mb, null);
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy; }

        static void Awake(IEnumerable<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
                if (!mb.awoken && Live(mb)) { mb.awoken = true; Call(mb, "Awake"); }
        }

        /// <summary>Steps a coroutine if what it waits for is done; false once it has ended.</summary>
        internal static bool Advance(Coroutine c)
        {
            if (c.waitFor is WWW www && !www.isDone) return true;
            if (c.waitFor is WaitForSeconds && Time.time < c.resumeAt - 0.0001f) return true;
            if (!c.routine.MoveNext()) return false;
            c.frame = frameCount;
            c.waitFor = c.routine.Current;
            if (c.waitFor is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
            return true;
        }

        /// <summary>
        /// Runs one frame: Awake, Start, FixedUpdate, Update, coroutines (those that yielded in an
        /// earlier frame), OnPostRender, then destroys and a scene load. True when a scene was loaded.
        /// </summary>
        public static bool Frame()
        {
            frameCount++;
            Time.time += FrameTime;
            List<MonoBehaviour> all = ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            Awake(all);
            foreach (MonoBehaviour mb in all)
                if (!mb.started && mb.enabled && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (string method in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in all)
                    if (mb.started && mb.enabled && Live(mb)) Call(mb, method);
            foreach (MonoBehaviour mb in all)
                foreach (Coroutine c in mb.coroutines.ToList())
                    if (Live(mb) && c.frame < frameCount && !Advance(c)) mb.coroutines.Remove(c);
            Camera camera = Camera.main;
            if (camera != null)
                foreach (MonoBehaviour mb in camera.gameObject.components.OfType<MonoBehaviour>())
                    if (mb.enabled && Live(mb)) Call(mb, "OnPostRender");
            return EndOfFrame();
        }

        static bool EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                o.destroyed = true;
                if (o is GameObject go) { go.transform.parent = null; roots.Remove(go); }
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            destroyQueue.Clear();
            if (!(pendingScene is int scene)) return false;
            pendingScene = null;
            foreach (GameObject go in roots) go.destroyed = true;
            roots.Clear();
            Scene = scene;
            builders[scene]();
            Awake(ActiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList());
            return true;
        }

        /// <summary>Delivers a pointer click to the object's IPointerClickHandler, else its parent's.</summary>
        public static bool Click(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                EventSystems.IPointerClickHandler handler = t.GetComponent<EventSystems.IPointerClickHandler>();
                if (handler != null) { handler.OnPointerClick(new EventSystems.PointerEventData()); return true; }
                // The search stops after the direct parent, and no raycast picks the target.
                // Unity's event system keeps climbing parents up to the root.
                if (t != target.transform) break;
            }
            return false;
        }
    }
}
