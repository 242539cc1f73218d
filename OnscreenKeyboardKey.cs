/*
 * One on-screen key holds its label and its four navigation neighbours, and it starts in the
 * shared inactive colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnscreenKeyboardKey: MonoBehaviour
{
	public Text text;

	public OnscreenKeyboardKey keyAbove, keyBelow, keyLeft, keyRight;


	public void Start()
	{
		GetComponent<Image>().color = OnscreenKeyboard.InactiveKeyColor;
	}
}
