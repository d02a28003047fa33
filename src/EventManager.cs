// IEvent is nested in EventManager; the code names it IEvent, EventManager.IEvent and Event.IEvent.
global using IEvent = EventManager.IEvent;
global using Event = EventManager;

using System;
using System.Collections.Generic;

using RALNEZO;

/// <summary>
/// Delivers each event to the handlers registered for its type, in the order they registered.
/// </summary>
public class EventManager
{
	public interface IHandler
	{
		void OnEvent(IEvent iEvent);
	}

	/// <summary>
	/// Base of every event and packet. Instances are pooled: Init resets one for reuse, Execute
	/// notifies the handlers and gives it back to its pool.
	/// </summary>
	public abstract class IEvent
	{
		// The request that caused this event (a response's trigger is the request it answers).
		public IEvent trigger;

		public virtual void Init()
		{
		}

		public virtual void Dispose()
		{
		}

		public virtual void Execute()
		{
		}
	}

	Dictionary<Type, List<IHandler>> handlers = new Dictionary<Type, List<IHandler>>();

	public static EventManager Inst
	{
		get { return Singleton<EventManager>.Inst; }
	}

	public static void INST()
	{
		Singleton<EventManager>.INST();
	}

	public void Register(Type type, IHandler handler)
	{
		List<IHandler> list;
		if (false == handlers.TryGetValue(type, out list))
		{
			list = new List<IHandler>();
			handlers.Add(type, list);
		}

		if (false == list.Contains(handler))
		{
			list.Add(handler);
		}
	}

	public void Unregister(Type type, IHandler handler)
	{
		List<IHandler> list;
		if (handlers.TryGetValue(type, out list))
		{
			list.Remove(handler);
		}
	}

	public void Notify(IEvent iEvent)
	{
		List<IHandler> list;
		if (false == handlers.TryGetValue(iEvent.GetType(), out list))
		{
			return;
		}

		// A handler may register or unregister others while it runs; one that is gone is skipped.
		foreach (IHandler handler in list.ToArray())
		{
			if (list.Contains(handler))
			{
				handler.OnEvent(iEvent);
			}
		}
	}
}
