/*
 * A MonoBehaviour whose only member is an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileScreenResizer : MonoBehaviour
{
	public MobileScreenResizer()
	{
	}
}
