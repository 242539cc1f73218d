/*
 * A carryable flag weapon whose banner sprite sways between two tilts and whose pickup and drop
 * switch it between held and loose-physics states. Init captures the two sway rotations and starts
 * the first sway timer, after which Update keeps swapping them. EquipInit and UnequipInit are
 * mirror steps: equipping makes the body kinematic, hides its trigger and moves it to layer 19,
 * which LateUpdate checks to pin its local position. Dropping restores physics, layer 12 and a
 * toss force. The first equip also calls RespawnMobs, which places random monsters at gib
 * containers in the current level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FlagBanner : Weapon2
{

	public SpriteRenderer flagSpriteRenderer;
	public SmoothStepHelper ssh;
	public Quaternion qA;
	public Quaternion qB;
	public Hero hero;
	public BoxCollider2D interactionTrigger;
	public bool hasBeenPickedUpBefore;
	public AudioClip returnSpeech;
	public bool hasBeenTurnedIn;

	public int respawnsTriggered;



	/// <summary>
	/// Re-arms the hero after the flag leaves their hands. It prefers the item held before the
	/// pickup; otherwise it equips the first item and then the last, so it expects the inventory to
	/// hold at least one item.
	/// </summary>
	public void DropFlag(Hero newHero)
	{
		if(newHero.inventoryItemHeldBeforePickingUpFlag != null && newHero.inventoryItemHeldBeforePickingUpFlag.gameObject != null)
		{
			newHero.inventory.Equip(newHero.inventoryItemHeldBeforePickingUpFlag.gameObject, true); 
		}
		else 
		{
			newHero.inventory.Equip(newHero.inventory.items[0].gameObject, false);
			newHero.inventory.Equip(newHero.inventory.items[newHero.inventory.items.Count - 1].gameObject, false);
		}
	}


	public override void Init(Hero newHero)
	{
		gameObject.name = "Flag";

		hero = newHero;

		// The sprite is briefly set to -2.5 and then +2.5 degrees on x so that each tilt can be
		// read back as a quaternion; the sprite is left at the +2.5 tilt.
		Vector3 tilt = flagSpriteRenderer.transform.localEulerAngles;
		tilt.x = -2.5f;
		flagSpriteRenderer.transform.localEulerAngles = tilt;
		qA = flagSpriteRenderer.transform.localRotation;

		Vector3 tilt1 = flagSpriteRenderer.transform.localEulerAngles;
		tilt1.x = 2.5f;
		flagSpriteRenderer.transform.localEulerAngles = tilt1;
		qB = flagSpriteRenderer.transform.localRotation;

		SetSSH();

		gameObject.SetActive(true);
	}


	public void Update()
	{
		// The flag eases from qA to qB over the current timer, and SmoothStep slows it near both
		// ends.
		flagSpriteRenderer.transform.localRotation = Quaternion.Lerp(qA, qB, Mathf.SmoothStep(0, 1, ssh.GetPercentage()));

		// When a sway finishes, the ends are swapped and a new 1.8 to 2.2 second timer starts, so
		// the flag keeps swaying back and forth.
		if(Time.time >= ssh.endTime)
		{
			Quaternion tempQ = qB;

			Quaternion propelFrom = qA;

			qA = tempQ;
			qB = propelFrom;

			SetSSH();
		}
	}

	public void LateUpdate()
	{
		// Layer 19 marks the carried state set in EquipInit. While the game runs, the flag is
		// snapped back to the localPosition member every frame, after any other movement from that
		// frame.
		if(gameObject.layer == 19 && Time.timeScale > 0)
		{
			transform.localPosition = localPosition;
		}
	}


	public void SetSSH()
	{
		ssh = SmoothStepHelper.CreateWithDuration(UnityEngine.Random.Range(1.8f, 2.2f));
	}

	public static GameObject GetRandomMonsterPrefabFromLevelCreator(LevelCreator lc)
	{
		GameObject prefab = lc.GetRandomMonsterPrefab();
		return prefab;
	}

	public static void RespawnMobs(Hero hero)
	{
		LevelCreator lc = hero.levelCreator;
		Component[] respawnSpots;

		// With blood turned off, FakeGibContainer objects stand in as the respawn spots.
		if(SettingsManager.Global.savedSettings.allowBlood)
		{
			respawnSpots = lc.currentLevelContainer.transform.GetComponentsInChildren(typeof(GibContainer));
		}
		else 
		{
			respawnSpots = lc.currentLevelContainer.transform.GetComponentsInChildren(typeof(FakeGibContainer));
		}
		MyUI ui = hero.ui;
		int numSpawned = 0;
		// A positive dev console value overrides the count. Otherwise, for example, 5 rooms
		// created plus 2 cleared before gives 5 + 2 - 1 = 6 spawns.
		int numToSpawn = hero.ui.devConsole.monstersToSpawn > 0 ? hero.ui.devConsole.monstersToSpawn : hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 1;
		foreach(Component respawnSpot in respawnSpots)
		{
			GameObject monsterPrefab = GetRandomMonsterPrefabFromLevelCreator(lc);
			// A Pinwheel pick spawns nothing at this spot, but it still counts toward numToSpawn
			// below.
			if(monsterPrefab.GetComponent<Pinwheel>() == null)
			{
				GameObject monsterGO = (GameObject)GameObject.Instantiate(monsterPrefab, respawnSpot.transform.position, Quaternion.identity);

				Monster.InitMonster(monsterGO.GetComponent<Monster>(), hero, false);
				lc.AddToCurrentLevel(monsterGO);

				ui.monsterRespawnSmoke.transform.position = respawnSpot.transform.position;
				// Range with int bounds excludes the upper value, so 35 to 45 smoke particles are
				// emitted.
				ui.monsterRespawnSmoke.Emit(UnityEngine.Random.Range(35, 46));
			}
			numSpawned++;
			// The check runs after the increment, so even a count of zero or less still handles
			// the first spot before the loop stops.
			if(numSpawned >= numToSpawn)
			{
				break;
			}
		}
	}

	public void EquipInit()
	{
		Component[] spriteRenderers = transform.GetComponentsInChildren(typeof(SpriteRenderer));
		foreach(Component spriteRenderer in spriteRenderers)
		{
			if(spriteRenderer.gameObject.name != "Shadow")
			{
				spriteRenderer.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers1";
			}
		}

        GetComponent<Rigidbody2D>().isKinematic = true;
		PolygonCollider2D collider2D = GetComponent<PolygonCollider2D>();
		collider2D.enabled = false;

        gameObject.layer = 19;
		interactionTrigger.enabled = false;
            
		// The return speech plays 0.7 seconds after the first pickup only; later pickups stay
		// silent.
		if(!hasBeenPickedUpBefore)
		{
			hasBeenPickedUpBefore = true;
			Invoke("PlayReturnSpeech", 0.7f);
		}

		// Monsters respawn only on the first equip. Later equips just raise the counter.
		if(respawnsTriggered == 0)
		{
			respawnsTriggered = 1;
			RespawnMobs(hero);
		}
		else 
		{
			respawnsTriggered++;
		}
		transform.localScale = new Vector3(0.5f, 0.5f, 1);
		ResetHeroArmPositions();

    }

    public void UnequipInit()
	{
        Inventory inventory = (Inventory)hero.GetComponent(typeof(Inventory));
        // The flag leaves the hero's item list and is parented back into the level, so it is no
        // longer carried.
        inventory.items.Remove((InventoryItem)GetComponent(typeof(FlagBanner)));
        hero.levelCreator.AddToCurrentLevel(gameObject);
        Component[] spriteRenderers = transform.GetComponentsInChildren(typeof(SpriteRenderer));
        foreach(Component spriteRenderer in spriteRenderers)
		{
			if(spriteRenderer.gameObject.name != "Shadow")
			{
          		spriteRenderer.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "GroundObjects1";
			}
        }
		transform.rotation = Quaternion.identity;
		transform.localScale = new Vector3(0.5f, 0.5f, 1);
        GetComponent<Rigidbody2D>().isKinematic = false;
        PolygonCollider2D collider2D = GetComponent<PolygonCollider2D>();
        collider2D.enabled = true;

		gameObject.layer = 12;
		// A flag that has been turned in stays on the ground with its pickup trigger off.
		if(!hasBeenTurnedIn)
		{
        	interactionTrigger.enabled = true;
		}
        // The toss follows the hero's facing: a non-negative x scale throws it 100 to 200 units
        // right, and otherwise left. It also gets an upward push of 50 to 150.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(hero.transform.localScale.x >= 0 ? UnityEngine.Random.Range(100f, 200f) : UnityEngine.Random.Range(-100f, -200f), UnityEngine.Random.Range(50f, 150f)));

		Vector3 tempPos = transform.localPosition;
		tempPos.z = -1;
		transform.localPosition = tempPos;
    }

	public override void ResetHeroArmPositions()
	{
		// Falls back to Hero.GetHero() when called before Init has assigned a hero.
		if(hero == null)
		{
			hero = Hero.GetHero();
		}
		Vector3 rightArmEuler = hero.rightArm.transform.localEulerAngles;
		rightArmEuler.z = 90;
		hero.rightArm.transform.localEulerAngles = rightArmEuler;

		Vector3 leftArmEuler = hero.leftArm.transform.localEulerAngles;
		leftArmEuler.z = 150.6191f;
		hero.leftArm.transform.localEulerAngles = leftArmEuler;

		Vector3 objectEuler = transform.localEulerAngles;
		objectEuler.z = -90;
		transform.localEulerAngles = objectEuler;

		Vector3 leftArmLocalScale = hero.leftArm.transform.localScale;
		leftArmLocalScale.y = 1;
		hero.leftArm.transform.localScale = leftArmLocalScale;

		transform.localPosition = localPosition;
	}

	public void PlayReturnSpeech()
	{
        // The clip volume is the sfx setting scaled by 0.1.
        OneShotAudioPlayer.Global.PlayAudioClip(returnSpeech, hero.ui.vm.sfxLevel * 0.1f, hero);
	}
}
