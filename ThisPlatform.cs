/*
 * Platform flags; both properties always return false.
 */
using UnityEngine;

public class ThisPlatform : MonoBehaviour
{
	
	public static bool IsWiiU
	{
		get
		{
			return false;
		}
	}

	public static bool IsXboxOne
	{
		get
		{
			return false;
		}
	}
}
