// Stand-in for the iOS Game Center plugin's event library: never signed in, so no event ever reaches a listener.
namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction2(CEvent e);

	public class CEvent
	{
		public object data;
	}

	public class EventDispatcher
	{
		public void addEventListener(string eventName, EventHandlerFunction2 handler) {}
	}
}
