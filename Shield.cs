/*
 * Controls a hero's shield: equipping it onto a hero, switching between raised and lowered poses,
 * and reacting to blocked hits. Awake spawns a separate ShieldCollider object and lowers the
 * shield. Update then reads the block input each frame, raising the shield when no feeler is ahead
 * of the hero and lowering it on release. RaiseShield and LowerShield set the state field together
 * with the sprite color, sorting orders, local pose and the collider's active flag. The collider
 * is destroyed along with the shield and hidden whenever the shield is disabled.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
	public static string fontColor = "#a18000";
	public Vector3 prefabLocalScale;

	public string textID;

	public Color color;
	public Color darkColor;
	public AudioSource raiseAudioSource;
	public AudioSource lowerAudioSource;
	public AudioSource blockAudioSource;
	public Vector3 loweredLocalPosition;
	public Vector3 loweredLocalEulers;
	public Vector3 raisedLocalPosition;
	public Vector3 raisedLocalEulers;
	public SpriteRenderer spriteRenderer;
	public GameObject shieldColliderPrefab;
	public ShieldCollider shieldCollider;
	public ShieldState state;
	public Hero hero;
	public SpriteRenderer shadow;
	public float chestXOffset;

    public void Vibrate() {
        hero.vibrator.AddVibration(0.35f, 0.15f);
    }

	public void OnDestroy() {
		if (shieldCollider != null) {
			Destroy(shieldCollider.gameObject);
		}
	}

    public void Equip(Hero newHero) {
        hero = newHero;

        EquipmentAttributes attributes = GetComponent<EquipmentAttributes>();
        // Reparenting and the inventory panel entry happen only when the shield is not already a
        // child of the hero, so re-equipping a shield the hero already holds adds no second panel
        // item.
        if (transform.parent != hero.transform) {
            transform.parent = hero.transform;

            // Without EquipmentAttributes, the panel falls back to a generic description and the
            // GameObject name.
            string description = (attributes != null ? attributes.detailedDescription : "It's a shield.");
            string equipmentName = (attributes != null ? attributes.equipmentName : gameObject.name);
            MassiveGuiPanelItem item = hero.ui.massiveGui.leftPanel.CreateItem(equipmentName, "#ffffff", description, gameObject, hero.ui.massiveGui.shieldsCat, hero);
            item.ResizeForEquipment();
        }

        Shield newShield = GetComponent<Shield>();
        // The previous shield is deactivated, not destroyed.
        if (hero.shield != null) {
            hero.shield.gameObject.SetActive(false);
        }
        hero.shield = newShield;
        if (newShield.gameObject.activeSelf == false) {
            newShield.gameObject.SetActive(true);
        }

        // Runs only after hero.shield has been switched to the new shield.
        hero.passives.UpdateGearAmounts();

        // Every equip leaves the shield in the lowered pose, without a sound.
        LowerShield(false);

        // Registers the shield with the equipment manager only if its shields list does not
        // already contain it.
        if (hero.em.shields.Contains(newShield) == false) {
            hero.em.AcquireEquipment(gameObject);
        }

        // Shield's Local Scale needs to be readjusted on respawn because its parent now isn't the same for every hero.
        transform.localScale = prefabLocalScale;


        // Check for Achievements;
        if (attributes != null && hero.CanSubmitAchievements()) {
            
            // Rarities 5, 6 and 7 each send one achievement message; any other rarity sends
            // nothing.
            switch (attributes.rarity) {
            case 5:
                hero.ui.achievementHelper.SendMessage ("LegendaryShield");
                break;
            case 6:
                hero.ui.achievementHelper.SendMessage ("MythicalShield");
                break;
            case 7:
                hero.ui.achievementHelper.SendMessage("OtherworldlyShield");
                break;
            }
        }
    }

	public bool IsRaised() {
		return state == ShieldState.Raised ? true : false;
	}

	public void HitShield(Vector3 impactPoint) {
		blockAudioSource.enabled = true;
		hero.ui.vm.PlaySoundEffect(blockAudioSource);
		Instantiate(hero.shieldBlockSparkPrefab, impactPoint, Quaternion.identity);
		hero.ShakeScreen();
	}

	public void Awake() {
		// Equip copies prefabLocalScale into localScale, so it must be set on the prefab; a zero
		// value is only logged here.
		if (prefabLocalScale == Vector3.zero) {
			Debug.LogError("WARNING: Shield " + gameObject.name + " has no prefabLocalScale set.");
		}

		hero = Hero.GetHero();
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The collider lives outside the shield's hierarchy (ShieldCollider reparents itself in
		// Awake), which is why OnDestroy and OnDisable handle it explicitly.
		if (shieldCollider == null) {
			shieldCollider = ((GameObject) Object.Instantiate(shieldColliderPrefab)).GetComponent<ShieldCollider>();
			shieldCollider.shield = GetComponent<Shield>();
		}
		// Depends on hero and shieldCollider being assigned above, and also switches the new
		// collider off.
		LowerShield(false);
	}

	public void Update() {
        // Input is ignored while CanDoStuff is false, so the shield keeps whatever state it had.
        if (hero.CanDoStuff()) {
		    // Holding block with the weapon wheel closed raises a lowered shield once. Releasing
		    // block, or opening the wheel, lowers a raised shield with sound.
		    if (HeroInput.GetAction(MimAction.ShieldBlock, hero) && !hero.ui.weaponWheel.IsActive()) {
				if (state == ShieldState.Lowered) {
					// Check if there's any feelers nearby that the hero is facing and don't raise your shield if so:
					// Make sure to show that they can't raise their shield if they hold down the button while near such an hero.

					bool feelerIsInTheWay = false;
					if (hero.feelers.Count > 0) {
						for ( int i = 0;  i < hero.feelers.Count;  i++) {
							Feeler feeler = hero.feelers[i];

							// A feeler blocks raising when it lies on the side the hero faces. An
							// x scale of zero or more counts as facing right, so with the hero at
							// x=2 and scale 1, a feeler at x=3 blocks and a feeler at x=1 does
							// not.
							if ( (hero.transform.localScale.x >= 0  &&  feeler.transform.position.x >= hero.transform.position.x)
							  || (hero.transform.localScale.x < 0   &&  feeler.transform.position.x < hero.transform.position.x)
							) {
								feelerIsInTheWay = true;
								break;
							}
						}
					}

					// Raise Shield (or give failure hint).
					if (feelerIsInTheWay) {
						// The failure sound and shake fire only on the frame the button goes down,
						// not on every held frame, and the shield stays lowered.
						if (HeroInput.GetActionDown(MimAction.ShieldBlock, hero)) {
							hero.ui.vm.PlaySoundEffect(hero.keyRequiredSound);
							hero.ShakeScreen();
						}
					} else {
						RaiseShield();
					}
				}
		    } else if (state == ShieldState.Raised) {
				LowerShield(true);
		    }
        }
    }

	/// <summary>
	/// Requires hero.inventory.equippedItem to be non-null because GetComponent is called on it.
	/// The raised pose uses sorting orders 6 and 5 and a random pitch between 0.8 and 1.
	/// </summary>
	public void RaiseShield() {
		hero.stealthComponent.Unstealth();
		state = ShieldState.Raised;
		hero.feetDust.emissionRate = 10f;
		spriteRenderer.color = color;
		spriteRenderer.sortingOrder = 6;
		shadow.sortingOrder = 5;
		transform.localPosition = raisedLocalPosition;
		transform.localEulerAngles = raisedLocalEulers;
		shieldCollider.gameObject.SetActive(true);
		raiseAudioSource.pitch = UnityEngine.Random.Range(0.8f, 1f);
		hero.ui.vm.PlaySoundEffect(raiseAudioSource);
		FlagBanner banner = hero.inventory.equippedItem.GetComponent<FlagBanner>();
		if (banner) {
			banner.DropFlag(hero);
		}
		if (hero.mobileButtonArea != null) {
			hero.mobileButtonArea.shieldText.text = "Lower Shield";
		}
	}

	/// <summary>
	/// Sets sorting orders below the raised pose's, disables the collider and plays a sound only
	/// when playSound is true.
	/// </summary>
	public void LowerShield(bool playSound) {
		state = ShieldState.Lowered;
		hero.feetDust.emissionRate = 20f;
		spriteRenderer.color = darkColor;
		spriteRenderer.sortingOrder = -2;
		shadow.sortingOrder = -3;
		transform.localPosition = loweredLocalPosition;
		transform.localEulerAngles = loweredLocalEulers;
		shieldCollider.gameObject.SetActive(false);
		if (playSound) {
			lowerAudioSource.pitch = UnityEngine.Random.Range(0.8f, 1f);
			hero.ui.vm.PlaySoundEffect(lowerAudioSource);
		}
		if (hero.mobileButtonArea != null) {
			hero.mobileButtonArea.shieldText.text = "Raise Shield";
		}
	}

	public void OnDisable() {
		// The collider is a separate object, so it is hidden explicitly here; the checks skip a
		// collider that is missing or already destroyed.
		if (shieldCollider != null  &&  shieldCollider.gameObject != null) {
			shieldCollider.gameObject.SetActive(false);
		}
	}
}
