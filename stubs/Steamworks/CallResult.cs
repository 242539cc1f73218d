// Stand-in for the Steamworks.NET API: waits for one call's result and passes it to a function.
namespace Steamworks
{
	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);
		APIDispatchDelegate m_Func;
		ulong m_hAPICall;

		public CallResult(APIDispatchDelegate func = null) { m_Func = func; }
		public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) m_Func = func;
			SteamAPI.waiting.Remove(m_hAPICall);
			m_hAPICall = hAPICall.m_SteamAPICall;
			SteamAPI.waiting[m_hAPICall] = r => { if (m_Func != null) m_Func((T)r, false); };
		}
	}
}
