using UnityEngine;

/// <summary>
/// On a label such as the room name: the black bar behind it, resized to fit the text.
/// </summary>
public class RoomNumber : MonoBehaviour
{
	public GUITexture background;

	public GUITexture GetBackground()
	{
		return background;
	}
}
