// Stand-in for the Unity engine: the object model (objects, components, behaviours and their
// messages), written from the game's calls. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed one compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        private static bool Gone(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        /// <summary>
        /// Copies a game object with its components and their field values into the scene.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and its children are not copied. Unity also
            // copies components and whole hierarchies.
            GameObject source = (GameObject)(Object)original;
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copy.transform.position = position;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone leaves reference-typed fields, such as a float array, shared
                // with the prefab's component. Unity's Instantiate gives the copy its own array.
                copy.Attach(component.Copy());
            }
            return (T)(Object)copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Each object keeps its own position, so moving a parent does not move its children. In
        /// Unity, position is world space and follows the parent chain.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;
        private readonly bool prefab;

        public Transform transform { get; }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = AddComponent<Transform>();
            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        public bool active
        {
            get { return activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && !prefab && !Engine.loading && activeInHierarchy)
            {
                behaviour.Wake();
            }
        }

        public T GetComponent<T>() where T : class
        {
            return components.Find(c => c is T) as T;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && !prefab && !Engine.loading)
            {
                Switch(value);
            }
        }

        /// <summary>
        /// Sends OnEnable (after Awake, the first time) or OnDisable to this object and its active
        /// children.
        /// </summary>
        private void Switch(bool on)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (on)
                {
                    behaviour.Wake();
                }
                else
                {
                    behaviour.Sleep();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Switch(on);
                }
            }
        }
    }

    /// <summary>
    /// Its messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are found by name,
    /// whatever their access.
    /// </summary>
    public class MonoBehaviour : Component
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal bool awoken;
        internal bool enabledNow;
        internal bool started;
        private List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        /// <summary>
        /// Calls the method of that name with no parameters, if there is one, and returns its result.
        /// </summary>
        internal object Send(string message)
        {
            return GetType().GetMethod(message, Any, null, Type.EmptyTypes, null)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal void Wake()
        {
            if (enabledNow || destroyed)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (!destroyed)
            {
                enabledNow = true;
                Send("OnEnable");
            }
        }

        internal void Sleep()
        {
            if (enabledNow)
            {
                enabledNow = false;
                Send("OnDisable");
            }
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.enabledNow = copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }

        /// <summary>
        /// Runs the named method up to its first yield now; the rest advances once a frame.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            Routine routine = new Routine { body = (IEnumerator)Send(methodName) };
            routines.Add(routine);
            Step(routine);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        private void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Engine.frameCount;
            routine.resumeAt = Engine.scaledTime + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>
        /// WaitForSeconds counts scaled time, so nothing resumes while Time.timeScale is 0.
        /// </summary>
        internal void AdvanceCoroutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && Engine.frameCount > routine.frame && Engine.scaledTime >= routine.resumeAt)
                {
                    Step(routine);
                }
            }
        }
    }
}
