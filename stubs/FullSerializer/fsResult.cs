// Stand-in for the FullSerializer library: whether a (de)serialisation worked.
using System;

namespace FullSerializer
{
	public struct fsResult
	{
		public string error;
		public bool Succeeded { get { return error == null; } }

		public void AssertSuccessWithoutWarnings()
		{
			if (error != null) throw new Exception(error);
		}
	}
}
