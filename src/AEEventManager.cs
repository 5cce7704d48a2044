/*
 * Provides a global event bus keyed by string names, with one object argument per event. The first
 * manager to wake becomes Instance and persists across scene loads; later duplicates destroy their
 * objects. The static methods do nothing when no instance exists, an event entry is created when
 * its first listener registers, and triggering a name that nobody has listened to does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AEEvent : UnityEvent<object>
{

}



public class AEEventManager : MonoBehaviour
{

    /* event key names */
    public static readonly string evPlayerInfoChanged = "OnPlayerInfoChanged";
    public static readonly string evExitBtnClick = "OnExitBtnClick";

    /* flds */
    public static AEEventManager Instance;
    private Dictionary<string, AEEvent> _eventDictionary;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            _eventDictionary = new Dictionary<string, AEEvent>();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public static void StartListening(string eventName, UnityAction<object> listener)
    {
        if (Instance == null) return;

        AEEvent thisEvent = null;

        if (Instance._eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new AEEvent();
            thisEvent.AddListener(listener);
            Instance._eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening(string eventName, UnityAction<object> listener)
    {
        if (Instance == null) return;

        AEEvent thisEvent = null;
        if (Instance._eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName, object arg = null)
    {
        if (Instance == null) return;

        AEEvent thisEvent = null;

        if (Instance._eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(arg);
        }
    }


}
