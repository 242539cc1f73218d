/*
 * Sequential 8-byte-packed callback message: user handle, callback id, parameter pointer and byte
 * size.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Steamworks
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct CallbackMsg_t
	{
		public int m_hSteamUser;

		public int m_iCallback;

		public IntPtr m_pubParam;

		public int m_cubParam;
	}
}
