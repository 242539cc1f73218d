using UnityEngine;

/// <summary>
/// The dark end of a passage. A hero walking into it takes every hero through, behind the black
/// overlay: back into the room already built on the other side, or into a new copy of the next
/// room.
/// </summary>
public class PassageFadeToBlack : MonoBehaviour
{
	public LevelCreatorPassage passage;
	public GameObject soulPoint;

	public void OnTriggerEnter2D(Collider2D coll)
	{
		LevelCreator lc = LevelCreator.Global;
		if (!coll.gameObject.CompareTag("Hero") || lc.state != LevelCreatorState.Idle)
		{
			return;
		}
		// A passage with no room behind it, or back into an emptied room, is a dead end.
		if (passage.nextRoom == null || passage.nextLevelContainer != null && passage.nextLevelContainer.GetComponent<LevelCreatorRoom>().hasBeenEmptied)
		{
			return;
		}
		Hero hero = coll.gameObject.GetComponent<Hero>();
		// The busy state stops a second hero from starting another trip; the collider stays on, so the
		// passage still works after the heroes come back to this room by a waypoint.
		lc.state = LevelCreatorState.CreatingLevel;
		hero.ui.bigBlackScreenOverlay.ShowOverlay();
		if (passage.nextLevelContainer != null)
		{
			lc.containerToEnable = passage.nextLevelContainer;
			lc.passageHeroIsEntering = passage.sisterPassage;
			foreach (Hero h in hero.ui.gameInfo.heroes)
			{
				h.soulPassagePoint = passage.sisterPassage.fadeToBlack.soulPoint;
			}
			hero.Invoke("SwitchLevel", BigBlackScreenOverlay.duration);
		}
		else
		{
			// Soul level-ups booked for this room number make its enemies stronger before it is built.
			if (lc.roomNumbersToLevelUpEnemyStats.Contains(lc.roomsCreated.Count + lc.roomsClearedInPreviousGame + 1))
			{
				lc.LevelUpEnemyStats();
			}
			lc.roomToCreate = ((GameObject)Instantiate(passage.nextRoom.gameObject)).GetComponent<LevelCreatorRoom>();
			hero.Invoke("LoadNewLevel", BigBlackScreenOverlay.duration);
		}
	}
}
