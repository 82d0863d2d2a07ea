/*
 * A string-keyed registry of UnityEvents reached through static methods. The first call finds the
 * scene's EventManager with FindObjectOfType, creates its dictionary and caches it. Listeners are
 * added to or removed from the event stored under a name, and triggerEvent invokes every listener
 * on that event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{
	private Dictionary <string, UnityEvent> eventDictionary;

	private static EventManager eventManager;

	static EventManager instance
	{
		get
		{
			if (!eventManager)
			{
				eventManager = FindObjectOfType (typeof(EventManager)) as EventManager;

				if (!eventManager)
				{
					// The getter then returns null, so the caller's eventDictionary access throws.
					Debug.LogError ("There is no active EventManager");
				} 
				else 
				{
					eventManager.Init (); 
				}
			}
			return eventManager;
		}
	}

	void Init ()
	{
		if (eventDictionary == null)
		{
			eventDictionary = new Dictionary<string, UnityEvent>();
		}
	}

	public static void startListening (string eventName, UnityAction listener)
	{
		UnityEvent thisEvent = null;
		// The first listener for a name creates and stores its event, and later ones join it.
		if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
		{
			thisEvent.AddListener (listener);
		} 
		else 
		{
			thisEvent = new UnityEvent ();
			thisEvent.AddListener (listener);
			instance.eventDictionary.Add (eventName, thisEvent);
		}
	}
	public static void stopListening (string eventName, UnityAction listener)
	{
		// Reads the cached field instead of the getter, so no scene search or error log happens
		// when no manager was ever found.
		if (eventManager == null) 
		{
			return;
		}
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (eventName, out thisEvent)) 
		{
			thisEvent.RemoveListener (listener);
		}
	}

	public static void triggerEvent (string eventName)
	{
		UnityEvent thisEvent = null;

		// Triggering a name that nobody listens to does nothing.
		if (instance.eventDictionary.TryGetValue (eventName, out thisEvent)) {
			thisEvent.Invoke ();
		}
	}
}
