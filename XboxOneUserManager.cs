/*
 * Holds a static Global reference and a canvas, text and avatar image for the inspector; it has no
 * behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class XboxOneUserManager : MonoBehaviour
{	
	public static XboxOneUserManager Global;

	[Header("Xbox One User Manager")]
	public Canvas canvas;
	public Text textComponent;
	public Image avatarImage;
}
