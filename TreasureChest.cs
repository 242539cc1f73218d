/*
 * Gives a chest its loot and runs its lid animation. Init draws random prefabs from
 * possibleContents and destroys each one that breaks a rule, until one passes. The rules come from
 * dev-console flags, the current challenge, punisher settings and the boss or elite lock. Init
 * then gives equipment rarity attributes and hides the loot under contents. Open and Close set
 * state, start a new 1.35 SmoothStepHelper and re-enable the component; Update then moves the lid,
 * glow and loot scale and disables the component when done. The static InitLootForHero hands the
 * loot to the hero. Init must run before Open, since it sets hero, loot and the original loot
 * scale.
 */
using UnityEngine;

public class TreasureChest : MonoBehaviour {
    public SpriteRenderer lid;
    public ParticleSystem sparkles;
    public SpriteRenderer glow;
    /// <summary>
    /// Init overwrites both, with 0.12 and 1.1, whatever the inspector held. Update uses them as
    /// the end values for the glow alpha and the lid's local y.
    /// </summary>
    public float glowAlphaMaxPercentage,lidMaxLocalYPosition;
    /// <summary>
    /// Open and Close set Opening or Closing. Update works only in those two states and moves to
    /// Open or Closed when the helper reports done.
    /// </summary>
    public TreasureChestState state;
    public AudioSource openingSound,closingSound;
    public SmoothStepHelper ssh;
    public GameObject loot;
    /// <summary>
    /// Init records these from the freshly instantiated loot before reparenting it. Open sets the
    /// loot's scale to zero, and Update grows it back to these values.
    /// </summary>
    public float lootOrigScaleX, lootOrigScaleY;
    public TreasureChestContents contents;
    public GameObject sprites;
    /// <summary>
    /// Open sets this when loot is present. Close can then still fade the glow after the loot has
    /// been taken. It is cleared when a close finishes with no loot left.
    /// </summary>
    public bool justHadLoot;
    public ParticleSystem shine2;
    public Hero hero;
    /// <summary>
    /// Guards the treasureChestsOpened stat, so only the first Open of this chest counts.
    /// </summary>
    public bool hasBeenOpened;
    /// <summary>
    /// Either lock turns on bossParticles in Init and limits the draw to Weapon2, Shield or Garment
    /// objects. It also selects the boss or elite rarity rules.
    /// </summary>
    public bool lockedByBoss;
    public ParticleSystem bossParticles,bossParticlesFinale;
    public AudioSource unbossedSound;
    public SpriteRenderer unbossedGlow;
    public bool lockedByElite;
    /// <summary>
    /// Starts possibleContents as an empty list. Init indexes it with Random.Range(0, Count), so it
    /// must hold at least one prefab by then.
    /// </summary>
    public TreasureChest() {
        possibleContents = new System.Collections.Generic.List<GameObject>();
    }
    
    /// <summary>
    /// Colour used inside the rich-text color tag of the combat-log lines written by Open and
    /// Close.
    /// </summary>
    public static string fontColor = "#af6a37";
    /// <summary>
    /// treasureChest may be null; when given, its loot field is kept pointing at the object the
    /// hero actually received. With equip false, the new item is equipped and then the previous one
    /// is re-equipped. The hero keeps holding what they had and the new item sits in inventory or
    /// wardrobe.
    /// </summary>
    public static void InitLootForHero(TreasureChest treasureChest,GameObject loot,Hero hero,bool equip) {
        // Read from the object passed in, before AddItemToInventory can hand back a different
        // object for loot.
        EquipmentAttributes pickedItemEA = loot.GetComponent<EquipmentAttributes>();

        InventoryItem inventoryItem = loot.GetComponent<InventoryItem>();
        Garment garment = loot.GetComponent<Garment>();
        Shield shield = loot.GetComponent<Shield>();
        if (inventoryItem != null) {
            // From here on, loot is the object returned by the inventory, which can differ from
            // the one passed in.
            loot = hero.inventory.AddItemToInventory(inventoryItem);
            if (hero.mobileButtonArea != null && hero.mobileButtonArea.needToShowHowToSwitchItems) {
                hero.mobileButtonArea.needToShowHowToSwitchItems = false;
            }
        }else {
            if (hero.mobileButtonArea != null && hero.mobileButtonArea.needToShowHowToOpenInventory) {
                hero.mobileButtonArea.needToShowHowToOpenInventory = false;
            }
        }
        
        // Keeps the chest's loot field on the object the hero now owns, so later chest code does
        // not refer to the replaced one.
        if (treasureChest != null && loot != treasureChest.loot)
            treasureChest.loot = loot;
        
        // Only x is made non-negative: a local scale of (-1.2, 1.2, 1) becomes (1.2, 1.2, 1), and
        // y and z are untouched.
        Vector3 pos = loot.transform.localScale;
        pos.x = Mathf.Abs(loot.transform.localScale.x);
        loot.transform.localScale = pos;
        
        // Sets the display name that the floating text below shows. For the listed weapon tags, it
        // re-enables the behaviour component that Open disabled while the item sat in the chest.
        // Unlisted tags keep their name.
        switch (loot.tag) {
        case "MrBiggunsWeapon":
            loot.name = "Mr Bigguns Weapon";
            loot.GetComponent<MrBiggunsWeapon>().enabled = true;
            break;
        case "Axe":
            loot.name = "Axe";
            loot.GetComponent<Axe>().enabled = true;
            break;
        case "SpikedClub":
            loot.name = "Spiked Club";
            loot.GetComponent<SpikedClub>().enabled = true;
            break;
        case "RocketLauncher":
            loot.name = "Rocket Launcher";                    
            loot.GetComponent<RocketLauncher>().enabled = true;
            break;
        case "Katana":
            loot.name = "Katana";
            loot.GetComponent<Katana>().enabled = true;
            break;
        case "BaseballGrenade":
            loot.name = "Grenades";
            loot.GetComponent<BaseballGrenade>().enabled = true;
            break;
        case "HealthPotion":
            loot.name = "Health Potion";
            break;
        case "AntiStunPotion":
            loot.name = "Anti-stun Potion";
            break;
        case "EmeraldDagger":
            loot.name = "Emerald Dagger";
            loot.GetComponent<EmeraldDagger>().enabled = true;
            break;
        case "IceWand":
            loot.name = "Ice Wand";
            break;
        case "Flamethrower":
            loot.name = "Flamethrower";
            break;
        case "FriendlyBow":
            loot.name = "Bow & Arrow";
            break;
        default:
            break;
        }     
        
        // Only the first matching component decides the branch, in the order weapon, consumable,
        // garment, shield. An object with none of them is only renamed and, if it is an
        // InventoryItem, added.
        Weapon2 weapon = loot.GetComponent<Weapon2>();
        Consumable consumable = loot.GetComponent<Consumable>();
        
        // Captured before any Equip call, so the not-equip paths can put this item back in hand
        // afterwards.
        InventoryItem prevEquippedItem = hero.inventory.equippedItem;
        if (weapon != null) {
            // Shows the display name set above plus "!", e.g. "Katana!" for an object tagged
            // Katana.
            FloatingText.CreateFloatingText(hero.transform.position,loot.name + "!",Color.white,FloatingText.TreasureChestLootFontSize,hero);
            if (equip) {
                hero.inventory.Equip(loot,true);
            }else{
                // On this path the weapon is not left in hand, so it is flagged new for the
                // inventory to show.
                if (pickedItemEA != null) {
                    pickedItemEA.isNew = true;
                }
                
                // Equipping and then re-equipping the previous item registers the new weapon while
                // leaving the old one active. With no previous item, the new weapon stays
                // equipped.
                hero.inventory.Equip(loot,false);
                // Like the consumable branch, the previous item is only restored when there was
                // one.
                if (prevEquippedItem != null) {
                    hero.inventory.Equip(prevEquippedItem.gameObject,false);
                }
                
                // Without a mobile button area, the equipment text is hidden once the previous
                // weapon is back in hand.
                if (hero.mobileButtonArea == null) {
                    hero.ui.heroEquipmentText.gameObject.SetActive(false);
                }
            }
        }else if (consumable != null) { 
            if (equip) {
                hero.inventory.Equip(loot,true);
            }else {
                hero.inventory.Equip(loot,false);
                if (prevEquippedItem != null) {
                    hero.inventory.Equip(prevEquippedItem.gameObject,false);
                    
                    // Checks equippedItem after the restore: the text stays visible only when the
                    // restored item is itself a consumable.
                    if (hero.inventory.equippedItem.GetComponent<Consumable>() == null) {
                        hero.ui.heroEquipmentText.SetActive(false);
                    }
                }
            }
            // Shown after equipping, e.g. "+1 Health Potion" for an object tagged HealthPotion.
            FloatingText.CreateFloatingText(hero.transform.position,"+1 " + loot.name,Color.white,FloatingText.TreasureChestLootFontSize,hero);
        }else if (garment != null) {
            if (equip) {
                garment.Equip(hero); 
            }else {
                //have to equip the prev one and set isNew properly!
                Garment prevGarment = null;
                // The previous garment comes from the slot that matches the new one, checking
                // Outfit before Hat. A garment with neither component leaves prevGarment null, so
                // the new one stays worn.
                if (garment.GetComponent<Outfit>() != null)
                    prevGarment = hero.outfit;
                else if (garment.GetComponent<Hat>() != null)
                    prevGarment = hero.hat;
                
                garment.Equip(hero); 
                
                if (prevGarment != null) {
                    prevGarment.Equip(hero);
                    // Unlike the weapon branch, isNew is set only when a previous garment was put
                    // back.
                    if (pickedItemEA != null)      {
                        pickedItemEA.isNew = true;
                    }
                }
            }
        }else if (shield != null) {
            //make shield compatible with LevelCreatorRoom
            shield.spriteRenderer.sortingLayerName = "PathDwellers1";
            // Moves both renderers off the Ground layer that InitShieldVars used for display
            // inside the chest.
            shield.shadow.sortingLayerName = "PathDwellers1";
            
            // Read before Equip replaces hero.shield; a null value means the new shield stays
            // equipped.
            Shield prevShield = hero.shield;
            shield.Equip(hero);
            // Re-enables the shield that InitShieldVars disabled while it was shown in the chest.
            shield.enabled = true;
            if (!equip) {
                if (prevShield != null) {
                    prevShield.Equip(hero);
                }
                if (pickedItemEA != null)
                    pickedItemEA.isNew = true;
            }
        }
    }
    
    /// <summary>
    /// Sets hero, draws loot, assigns rarity, then prepares the display and marks the room. Open
    /// and Update depend on the hero, loot and scale values set here.
    /// </summary>
    public void Init(Hero newHero) {
        if (lockedByBoss || lockedByElite) {
            // Particles start for either lock, whatever loot is drawn below.
            bossParticles.enableEmission = true;       
        }
        
        glowAlphaMaxPercentage = 0.12f;
        lidMaxLocalYPosition = 1.1f;
        
        sparkles.enableEmission = false;
        hero = newHero;
        
        Weapon2 possibleNewWeapon = null;
        Shield possibleNewShield = null;
        
        // Read once and used by both the guaranteed-weapon branch and the default draw.
        ChallengeType chal = ChallengeManager.Get().currentChallenge.type;
        // Dev-console flags are tested in this order and the first one set wins. Each loop
        // destroys and redraws until the wanted component appears. It runs only while loot is
        // null, so a chest that already holds loot keeps it. possibleContents must contain a
        // matching prefab for the loop to end.
        if (hero.ui.devConsole.spawnChestWithShield) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Shield>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }
        }else if (hero.ui.devConsole.spawnChestWithKatana) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Katana>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithIceWand) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<IceWand>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithAxe) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Axe>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithEmeraldDagger) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<EmeraldDagger>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithFlamethrower) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Flamethrower>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithGrenades) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<BaseballGrenade>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithRocketLauncher) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<RocketLauncher>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithClub) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<SpikedClub>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithConsumable) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Consumable>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithHeadgear) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Hat>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.ui.devConsole.spawnChestWithOutfit) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Outfit>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else if (hero.needToSpawnChestWithWeapon && chal != ChallengeType.ShieldChallenge) {
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                if (loot.GetComponent<Weapon2>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.AxeChallenge && loot.GetComponent<Axe>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.EmeraldDaggerChallenge && loot.GetComponent<EmeraldDagger>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.FlamethrowerChallenge && loot.GetComponent<Flamethrower>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.GrenadeChallenge && loot.GetComponent<BaseballGrenade>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.IceWandChallenge && loot.GetComponent<IceWand>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.KatanaChallenge && loot.GetComponent<Katana>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.RocketLauncherChallenge && loot.GetComponent<RocketLauncher>() == null) {
                    Destroy(loot);
                    loot = null;
                }else if (chal == ChallengeType.SpikedClubChallenge && loot.GetComponent<SpikedClub>() == null) {
                    Destroy(loot);
                    loot = null;
                }
            }           
        }else {
            //resample
            while (loot == null) {
                loot = (GameObject) Instantiate(possibleContents[UnityEngine.Random.Range(0,possibleContents.Count)],transform.position,Quaternion.identity); 
                possibleNewWeapon = loot.GetComponent<Weapon2>();
                
                // Boss and elite chests reject potions and anything else that is not a weapon,
                // shield or garment.
                if (lockedByBoss || lockedByElite) {
                    if (loot.GetComponent<Weapon2>() == null && loot.GetComponent<Shield>() == null && loot.GetComponent<Garment>() == null) {
                        Destroy(loot);
                        loot = null;
                        continue;
                    }   
                }
                
                // Anti-stun potions are rejected when the punisher forbids them or during
                // StunnableChallenge. Health potions are treated the same way below, under their
                // own punisher check and OneHundredHealthChallenge.
                if (loot.GetComponent<AntiStunPotion>() != null) {
                    if (hero.ui.punisher.finalPunishments.NoAntiStunPotions() || ChallengeManager.Get().currentChallenge.type == ChallengeType.StunnableChallenge) {
                        Destroy(loot);
                        loot = null;
                        continue;
                    }
                }
                
                if (loot.GetComponent<HealthPotion>() != null) {
                    if (hero.ui.punisher.finalPunishments.NoHealingPotions() || ChallengeManager.Get().currentChallenge.type == ChallengeType.OneHundredHealthChallenge) {
                        Destroy(loot);
                        loot = null;
                        continue;
                    }   
                }
                
                // ShieldChallenge rejects every weapon. After that destroy, the chain below cannot
                // match, because chal is not a weapon challenge, so loot stays null and the loop
                // draws again.
                if (possibleNewWeapon != null) {
                    if (chal == ChallengeType.ShieldChallenge) {
                        Destroy(loot);
                        loot = null;
                    }
                    if (chal == ChallengeType.AxeChallenge && loot.GetComponent<Axe>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.EmeraldDaggerChallenge && loot.GetComponent<EmeraldDagger>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.FlamethrowerChallenge && loot.GetComponent<Flamethrower>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.GrenadeChallenge && loot.GetComponent<BaseballGrenade>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.IceWandChallenge && loot.GetComponent<IceWand>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.KatanaChallenge && loot.GetComponent<Katana>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.RocketLauncherChallenge && loot.GetComponent<RocketLauncher>() == null) {
                        Destroy(loot);
                        loot = null;
                    }else if (chal == ChallengeType.SpikedClubChallenge && loot.GetComponent<SpikedClub>() == null) {
                        Destroy(loot);
                        loot = null;
                    }
                }

            }
        }
        // Cleared whichever branch ran, including the dev-console ones, so the guarantee covers a
        // single chest.
        hero.needToSpawnChestWithWeapon = false;

        lootOrigScaleX = loot.transform.localScale.x;
        lootOrigScaleY = loot.transform.localScale.y;
        // Parented under contents at zero local position, and hidden until Open activates it.
        loot.transform.parent = contents.transform;
        loot.transform.localPosition = Vector3.zero;
        if (loot.activeSelf)
            loot.SetActive(false);
        
        possibleNewShield = loot.GetComponent<Shield>();      
        Outfit possibleNewOutfit = loot.GetComponent<Outfit>();
        Hat possibleNewHeadgear = loot.GetComponent<Hat>();
        // Only weapons, shields and garments get attributes added here; potions and other items
        // get none.
        if (loot.GetComponent<Weapon2>() != null || possibleNewShield != null || loot.GetComponent<Garment>() != null) {
            EquipmentAttributes equipAttributes = loot.AddComponent<EquipmentAttributes>();
            // Priority: a dev-console rarity above zero, then the punisher's forced basic rarity
            // (1), then the boss or elite rules. Otherwise 0, with restrictRarityByRoomsCreated
            // set.
            int forcedRarityNumber = 0;
            if (hero.ui.devConsole.forceItemRarity > 0) {
                forcedRarityNumber = hero.ui.devConsole.forceItemRarity;
            } else if (hero.ui.punisher.finalPunishments.ItemRaritiesForcedToBasic()) {
                forcedRarityNumber = 1;
            } else if (lockedByBoss || lockedByElite) {
                if (lockedByBoss) {
                    // A boss chest adds 3 to the passive roll: a roll of 5 gives 8, which the
                    // clamp below lowers to 7.
                    forcedRarityNumber = hero.passives.GetRandomRarityNumber() + 3;
                } else if (lockedByElite) {
                    // For an elite chest, half the time forcedRarityNumber is 0. Otherwise a
                    // floor, dummy, is derived from the rooms created.
                    equipAttributes.restrictRarityByRoomsCreated = true;
                    
                    if (Random.Range(0f,1f) <= 0.5f) {
                        // Example: 30 rooms created and 0 cleared previously give ppr 29.
                        int ppr = hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 1;
                        forcedRarityNumber = hero.passives.GetRandomRarityNumber();
                        
                        // The division is in float. 29 / 14.5 = 2.0, which rounds up to 2, giving
                        // dummy 3. 29 / 10 = 2.9, which rounds up to 3, giving dummy 4.
                        int dummy = 1 + Mathf.CeilToInt(ppr / Random.Range(10f,20f));
                        // One time in three, dummy is added to a fresh roll. Otherwise it acts as
                        // a floor: a roll of 2 with dummy 3 gives 3, while a roll of 5 stays 5.
                        if (Random.Range(0f,1f) <= 0.333f) {
                            forcedRarityNumber = hero.passives.GetRandomRarityNumber() + dummy;
                        }else {
                            if (forcedRarityNumber < dummy)                         
                                forcedRarityNumber = dummy;
                        }
                    }else {
                        forcedRarityNumber = 0;
                    }
                }
                
                
                // Clamp applies only on the boss and elite path; dev-console and punisher values
                // pass through unchanged.
                if (forcedRarityNumber > 7)
                    forcedRarityNumber = 7;
            } else {
                equipAttributes.restrictRarityByRoomsCreated = true;
                forcedRarityNumber = 0;
            }
            equipAttributes.AssignRandomAttributes(forcedRarityNumber,hero);
        }
        
        // For shields, outfits and headgear, contents gets a negated x scale and is reparented
        // under the lid, so the item moves with the lid as Update raises it. The flag tells
        // contents which kind of item it holds.
        if (possibleNewShield != null) {
            InitShieldVars(possibleNewShield);
            
            Vector3 fuckScale = contents.transform.localScale;
            fuckScale.x *= -1;
            contents.transform.localScale = fuckScale;
            contents.transform.parent = lid.transform;
            contents.containsShield = true;
        }else if (possibleNewOutfit != null) {
            InitOutfitVars(possibleNewOutfit);
            
            Vector3 fuckScale = contents.transform.localScale;
            fuckScale.x *= -1;
            contents.transform.localScale = fuckScale;
            contents.transform.parent = lid.transform;
            contents.containsOutfit = true;
        }else if (possibleNewHeadgear != null) {
            InitHeadgearVars(possibleNewHeadgear);
            
            Vector3 fuckScale = contents.transform.localScale;
            fuckScale.x *= -1;
            contents.transform.localScale = fuckScale;
            contents.transform.parent = lid.transform;
            contents.containsHeadgear = true;
            // Headgear also shifts contents down by 2.7 through yOffset.
            contents.yOffset = -2.7f;
        }
        
        // The current level container must carry a LevelCreatorRoom; it is marked as holding a
        // chest.
        LevelCreator lc = hero.levelCreator;
        LevelCreatorRoom lcr = lc.currentLevelContainer.GetComponent<LevelCreatorRoom>();
        lcr.containsATreasureChest = true;
    }
    
    /// <summary>
    /// Readies a shield for display in the chest. It is disabled, tinted with its own color,
    /// shifted by chestXOffset and drawn on the Ground layer. InitLootForHero later re-enables it
    /// and moves it to PathDwellers1.
    /// </summary>
    public static void InitShieldVars(Shield shield) {
        shield.enabled = false;
        shield.spriteRenderer.color = shield.color;
        Vector3 pos = shield.transform.localPosition;
        // The offset is added to the current position; in Init the loot was just zeroed, so x ends
        // equal to chestXOffset.
        pos.x += shield.chestXOffset;
        shield.transform.localPosition = pos;
        
        shield.spriteRenderer.sortingLayerName = "Ground";
        shield.shadow.sortingLayerName = "Ground";
    }
    
    /// <summary>
    /// Order -1 on the Ground layer draws the hat behind Ground sprites at order 0 or above;
    /// InitOutfitVars does the same for outfits.
    /// </summary>
    public static void InitHeadgearVars(Hat headgear) {
        SpriteRenderer sr = headgear.GetComponent<SpriteRenderer>();
        sr.sortingLayerName = "Ground";
        sr.sortingOrder = -1;
    }
    public static void InitOutfitVars(Outfit outfit) {
        SpriteRenderer sr = outfit.GetComponent<SpriteRenderer>();
        sr.sortingLayerName = "Ground";
        sr.sortingOrder = -1;
    }
    
    /// <summary>
    /// Starts the opening animation, logs it and presents any loot at zero scale; Update finishes
    /// the work frame by frame.
    /// </summary>
    public void Open() {
        if (!hasBeenOpened) {
            hasBeenOpened = true;
            hero.stats.treasureChestsOpened++;
        }
        
        state = TreasureChestState.Opening;
        // Alpha is zeroed before the glow is activated, so no frame shows it at an old alpha.
        Color glowColor = glow.color;
        glowColor.a = 0;
        glow.color = glowColor;
        glow.gameObject.SetActive(true);
        
        ssh = SmoothStepHelper.CreateWithDuration(1.35f);
        // Update disables this component when an animation ends, so it must be enabled again here
        // for Update to run.
        GetComponent<TreasureChest>().enabled = true;
        hero.ui.vm.PlaySoundEffect(openingSound);
        hero.ui.combatLog.AddEntryWithTextures("You opened the <color=" + fontColor + ">Treasure Chest</color>.",hero.ui.combatLog.treasureChestTexture,null,null); 
        
        if (loot != null) {
            // Zero scale, which Update grows back to lootOrigScaleX and lootOrigScaleY; shields
            // are instead set to full scale on the first Opening frame.
            loot.transform.localScale = new Vector3(0,0,1);
            justHadLoot = true;
            // Each listed tag disables its behaviour component so the item stays inert while
            // shown. Some tags also get a fixed local pose inside contents. Potions are moved to
            // the PathDwellers0 layer and given their display names.
            switch (loot.tag) {//assign position, disable components on weapons...
            case "Axe":
                loot.GetComponent<Axe>().enabled = false;
                Vector3 lp = loot.transform.localPosition;
                lp.x = 0.056f;
                lp.y = -0.032f;
                loot.transform.localPosition = lp;
                Vector3 e = loot.transform.localEulerAngles;
                e.z = 295.5174f;
                loot.transform.localEulerAngles = e;
                break;
            case "SpikedClub":
                loot.GetComponent<SpikedClub>().enabled = false;
                Vector3 pos = loot.transform.localPosition;
                pos.x = -0.892f;
                loot.transform.localPosition = pos;
                
                Vector3 v = loot.transform.localEulerAngles;
                v.z = 270.0f;
                loot.transform.localEulerAngles = v;
                break;
            case "RocketLauncher":
                loot.GetComponent<RocketLauncher>().enabled = false;
                Vector3 vv = loot.transform.localEulerAngles;
                vv.z = 0.0f;
                loot.transform.localEulerAngles = vv;
                break;
            case "Katana":
                loot.GetComponent<Katana>().enabled = false;
                loot.transform.localPosition = new Vector3(-0.938407f,0,0);
                Vector3 ee = loot.transform.localEulerAngles;
                ee.z = 270.0f;
                loot.transform.localEulerAngles = ee;
                break;
            case "BaseballGrenade":
                loot.GetComponent<BaseballGrenade>().enabled = false;
                break;
            case "IceWand":
                loot.GetComponent<IceWand>().enabled = false;
                loot.transform.localPosition = new Vector3(-0.06694794f,0.04729586f,0);
                Vector3 ff = loot.transform.localEulerAngles;
                ff.z = 270.0f;
                loot.transform.localEulerAngles = ff;
                break;
            case "Flamethrower":
                loot.GetComponent<Flamethrower>().enabled = false;
                break;
            case "EmeraldDagger":
                loot.GetComponent<EmeraldDagger>().enabled = false;

                Vector3 lh = loot.transform.localEulerAngles;
                lh.z = 289.0f;
                loot.transform.localEulerAngles = lh;
                break;
            case "HealthPotion":
                loot.GetComponent<HealthPotion>().enabled = false;
                loot.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
                loot.gameObject.name = "Health Potion";
                break;
            case "AntiStunPotion":
                loot.GetComponent<AntiStunPotion>().enabled = false;
                loot.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
                loot.gameObject.name = "Anti-stun Potion";
                break;
            default:
                break;
            }

            // Activated only after scale and pose are set, so the first visible frame shows the
            // item at zero scale.
            loot.SetActive(true);
            contents.SetMovement();
        }
        
    }
    /// <summary>
    /// Mirrors Open with the same duration. sparkles stop on every close; shine2 stops only when
    /// the loot has been taken.
    /// </summary>
    public void Close() {
        state = TreasureChestState.Closing;
        sparkles.enableEmission = false;
        ssh = SmoothStepHelper.CreateWithDuration(1.35f);
        GetComponent<TreasureChest>().enabled = true;
        hero.ui.vm.PlaySoundEffect(closingSound);
        if (loot == null) {
            shine2.enableEmission = false;
        }
        hero.ui.combatLog.AddEntryWithTextures("You closed the <color=" + fontColor + ">Treasure Chest</color>.",hero.ui.combatLog.treasureChestTexture,null,null); 
    }
    
    /// <summary>
    /// Does nothing outside Opening and Closing, and disables the component once either animation
    /// ends, so it stops being called.
    /// </summary>
    public void Update() {
        if (state == TreasureChestState.Opening || state == TreasureChestState.Closing) {
            float percent = 0;
            Shield shield = null;
            // Looked up each frame; shields skip the growing scale and appear at full size while
            // opening.
            if (loot != null) {
                shield = loot.GetComponent<Shield>();
            }
            switch (state) {
            case TreasureChestState.Opening: {
                    percent = ssh.GetPercentage();
                    
                    Vector3 p = lid.transform.localPosition;
                    // With a percentage of 0.5, SmoothStep gives lid y 0.55 and, below, glow alpha
                    // 0.06.
                    p.y = Mathf.SmoothStep(0,lidMaxLocalYPosition,percent);
                    lid.transform.localPosition = p;
                    
                    if (loot != null) {
                        Color gColor = glow.color;
                        gColor.a = Mathf.SmoothStep(0,glowAlphaMaxPercentage,percent);
                        glow.color = gColor;
                        
                        if (shield != null) {
                            loot.transform.localScale = new Vector3(lootOrigScaleX,lootOrigScaleY,1);
                        }else {
                            float posX = Mathf.SmoothStep(0,lootOrigScaleX,percent);
                            float posY = Mathf.SmoothStep(0,lootOrigScaleY,percent);
                            loot.transform.localScale = new Vector3(posX,posY,1);
                        }
                    }
                    // Snaps lid and glow to their exact end values, whatever percentage the last
                    // frame produced.
                    if (ssh.IsDone()) {
                        Vector3 p2 = lid.transform.localPosition;
                        p2.y = lidMaxLocalYPosition;
                        lid.transform.localPosition = p2;
                        
                        if (loot != null) {
                            Color gColor = glow.color;
                            gColor.a = glowAlphaMaxPercentage;
                            glow.color = gColor;
                        }
                        
                        state = TreasureChestState.Open;
                        GetComponent<TreasureChest>().enabled = false;
                    }
                    break;
                }
            case TreasureChestState.Closing: {
                    percent = ssh.GetPercentage();
                    Vector3 p = lid.transform.localPosition;
                    p.y = Mathf.SmoothStep(lidMaxLocalYPosition,0,percent);
                    lid.transform.localPosition = p;         
                    // justHadLoot lets the glow fade on the close that follows taking the loot.
                    if (loot != null || justHadLoot) {
                        Color gColor = glow.color;
                        gColor.a = Mathf.SmoothStep(glowAlphaMaxPercentage,0,percent);
                        glow.color = gColor;
                    }
                    

                    if (ssh.IsDone()) {
                        Vector3 p2 = lid.transform.localPosition;
                        p2.y = 0;
                        lid.transform.localPosition = p2;
                        
                        // Glow alpha is zeroed at the end of every close, whether or not loot
                        // remains.
                        Color gColor = glow.color;
                        gColor.a = 0;
                        glow.color = gColor;
                        
                        state = TreasureChestState.Closed;
                        // justHadLoot is kept while loot remains and cleared once the chest closes
                        // empty. Later closes of an empty chest then leave the glow at zero.
                        if (loot == null) {
                            justHadLoot = false;
                        } 
                        GetComponent<TreasureChest>().enabled = false;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Prefabs that Init draws from at random, instantiating each draw at the chest's position.
    /// </summary>
    public System.Collections.Generic.List<GameObject> possibleContents;
}
