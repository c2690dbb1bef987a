/*
 * Dispatches game events to registered callbacks, keyed by event type. StageManager and each word
 * register in OnEnable and unregister in OnDisable. PostNotification calls every callback for a
 * type in registration order, with two special cases. CLEAR iterates over a copy of the list.
 * TYPED stops as soon as a handler sets WordDestroyed, so one Enter press removes at most one
 * word.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EVENT_TYPE { TYPED, START, CLEAR, RESTART, NEXT };

public class EventManager : MonoBehaviour {

    public delegate void OnEvent(EVENT_TYPE E_type, Component Sender, object Param = null);

    /// <summary>
    /// Per-scene singleton set in Awake. It is not marked DontDestroyOnLoad, so each loaded scene
    /// supplies its own instance.
    /// </summary>
    private static EventManager instance = null;

    /// <summary>
    /// Each event type maps to its callbacks in the order they were added. Adding the same callback
    /// twice makes it run twice per post.
    /// </summary>
    private Dictionary<EVENT_TYPE, List<OnEvent>> Listeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

    private bool wordDestroyed = false;

    public bool WordDestroyed
    {
        get { return wordDestroyed; }
        set { wordDestroyed = value; }
    }

    public static EventManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Only the duplicate component is destroyed; its GameObject stays.
            DestroyImmediate(this);
        }
    }

    public void AddListener(EVENT_TYPE E_type, OnEvent Listener)
    {
        List<OnEvent> ListenList = null;

        // Creates the list on the first registration for a type, so later posts find an entry for
        // it.
        if(Listeners.TryGetValue(E_type, out ListenList))
        {
            ListenList.Add(Listener);
        }
        else
        {
            ListenList = new List<OnEvent>();
            ListenList.Add(Listener);
            Listeners.Add(E_type, ListenList);
        }
    }

    public void RemoveListener(EVENT_TYPE E_type, OnEvent Listener)
    {
        List<OnEvent> ListenList = null;

        if (Listeners.TryGetValue(E_type, out ListenList))
            ListenList.Remove(Listener);
    }

    public void PostNotification(EVENT_TYPE E_type, Component Sender, object Param = null)
    {
        List<OnEvent> ListenList = null;

        // A type that has never had a listener is ignored silently.
        if (!Listeners.TryGetValue(E_type, out ListenList))
            return;
        switch (E_type)
        {
            case EVENT_TYPE.CLEAR:
                // Iterates over a snapshot, so a listener that unregisters during its callback
                // cannot shift the loop indices.
                List<OnEvent> clearList = new List<OnEvent>(ListenList);
                for (int i = 0; i < clearList.Count; i++)
                {
                    if (!clearList[i].Equals(null))
                    {
                        clearList[i](E_type, Sender, Param);
                    }
                }
                break;
            case EVENT_TYPE.TYPED:
                // Caller must reset WordDestroyed to false before posting TYPED, or no listener
                // runs.
                for (int i = 0; i < ListenList.Count; i++)
                {
                    // WordDestroyed is checked before each call. For example, with two words
                    // reading "cat", the first registered one destroys itself and sets the flag,
                    // and the second is never called.
                    if (!wordDestroyed)
                    {
                        if (!ListenList[i].Equals(null))
                        {
                            ListenList[i](E_type, Sender, Param);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                break;
            default:
                for (int i = 0; i < ListenList.Count; i++)
                {
                    if (!ListenList[i].Equals(null))
                    {
                        ListenList[i](E_type, Sender, Param);
                    }
                }
                break;
        }
    }

    public void RemoveEvent(EVENT_TYPE E_type)
    {
        // Drops every listener for the type at once, unlike RemoveListener, which removes a single
        // callback.
        Listeners.Remove(E_type);
    }

    public void RemoveRedundancies()
    {
        Dictionary<EVENT_TYPE, List<OnEvent>> newListeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

        foreach(KeyValuePair<EVENT_TYPE, List<OnEvent>> Item in Listeners)
        {
            for(int i = Item.Value.Count - 1; i >= 0; i--)
            {
                // For a Unity object, Target.Equals(null) is true once the object has been
                // destroyed. Walking backwards keeps RemoveAt from skipping entries.
                if(Item.Value[i].Target.Equals(null))
                {
                    Item.Value.RemoveAt(i);
                }
            }
            // Types whose lists end up empty are left out of the rebuilt dictionary.
            if(Item.Value.Count > 0)
            {
                newListeners.Add(Item.Key, Item.Value);
            }
        }

        Listeners = newListeners;
    }

    private void OnLevelLoad()
    {
        RemoveRedundancies();
    }

}
