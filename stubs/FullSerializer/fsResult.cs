// Stand-in for the FullSerializer library: whether a (de)serialisation worked.
using System;

namespace FullSerializer
{
	public struct fsResult
	{
		public string error;

		public void AssertSuccessWithoutWarnings()
		{
			if (error != null) throw new Exception(error);
		}
	}
}
