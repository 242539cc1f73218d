using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rooms queued together, in order; the GameObject name is what a save records when it is done.
/// </summary>
public class LevelCreatorRoomSequence : MonoBehaviour
{
	public List<LevelCreatorRoom> rooms = new List<LevelCreatorRoom>();
}
