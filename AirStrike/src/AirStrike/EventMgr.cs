using System;
using System.Collections.Generic;

namespace AirStrike
{
	/// <summary>
	/// Calls the handlers registered under an event's name, at once and in the order they
	/// registered. A handler is kept once per name, so starting a listener again adds nothing.
	/// </summary>
	public class EventMgr
	{
		private Dictionary<string, List<Action<Event>>> handlers = new Dictionary<string, List<Action<Event>>>();

		public void Start()
		{
		}

		public void Update()
		{
		}

		public void RegisterHandler(string name, Action<Event> handler)
		{
			List<Action<Event>> list;
			if(!handlers.TryGetValue(name, out list))
			{
				list = new List<Action<Event>>();
				handlers[name] = list;
			}
			if(!list.Contains(handler))
			{
				list.Add(handler);
			}
		}

		public void UnRegisterHandler(string name, Action<Event> handler)
		{
			List<Action<Event>> list;
			if(handlers.TryGetValue(name, out list))
			{
				list.Remove(handler);
			}
		}

		/// <summary>
		/// Runs over a copy, since a handler may register or unregister; one unregistered before
		/// its turn, as by a screen destroyed meanwhile, is skipped.
		/// </summary>
		public void SendEvent(Event e)
		{
			List<Action<Event>> list;
			if(!handlers.TryGetValue(e.Name, out list))
			{
				return;
			}
			foreach(Action<Event> handler in list.ToArray())
			{
				if(list.Contains(handler))
				{
					handler(e);
				}
			}
		}
	}
}
