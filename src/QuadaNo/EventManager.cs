/*
 * Dispatches events to listeners registered under an event-type string, through a lazily created
 * singleton manager. A delegate is added at most once per type, can be removed on its own, and is
 * called synchronously when a triggered event's GetEventType matches its type; Reset and Release
 * drop every registration.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace QuadaNo
{

	#region EventManager
	public class EventManager : Singleton<EventManager>, IManager
	{
		#region Member

		/// <summary>
		/// Maps an event type to its listeners; a key keeps an empty list after its last listener
		/// is removed.
		/// </summary>
		Dictionary<string, List<Action<IEvent>>> _eventDict = new Dictionary<string, List<Action<IEvent>>>();

		#endregion


		#region IManager implementation

		public void Initialize(QuarevikObject configParam)
		{
		}

		public void Reset()
		{
			Release();
		}

		#endregion


		#region Interface

		public void AddListener(string eventType, Action<IEvent> listener)
		{
			// If listener is null, do nothing
			if (listener == null)
				return;

			List<Action<IEvent>> actList = null;
			_eventDict.TryGetValue(eventType, out actList);
			if (actList == null)
			{
				actList = new List<Action<IEvent>>();
				_eventDict[eventType] = actList;
			}

			// Adding the same delegate twice for one type is ignored, so it still runs only once
			// per trigger.
			if (!actList.Contains(listener))
				actList.Add(listener);
		}

		public void RemoveListener(string eventType, Action<IEvent> listener)
		{
			// If listener is null, do nothing
			if (listener == null)
				return;

			List<Action<IEvent>> actList = null;
			_eventDict.TryGetValue(eventType, out actList);
			if (actList != null)
				actList.Remove(listener);
		}

		public void TriggerEvent(IEvent evt)
		{
			if (evt == null)
				return;

			List<Action<IEvent>> listenerList = null;
			_eventDict.TryGetValue(evt.GetEventType(), out listenerList);
			if (listenerList != null)
			{
				// Listeners run in the order they were added, from a copy, so one that adds or
				// removes a listener during dispatch skips none of the others.
				Action<IEvent>[] listeners = listenerList.ToArray();
				for (int i = 0; i < listeners.Length; ++i)
				{
					listeners[i](evt);
				}
			}
		}

		#endregion

		public override void Release()
		{
			_eventDict.Clear();
		}
	}

	#endregion

	#region QuarevikObject

	public class QuarevikObject : IObject
	{
		public virtual void Release() {}
	}

	#endregion

	#region Singleton

	public class Singleton<T> : QuarevikObject where T : class ,new()
	{
		private static T _instance;
		private static readonly object _syncLock = new object();

		public static T Instance {
			get {
				// Double-checked locking: the outer test skips the lock once an instance exists,
				// and the inner test stops two threads that both saw null from each creating one.
				if (_instance == null) {	
					lock (_syncLock) {
						if (_instance == null) {
							_instance = new T ();
						}
					}
				}
				return _instance;
			}
			set{
				// Assigning null makes the next get create a fresh instance.
				_instance = value;
			}
		}
	}

	#endregion

}
