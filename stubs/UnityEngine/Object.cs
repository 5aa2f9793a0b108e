// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject). Not Unity: only what the game's scripts and the start
// program call; activation, messages (sent by Host) and coroutines keep Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>
        /// Destroys a GameObject with its children at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; a component passed here is ignored, while Unity removes
            // that component from its object.
            if (obj is GameObject go)
                Host.pendingDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Clones the whole hierarchy: fields that point inside it point at the clones, others
        /// stay; UnityEvents start empty. The clone gets Awake and OnEnable at once if active.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (Object made in map.Values.ToList())
            {
                if (made is Component c)
                    RemapFields(c, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.parentT = null;
            copy.transform.SetParent(parent, false);
            Host.AddToScene(copy);
            if (!Host.building && copy.activeInHierarchy)
                Host.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfField = source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and the
                // clone shares any list or other reference-type field with the original. Unity
                // clones through serialization, so non-serialized fields start at their initial
                // values and serialized lists are copied. RemapFields also retargets only single
                // Object fields and Object arrays, not lists.
                Component clone = c.CloneShell();
                clone.ResetClone();
                map[c] = clone;
                go.components.Add(clone);
                if (clone is Transform t)
                    go.transformField = t;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                    else if (value is Events.UnityEventBase)
                        f.SetValue(c, Activator.CreateInstance(value.GetType()));
                    else if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object m))
                                copy[i] = m;
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool dontDestroy;
        internal bool inScene;

        /// <summary>
        /// Any string is taken as a tag here; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        /// <summary>
        /// A RectTransform among the types replaces the Transform, as for UI objects.
        /// </summary>
        public GameObject(string name, params Type[] types) : this(name, false)
        {
            transformField = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transformField.go = this;
            components.Add(transformField);
            Host.AddToScene(this);
            foreach (Type t in types)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
            }
        }

        internal GameObject(string name, bool unused)
        {
            this.name = name;
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            Host.ActivationChanged(this, was);
        }

        public bool CompareTag(string other)
        {
            return tag == other;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (inScene && !Host.building && activeInHierarchy && c is Behaviour b)
                Host.Wake(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
                return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string other)
        {
            return go.CompareTag(other);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        internal Component CloneShell()
        {
            return (Component)MemberwiseClone();
        }

        internal virtual void ResetClone()
        {
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy)
                    Host.SetLive(this, value);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return awoken && enabledField && gameObject.activeInHierarchy; }
        }

        internal override void ResetClone()
        {
            awoken = started = live = false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Runs the first step at once; later steps follow what the routine yields.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.FindMessage(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines)
                c.done = true;
            routines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (!c.done && c.Due())
                    c.Step();
            }
            routines.RemoveAll(c => c.done);
        }

        internal override void ResetClone()
        {
            base.ResetClone();
            routines = new List<Coroutine>();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator routine;
        internal bool done;
        long resumeFrame;
        double resumeTime;
        bool waitsGameTime, waitsRealtime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Host.Report(e);
                return;
            }
            object yielded = routine.Current;
            waitsGameTime = yielded is WaitForSeconds;
            waitsRealtime = yielded is WaitForSecondsRealtime;
            // Anything other than the two waits, including null or another Coroutine, resumes on
            // the next frame; Unity waits for a yielded Coroutine to finish before resuming.
            resumeFrame = Host.frame + 1;
            if (yielded is WaitForSeconds w)
                resumeTime = Host.gameTime + w.seconds;
            if (yielded is WaitForSecondsRealtime r)
                resumeTime = Host.realTime + r.seconds;
        }

        internal bool Due()
        {
            if (waitsGameTime)
                return Host.gameTime >= resumeTime - 1e-6;
            if (waitsRealtime)
                return Host.realTime >= resumeTime - 1e-6;
            return Host.frame >= resumeFrame;
        }
    }
}
