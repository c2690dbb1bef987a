// Stand-in for the Unity engine: the player loop that a host drives. The engine itself is not
// rebuilt; this runs the frames, scenes, keys and destruction that the game's scripts rely on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What the host does in place of the player: registers the scenes, presses keys and runs
    /// frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static HashSet<string> keysDown = new HashSet<string>();
        private static HashSet<string> keysPressed = new HashSet<string>();
        internal static bool loading;
        internal static int frameCount;
        internal static float scaledTime;
        internal static int nextScene = -1;
        private static Action[] scenes;

        /// <summary>
        /// Destroys every object, kept ones too, registers the scene builders by build index and
        /// loads scene 0.
        /// </summary>
        public static void Run(params Action[] sceneBuilders)
        {
            foreach (GameObject g in objects.ToArray())
            {
                DestroyNow(g);
            }
            destroyQueue.Clear();
            keysPressed.Clear();
            nextScene = -1;
            Time.timeScale = 1;
            scenes = sceneBuilders;
            Load(0);
        }

        /// <summary>
        /// An object that is not part of the scene, to be copied by Instantiate; none of its
        /// messages run.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>
        /// The key reads as down in the next frame only.
        /// </summary>
        public static void Press(string key)
        {
            keysPressed.Add(key);
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            frameCount++;
            keysDown = keysPressed;
            keysPressed = new HashSet<string>();

            MonoBehaviour[] live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                if (b.enabledNow)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.enabledNow && b.started)
                {
                    b.Send("Update");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.enabledNow)
                {
                    b.AdvanceCoroutines();
                }
            }

            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            keysDown.Clear();
            if (nextScene >= 0)
            {
                int scene = nextScene;
                nextScene = -1;
                foreach (GameObject g in objects.Where(g => !g.kept && g.transform.parent == null).ToArray())
                {
                    DestroyNow(g);
                }
                Load(scene);
            }
        }

        /// <summary>
        /// Builds the scene, then sends Awake and OnEnable in creation order, so every field the
        /// builder set is in place.
        /// </summary>
        private static void Load(int scene)
        {
            int first = objects.Count;
            loading = true;
            scenes[scene]();
            loading = false;
            foreach (GameObject g in objects.Skip(first).ToArray())
            {
                if (g.activeInHierarchy)
                {
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        b.Wake();
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in g.components.ToArray())
                {
                    DestroyNow(c);
                }
                g.transform.parent = null;
                objects.Remove(g);
            }
            else
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour b)
                {
                    b.Sleep();
                    if (b.awoken)
                    {
                        b.Send("OnDestroy");
                    }
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }
}
