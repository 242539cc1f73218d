/*
 * Tracks which decals are on screen: while not fading, becoming visible adds the decal to its
 * room's decals list and becoming invisible removes it.
 */
using UnityEngine;

public class Decal : MonoBehaviour
{
	public Decal thisDecal;
	public LevelCreatorRoom room;
	public bool isFadingOut;
	
	public void Init(LevelCreatorRoom newRoom)
	{
		room = newRoom;
		thisDecal.enabled = true;
	}
	
	public void FadeOut()
	{
		// Once fading starts, visibility no longer edits the list.
		isFadingOut = true;
		gameObject.AddComponent<DecalFader>();
	}
	
	public void OnBecameVisible()
	{
		if(!isFadingOut && room != null && !room.decals.Contains(thisDecal))
		{
			room.decals.Add(thisDecal);
		}
	}
	
	public void OnBecameInvisible()
	{
		if(!isFadingOut && room != null && room.decals.Contains(thisDecal))
		{
			room.decals.Remove(thisDecal);
		}
	}
}
