// Stand-in for the iOS Game Center plugin's event library: named events handed to listeners.
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction2(CEvent e);

	public class CEvent
	{
		public string name;
		public object data;
	}

	public class EventDispatcher
	{
		readonly Dictionary<string, EventHandlerFunction2> listeners = new Dictionary<string, EventHandlerFunction2>();

		public void addEventListener(string eventName, EventHandlerFunction2 handler)
		{
			EventHandlerFunction2 h;
			listeners.TryGetValue(eventName, out h);
			listeners[eventName] = h + handler;
		}

		public void dispatch(string eventName, object data)
		{
			EventHandlerFunction2 h;
			if (listeners.TryGetValue(eventName, out h)) h(new CEvent { name = eventName, data = data });
		}
	}
}
