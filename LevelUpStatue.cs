using UnityEngine;

/// <summary>
/// A demon statue. Activated with soul groups, it takes them all in and, as they burst, puts one
/// vial of each type beside itself.
/// </summary>
public class LevelUpStatue : MonoBehaviour
{
	public GameObject soulSpawnPoint;
	public bool isBusy;
	public Hero hero;

	public void StartSequence(Hero newHero)
	{
		hero = newHero;
		isBusy = true;
		hero.soulGroupsTurnedIn += hero.soulGroups.Count;
		foreach (SoulGroup soulGroup in hero.soulGroups)
		{
			soulGroup.GoToStatue(this);
		}
		// The groups burst after their 1 s flight.
		Invoke("SpawnVials", 1f);
	}

	/// <summary>
	/// Red, green and purple vials, 1.5 units apart, off the statue on the side its floor goes on
	/// (a statue may stand at the end of a floor). Vials made in the home town belong to the old
	/// man there, who remakes them when the town is shown again and speaks when one is drunk.
	/// </summary>
	public void SpawnVials()
	{
		OldMan1 oldMan = FindObjectOfType<OldMan1>();
		Vector2 tile = new Vector2(Mathf.RoundToInt(transform.position.x / 3f), Mathf.RoundToInt((transform.position.y + 1.5f) / 3f));
		float side = LevelCreator.Global.floorVectors.Contains(tile + new Vector2(1f, 0f)) ? 1.5f : -1.5f;
		for (int i = 0; i < 3; i++)
		{
			Vector3 position = new Vector3(transform.position.x + (i + 1) * side, soulSpawnPoint.transform.position.y, 0f);
			LevelUpVial vial = ((GameObject)Instantiate(hero.ui.prefabMaster.levelUpVial, position, Quaternion.identity)).GetComponent<LevelUpVial>();
			vial.transform.parent = transform.parent;
			vial.SetVialType((LevelUpVialType)i);
			vial.oldMan = oldMan;
			if (oldMan != null)
			{
				oldMan.vialsSpawned.Add(vial);
			}
		}
		isBusy = false;
	}
}
