/*
 * Attaches a garment object to a hero. Equip looks for one garment component on this object,
 * checking outfit, then pants, then hair, then hat, and only the first one found is handled. It
 * reparents and places that component, and updates the hero's references. For outfits and hats it
 * also adds the item to the hero's equipment lists, ordered by rarity, and may send a rarity
 * achievement. Once per top-level garment it then builds four directional sprite copies from the
 * prefab and a hit flasher that covers them. Every call ends by asking the hero's passives to
 * recount gear.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Garment : MonoBehaviour {
	public Hero hero;
	/// <summary>
	/// Cloned four times by Equip to make the directional copies; each clone has its Garment
	/// component destroyed.
	/// </summary>
	public GameObject prefab;
	/// <summary>
	/// The four directional copies are created by Equip; a null north means they have not been
	/// built yet.
	/// </summary>
	public SpriteRenderer north;
	public SpriteRenderer south;
	public SpriteRenderer east;
	public SpriteRenderer west;
	public SpriteHitFlasher spriteHitFlasher;
	public string textID;
	
	public void Equip (Hero newHero) {
		hero = newHero;
		Outfit outfit = GetComponent<Outfit>();
		Pants pants = GetComponent<Pants>();
		Hair hair = GetComponent<Hair>();
		Hat hat = GetComponent<Hat>();
		EquipmentAttributes curEquipmentAttributes = null;
		EquipmentAttributes newEquipmentAttributes = GetComponent<EquipmentAttributes>();
		// Stays -1 unless an existing list entry has a strictly lower rarity; only one of the
		// outfit or hat branches uses it per call.
		int insertIndex = -1;
		
		if (outfit != null) {
			// The previous outfit is only deactivated, not removed, so it stays in em.outfits.
			if (hero.outfit != null) {
				hero.outfit.gameObject.SetActive(false);
			}
			
			SpriteRenderer outfitSprite = outfit.GetComponent<SpriteRenderer>();
			outfitSprite.sortingLayerName = "PathDwellers1";
			outfitSprite.sortingOrder = 0;
			
			outfit.transform.parent = hero.transform;
			outfit.transform.localPosition = new Vector3(0, 0, -2f);
			outfit.transform.localScale = new Vector3(1, 1, 1);
			outfit.transform.localRotation = Quaternion.identity;
			
			hero.outfit = outfit;
			hero.rightSleeve.sprite = outfit.sleeve;
			hero.leftSleeve.sprite = outfit.sleeve;
			
			// The new item goes before the first entry with strictly lower rarity, otherwise at
			// the end. Example: rarities [7,5,3] plus a new 5 gives an insert at index 2, making
			// [7,5,5,3]; equal rarities land after existing ones.
			if (!hero.em.outfits.Contains(outfit)) {
				if (hero.em.outfits.Count > 0) {
					foreach (Outfit cOutfit in hero.em.outfits) {
						curEquipmentAttributes = cOutfit.GetComponent<EquipmentAttributes>();
						if (newEquipmentAttributes.rarity > curEquipmentAttributes.rarity) {
							insertIndex = hero.em.outfits.IndexOf(cOutfit);
							break;
						}
					}
				}
				if (insertIndex >= 0) {
					hero.em.outfits.Insert(insertIndex, outfit);
				} else {
					hero.em.outfits.Add(outfit);
				}
			}
			
			outfit.gameObject.SetActive(true);
			
			if (hero.CanSubmitAchievements()) {
				EquipmentAttributes outfitEquipmentAttributes = outfit.GetComponent<EquipmentAttributes>();
				if (outfitEquipmentAttributes != null) {
					// Only rarities 5, 6 and 7 send an achievement message; any other rarity sends
					// nothing.
					switch(outfitEquipmentAttributes.rarity) {
						case 5 :
							hero.ui.achievementHelper.SendMessage("LegendaryOutfit");
							break;
						case 6 :
							hero.ui.achievementHelper.SendMessage("MythicalOutfit");
							break;
						case 7 :
							hero.ui.achievementHelper.SendMessage("OtherworldlyOutfit");
							break;
					}
				}
			}
		} else if (pants != null) {
			// Pants are only reparented and assigned: no list entry, no deactivation of earlier
			// pants, no achievement.
			pants.transform.parent = hero.transform;
			pants.transform.localPosition = new Vector3(0, 0, -1f);
			pants.transform.localScale = new Vector3(1, 1, 1);
			pants.transform.localRotation = Quaternion.identity;
			
			hero.pants = pants;
		} else if (hair != null) {
			// Hair hangs from the neck but is placed at the head's local position, with z forced
			// to -1.
			hair.transform.parent = hero.neck.transform;
			hair.transform.localPosition = hero.head.transform.localPosition;
			Vector3 localPosition = hair.transform.localPosition;
			localPosition.z = -1f;
			hair.transform.localPosition = localPosition;
			hair.transform.localScale = new Vector3(1, 1, 1);
			hair.transform.localRotation = Quaternion.identity;
			hero.hair = hair;
		} else if (hat != null) {
			if (hero.hat != null) {
				hero.hat.gameObject.SetActive(false);
			}
			SpriteRenderer hatSprite = hat.GetComponent<SpriteRenderer>();
			hatSprite.sortingLayerName = "PathDwellers1";
			// The hat uses the same sorting layer as outfits at order 1, so it draws above an
			// outfit at order 0.
			hatSprite.sortingOrder = 1;
			
			hat.transform.parent = hero.neck.transform;
			hat.transform.localPosition = hero.head.transform.localPosition;
			Vector3 localPosition = hat.transform.localPosition;
			localPosition.z = -2f;
			hat.transform.localPosition = localPosition;
			hat.transform.localScale = new Vector3(1, 1, 1);
			hat.transform.localRotation = Quaternion.identity;
			hero.hat = hat;
			
			// hideHair on the new hat sets the hair's visibility either way, so a hat without it
			// shows hair hidden by an earlier hat.
			if (hero.hair != null) {
				if (hat.hideHair) {
					hero.hair.gameObject.SetActive(false);
				} else {
					hero.hair.gameObject.SetActive(true);
				}
			}
			
			if (!hero.em.hats.Contains(hat)) {
				if (hero.em.hats.Count > 0) {
					foreach (Hat cHat in hero.em.hats) {
						curEquipmentAttributes = cHat.GetComponent<EquipmentAttributes>();
						if (newEquipmentAttributes.rarity > curEquipmentAttributes.rarity) {
							insertIndex = hero.em.hats.IndexOf(cHat);
							break;
						}
					}
				}
				if (insertIndex >= 0) {
					hero.em.hats.Insert(insertIndex, hat);
				} else {
					hero.em.hats.Add(hat);
				}
			}
			
			hat.gameObject.SetActive(true);
			
			if (hero.CanSubmitAchievements()) {
				EquipmentAttributes hatEquipmentAttributes = hat.GetComponent<EquipmentAttributes>();
				if (hatEquipmentAttributes != null) {
					switch(hatEquipmentAttributes.rarity) {
						case 5 :
							hero.ui.achievementHelper.SendMessage("LegendaryHeadgear");
							break;
						case 6 :
							hero.ui.achievementHelper.SendMessage("MythicalHeadgear");
							break;
						case 7 :
							hero.ui.achievementHelper.SendMessage("OtherworldlyHeadgear");
							break;
					}
				}
			}
		}
		
		// Copies are built only while north is unset and only when this garment's new parent is
		// not itself a Garment.
		if (north == null && transform.parent.GetComponent<Garment>() == null) {
			// Each pass fills the first empty slot among north, south, east and west, so four
			// passes fill them in that order.
			for (int j = 0; j < 4; j++) {
				SpriteRenderer directionalSprite = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<SpriteRenderer>();
				Destroy(directionalSprite.GetComponent<Garment>());
				directionalSprite.transform.parent = transform;
				directionalSprite.transform.localPosition = Vector3.zero;
				Vector3 directionalSpritePosition = directionalSprite.transform.localPosition;
				// The copy's local z is the garment's own local z plus 0.1; for an outfit at -2
				// that gives -1.9.
				directionalSpritePosition.z = directionalSprite.transform.parent.localPosition.z + 0.1f;
				directionalSprite.transform.localPosition = directionalSpritePosition;
				directionalSprite.transform.localScale = transform.localScale;
				directionalSprite.transform.localRotation = transform.localRotation;
				
				if (north == null) {
					north = directionalSprite;
					north.gameObject.name += " North";
					Vector3 positionAdjustment = north.transform.localPosition;
					// Each copy is nudged 0.01 units toward its own direction from the garment's
					// centre.
					positionAdjustment.y += 0.01f;
					north.transform.localPosition = positionAdjustment;
				} else if (south == null) {
					south = directionalSprite;
					south.gameObject.name += " South";
					Vector3 positionAdjustment = south.transform.localPosition;
					positionAdjustment.y += -0.01f;
					south.transform.localPosition = positionAdjustment;
				} else if (east == null) {
					east = directionalSprite;
					east.gameObject.name += " East";
					Vector3 positionAdjustment = east.transform.localPosition;
					positionAdjustment.x += 0.01f;
					east.transform.localPosition = positionAdjustment;
				} else if (west == null) {
					west = directionalSprite;
					west.gameObject.name += " West";
					Vector3 positionAdjustment = west.transform.localPosition;
					positionAdjustment.x += -0.01f;
					west.transform.localPosition = positionAdjustment;
				}
			}
			
			// Children cloned along with the prefab are first gathered from all four copies and
			// then destroyed, so each copy keeps only its own sprite.
			List<Transform> transformsToBeDestroyed = new List<Transform>();
			foreach (Transform transformToBeDestroyed in north.transform) {
				transformsToBeDestroyed.Add(transformToBeDestroyed);
			}
			foreach (Transform transformToBeDestroyed in south.transform) {
				transformsToBeDestroyed.Add(transformToBeDestroyed);
			}
			foreach (Transform transformToBeDestroyed in east.transform) {
				transformsToBeDestroyed.Add(transformToBeDestroyed);
			}
			foreach (Transform transformToBeDestroyed in west.transform) {
				transformsToBeDestroyed.Add(transformToBeDestroyed);
			}
			while (transformsToBeDestroyed.Count > 0) {
				Destroy(transformsToBeDestroyed[0].gameObject);
				transformsToBeDestroyed.RemoveAt(0);
			}
			
			// Entry 0 is the garment's own renderer and entries 1 to 4 are north, south, east and
			// west; SetOrigColors runs only after all five are assigned.
			spriteHitFlasher = gameObject.AddComponent<SpriteHitFlasher>();
			spriteHitFlasher.spriteDatas = new SpriteData[5];
			for (int j = 0; j < 5; j++) {
				spriteHitFlasher.spriteDatas[j] = new SpriteData();
			}
			spriteHitFlasher.spriteDatas[0].spriteRenderer = GetComponent<SpriteRenderer>();
			spriteHitFlasher.spriteDatas[1].spriteRenderer = north;
			spriteHitFlasher.spriteDatas[2].spriteRenderer = south;
			spriteHitFlasher.spriteDatas[3].spriteRenderer = east;
			spriteHitFlasher.spriteDatas[4].spriteRenderer = west;
			spriteHitFlasher.SetOrigColors();
		}
		
		// Runs for every garment type, including when no copies are built.
		hero.passives.UpdateGearAmounts();
	}
}
