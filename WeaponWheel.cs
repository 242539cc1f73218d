/*
 * Runs a radial quick-select wheel of eight slots that hold the hero's weapons and consumables.
 * Each frame, Update first handles the number-key shortcuts. Then, while the show action is held,
 * it scales the wheel in, turns mouse, stick, arrow-key or touch input into a slot index, and
 * equips that slot's item; on release it scales the wheel out. Edit mode, entered by clicking the
 * fully open wheel, previews the equipped item on the hovered slot using one shared slot item, and
 * ExitEditMode commits or restores the slot bindings. AddInventoryItemToWheel and
 * RemoveInventoryItemFromWheel bind and unbind inventory items, creating or destroying their
 * slot-item objects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponWheel : MonoBehaviour {

	public Hero hero;
	/// <summary>
	/// Normal equips whatever is hovered; Edit moves a preview of the equipped item between slots
	/// instead.
	/// </summary>
	public WeaponWheelMode mode;
	
	public GameObject wheelObject;
	/// <summary>
	/// Target scale of the open wheel; the show and hide animations lerp between zero and this
	/// value.
	/// </summary>
	public Vector3 normalScale;

	public float timeFirstHeld;
	public float timeLetGo;

	/// <summary>
	/// Times the open and close animations. A fresh helper is created at each open and close, and a
	/// new open waits until the current one reports done.
	/// </summary>
	public SmoothStepHelperRealTime ssh; // only needed for framerate-independent zoom
	public RectTransform wheelObjectRectTransform;
	/// <summary>
	/// showing is true while the open animation runs and hiding is true while the close animation
	/// runs; both are false when the wheel is fully open or closed.
	/// </summary>
	public bool showing;
	public bool hiding;

	public float smoothStepDuration;
	
	/// <summary>
	/// Virtual cursor relative to the wheel centre. Mouse deltas accumulate into it, sticks and
	/// keys set it to ±40 per axis, and touch copies mobileTouchPosition into it. It is clamped per
	/// axis to ±mousePositionMaxThreshold.
	/// </summary>
	public Vector2 mousePosition;
	/// <summary>
	/// Pointed at mousePosition each frame so that its x Euler angle can be read as the cursor's
	/// direction.
	/// </summary>
	public GameObject angleHelper;

	/// <summary>
	/// One glow per slot, indexed the same as slots; here it only signals that a target slot was
	/// found.
	/// </summary>
	public List<Image> glows;

	/// <summary>
	/// Indexed 0 to 7 clockwise from the top, as the arrow-key table and the -45 degree glow
	/// rotation show; number keys 1 to 8 map to indices 0 to 7.
	/// </summary>
	public List<WeaponWheelSlot> slots;

	/// <summary>
	/// Dead zone: while both cursor axes are below the min threshold, the arrow and D-pad
	/// navigation is used instead of the angle.
	/// </summary>
	public float mousePositionMinThreshold;
	public float mousePositionMaxThreshold;

	public RectTransform slotGlow;

	/// <summary>
	/// selectedSlot is cleared whenever nothing is targeted, while lastSelectedSlot keeps the last
	/// target until the next open, so ExitEditMode can still bind the equipped item to it.
	/// </summary>
	public WeaponWheelSlot selectedSlot;
	public WeaponWheelSlot lastSelectedSlot;

	// edit mode:
	public GameObject editModeBox;
	public GameObject normalModeBox;
	public Text editModeText;
	public Text normalModeText;
	/// <summary>
	/// The single slot-item object that follows the hovered slot in Edit mode; it is created once
	/// per edit session in InitSlotItemToSlot.
	/// </summary>
	public WeaponWheelSlotItem editModeSlotItem;
	/// <summary>
	/// Slot that held the equipped item when edit mode began, or null if the item was not on the
	/// wheel.
	/// </summary>
	public WeaponWheelSlot editModeOrigSlot;

	public float thumbstickSpeed;

	/// <summary>
	/// Time each gamepad or keyboard axis was last pressed, used with axisDelay so a diagonal
	/// survives releasing one direction for a moment.
	/// </summary>
	public float timeLastXAxisMoved;
	public float timeLastYAxisMoved;
	public float axisDelay;

	public bool pauseWithP; // deprecated
	/// <summary>
	/// When false, neither AddInventoryItemToWheel nor InitSlotItemToSlot places anything.
	/// </summary>
	public bool allowNewItems;

	public AudioSource openSound;
	public AudioSource closeSound;
	public AudioSource slotSelectSound;
	public AudioSource editStartSound;
	public AudioSource editEndSound;

	/// <summary>
	/// Number-key hold tracking: numberKeyDown is 1 to 8 while a key is held and -1 otherwise, and
	/// holding it for oneSecondOrSo seconds assigns the equipped item to that slot.
	/// </summary>
	public float numberKeyDownTimeStart;
	public int numberKeyDown;
	public KeyCode numberKeyDownKeyCode;
	public float oneSecondOrSo;

	/// <summary>
	/// Slot selected at the moment edit mode was entered; InitSlotItemToSlot moves a displaced item
	/// back into it.
	/// </summary>
	public WeaponWheelSlot origSlot;

	/// <summary>
	/// On mobile touch input the wheel stays open by this toggle rather than by holding the action.
	/// </summary>
	public bool mobileShowWheel;
	public Vector2 mobileTouchPosition;
	/// <summary>
	/// Set on the first press-down of the show action; this class only ever sets it to true, so the
	/// wheel cannot open from a hold that began before any press-down was seen.
	/// </summary>
	public bool hasPressedDownToOpen;
	
	public GameObject IS_AMAZON_FIRE_TV;
	
	public void Awake(){
		
		// Turning an inactive wheel on once and off again lets Unity run the first activation of
		// the components under it before it is hidden.
		if ( ! wheelObjectRectTransform.gameObject.activeSelf ){
			wheelObjectRectTransform.gameObject.SetActive( true ); // workaround...?
			wheelObjectRectTransform.gameObject.SetActive( false ); // workaround...?
		}

		mode = WeaponWheelMode.Normal;
		// -1 means no number key is being tracked.
		numberKeyDown = -1;

	}

	public void Start () {
		
		IS_AMAZON_FIRE_TV = GameObject.FindWithTag("IS_AMAZON_FIRE_TV");

		hero = Hero.GetHero();
		showing = false;
		hiding = false;
		mousePosition = Vector2.zero;
		
	}
	
	/// <summary>
	/// Enters edit mode. It snapshots every slot's current item into origSlotItem, so ExitEditMode
	/// can restore it, and records which slot held the equipped item. Assumes an item is equipped,
	/// since its components and name are read without a null check.
	/// </summary>
	public void ActivateEditMode(){
		
		origSlot = selectedSlot;

		hero.ui.vm.PlaySoundEffect( editStartSound );

		mode = WeaponWheelMode.Edit;
		
		foreach (WeaponWheelSlot slot in slots){
			slot.origSlotItem = slot.slotItem;
			if (slot.correspondingInventoryItem != null){
				if (slot.correspondingInventoryItem == hero.inventory.equippedItem){
					editModeOrigSlot = slot;
				}
			}
		}
		
		// Discards a preview left over from an earlier edit session, so InitSlotItemToSlot creates
		// a fresh one for the current equipped item.
		if (editModeSlotItem != null && editModeSlotItem.gameObject != null){
			Destroy(editModeSlotItem.gameObject);
			editModeSlotItem = null;
		}

		slotGlow.GetComponent<Image>().color = new Color(0,1,0.12941177f,1);
		
		normalModeBox.SetActive(false);

		EquipmentAttributes equipmentAttributes = hero.inventory.equippedItem.GetComponent<EquipmentAttributes>();
		// Rarity falls back to 1 when the item has no EquipmentAttributes; the prefix is dropped
		// for items with a MrBiggunsWeapon component.
		int rarity = equipmentAttributes != null ? equipmentAttributes.rarity : 1 ;
		string attributeName = hero.inventory.equippedItem.GetComponent<MrBiggunsWeapon>() != null ? string.Empty : "your ";
		editModeText.text = "Assign " + attributeName + "<color="+EquipmentAttributes.GetRarityHexColorFromInt(rarity)+">" + hero.inventory.equippedItem.GetItemName() + "</color> to a slot.";

		editModeBox.SetActive(true);
		
	}
	
	/// <summary>
	/// Unbinds and destroys the slot item of the first slot bound to this inventory item; later
	/// slots bound to the same item are left untouched because of the break.
	/// </summary>
	public void RemoveInventoryItemFromWheel(InventoryItem inventoryItem){
		
		foreach (WeaponWheelSlot slot in slots){
			if (slot.correspondingInventoryItem != null){
				if (slot.correspondingInventoryItem == inventoryItem){
					slot.correspondingInventoryItem = null;
					Destroy(slot.slotItem.gameObject);
					slot.slotItem = null;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Places a slot item for inventoryItem on slot. In Normal mode it binds the slot and
	/// instantiates a new item from the prefab. In Edit mode it reuses one shared preview, hides
	/// the slot's own item under it, and swaps or cleans up the other slots. Flag banners are never
	/// placed.
	/// </summary>
	public void InitSlotItemToSlot(WeaponWheelSlot slot, InventoryItem inventoryItem){

		if (inventoryItem.GetComponent<FlagBanner>() != null){ return; }
		if (!allowNewItems){ return; }
		
		WeaponWheelSlotItem newSlotItem = null;
		if (mode == WeaponWheelMode.Normal){
			slot.correspondingInventoryItem = inventoryItem;
		}
		
		// instantiate if in Normal mode, or if newSlotItem does not exist in Edit mode
		if ( mode == WeaponWheelMode.Normal || ( mode == WeaponWheelMode.Edit && editModeSlotItem == null ) ){
			// The prefab must carry a WeaponWheelSlotItem whose localPositions has an entry for
			// every slot index, because the item is positioned by the slot's index below.
			newSlotItem = ((GameObject)Instantiate(inventoryItem.weaponWheelSlotItemPrefab)).GetComponent<WeaponWheelSlotItem>();
			if ( mode == WeaponWheelMode.Edit ){
				editModeSlotItem = newSlotItem;
			}
		}
		else if ( mode == WeaponWheelMode.Edit && editModeSlotItem != null ){
			newSlotItem = editModeSlotItem;
		}
		
		if ( mode == WeaponWheelMode.Edit ){
			// The first time the preview lands on an occupied slot, the slot's own item is saved
			// as its original and hidden; it is later restored or relocated.
			if ( newSlotItem == editModeSlotItem && ( slot.slotItem != null && slot.slotItem != editModeSlotItem ) ){
				slot.origSlotItem = slot.slotItem;
				slot.origSlotItem.gameObject.SetActive(false);
			}
			if ( slot.origSlotItem != null ){
				if ( slot.origSlotItem.gameObject.activeSelf ){
					slot.origSlotItem.gameObject.SetActive( false );
				}
			}
		}
		
		slot.slotItem = newSlotItem;
		
		newSlotItem.transform.SetParent(slot.transform, false);
		newSlotItem.GetComponent<RectTransform>().localPosition = newSlotItem.localPositions[slots.IndexOf(slot)];

		// if editing
		if ( mode == WeaponWheelMode.Edit ){
			
			// depos orig to proper edit-mode slot if new item is being overlapped by another slot
			if ( slot != origSlot && slot.correspondingInventoryItem != null ){
				// The hovered slot already belongs to another item, so this leaves edit mode,
				// moves that item to origSlot through the Normal-mode path and re-enters edit
				// mode, which takes a new snapshot. AddInventoryItemToWheel runs after
				// ExitEditMode has set Normal mode, so this branch does not recurse.
				InventoryItem originalInventoryItem = slot.correspondingInventoryItem;
				ExitEditMode();
				AddInventoryItemToWheel( originalInventoryItem, origSlot );
				ActivateEditMode();
			}
			
			// Re-shows the originals of slots the preview has left, since at most the current slot
			// should be covered.
			foreach (WeaponWheelSlot wheelSlot in slots){
				if ( wheelSlot != slot && wheelSlot.slotItem != null && wheelSlot.origSlotItem != null ){
					if ( ! wheelSlot.origSlotItem.gameObject.activeSelf ){
						wheelSlot.origSlotItem.gameObject.SetActive( true );
					}
				}
			}
			
			// if slot has a correspondingInventoryItem, and it's not the equippedItem, make origSlotItem a child of the editModeOrigSlot, if it exists, and position it appropriately
			if ( slot.correspondingInventoryItem != null && slot.correspondingInventoryItem != hero.inventory.equippedItem ){
				if ( slot.origSlotItem != null && slot.origSlotItem.gameObject.activeSelf ){
					if ( editModeOrigSlot != null ){
						slot.origSlotItem.transform.SetParent( editModeOrigSlot.transform, false );
						slot.origSlotItem.GetComponent<RectTransform>().localPosition = newSlotItem.localPositions[slots.IndexOf(slot)];
					}
					else {
						slot.origSlotItem.gameObject.SetActive( false );
					}
				}
			}

			// for all OTHER slots, if origSlot corresponds with equippedItem, destroy it
			if ( selectedSlot != null ){
				foreach (WeaponWheelSlot otherSlot in slots){
					if ( selectedSlot != otherSlot ){
						if (otherSlot.correspondingInventoryItem != null){
							if ( otherSlot.correspondingInventoryItem == hero.inventory.equippedItem ){
								// slotItem still equals origSlotItem only in a slot the preview
								// never replaced, so this removes the equipped item's old copy
								// from the other slots.
								if ( otherSlot.slotItem != null && otherSlot.origSlotItem != null && otherSlot.slotItem == otherSlot.origSlotItem ){
									// This destroys the whole GameObject, like the Destroy calls
									// on gameObject elsewhere in the class.
									Destroy( otherSlot.origSlotItem.gameObject );
									otherSlot.correspondingInventoryItem = null;
									otherSlot.slotItem = null;
									otherSlot.origSlotItem = null;
								}
							}
						}
					}
				}
			}

		}
		// end editing stuff
		
	}
	
	/// <summary>
	/// Binds newInventoryItem to the wheel. With a target slot, it first removes the item from its
	/// current slot so it moves rather than duplicates. Without one, it fills the first empty slot
	/// and does nothing if none is free. Only weapons and consumables are placed automatically.
	/// </summary>
	public void AddInventoryItemToWheel(InventoryItem newInventoryItem, WeaponWheelSlot targetSlot = null){
		
		if ( ! allowNewItems ){ return; }

		bool alert = false;

		if (targetSlot != null){
			
			RemoveInventoryItemFromWheel(newInventoryItem);
			InitSlotItemToSlot(targetSlot, newInventoryItem);

			// A floating confirmation such as "Sword assigned to Slot 3" for index 2 shows only
			// for Alt or Command assignments or number-key holds.
			alert = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);

			if ( alert || numberKeyDown > 0 ){
				FloatingText.CreateFloatingText(hero.transform.position, newInventoryItem.GetItemName() + " assigned to Slot " + (slots.IndexOf(targetSlot)+1).ToString(), Color.white, FloatingText.PotionConsumptionFontSize + 3, hero);
			}
			
		}
		else {
			
			Weapon2 weapon = newInventoryItem.gameObject.GetComponent<Weapon2>();
			Consumable consumable = newInventoryItem.gameObject.GetComponent<Consumable>();
			if (weapon != null || consumable != null){
				foreach (WeaponWheelSlot slot in slots){
					if (slot.correspondingInventoryItem == null){
						InitSlotItemToSlot(slot, newInventoryItem);
						break;
					}
				}
			}
			else {
				Debug.LogError("Error: newSlotItem is not a weapon nor consumable");
			}
			
		}
				
	}
	
	/// <summary>
	/// True while the wheel object is active, except during the close animation (hiding set,
	/// showing clear).
	/// </summary>
	public bool IsActive(){
		
		bool val = false;
		if (wheelObjectRectTransform.gameObject.activeSelf){
			if (showing || ! hiding){
				val = true;
			}
		}
		return val;
	}
	
	public void Update () {
		
		// The mobile button position editor is hidden while the wheel is up.
		if ( wheelObjectRectTransform.gameObject.activeSelf && hero.mobileButtonArea != null && hero.mobileButtonArea.mobileButtonPositionEditor.gameObject.activeSelf ){
			hero.mobileButtonArea.mobileButtonPositionEditor.gameObject.SetActive( false );
		}

		// The wheel is only for single-player: with more than one hero this component disables
		// itself for good.
		if (hero.ui.gameInfo.heroes.Count > 1){
			GetComponent<WeaponWheel>().enabled = false;
			return;
		}

		if ( hero.mobileButtonArea != null && hero.mobileInputType != MobileInputType.Controller && HeroInput.GetActionDown( MimAction.ShowWeaponWheel, hero ) ){
			mobileShowWheel = !mobileShowWheel;
		}

		// A left click toggles edit mode only when the wheel is fully open (neither animating in
		// nor out) and the hero uses keyboard and mouse with no mobile button area.
		if ( wheelObjectRectTransform.gameObject.activeSelf && Input.GetMouseButtonDown(0) && hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard && hero.mobileButtonArea == null ){
			if ( mode == WeaponWheelMode.Edit ){
				if ( ! hiding ){
					if ( ! showing ){
						ExitEditMode();
						return;
					}
				}
			}
			else if ( mode == WeaponWheelMode.Normal ){
				if ( ! hiding ){
					if ( ! showing ){
						ActivateEditMode();
						return;
					}
				}
			}
		}

		// Number-key shortcuts are ignored while the shield is raised or the dev console is open.
		if ( hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard && ! hero.shield.IsRaised() && ! hero.ui.devConsole.IsOpen() ){

			int whichSlot = -1;
			int tempVal = -1;
			KeyCode tempKeyCode = 0;

			if (Input.GetKeyDown(KeyCode.Alpha1)){ tempVal = 1; tempKeyCode = KeyCode.Alpha1; }
			else if (Input.GetKeyDown(KeyCode.Alpha2)){ tempVal = 2; tempKeyCode = KeyCode.Alpha2; }
			else if (Input.GetKeyDown(KeyCode.Alpha3)){ tempVal = 3; tempKeyCode = KeyCode.Alpha3; }
			else if (Input.GetKeyDown(KeyCode.Alpha4)){ tempVal = 4; tempKeyCode = KeyCode.Alpha4; }
			else if (Input.GetKeyDown(KeyCode.Alpha5)){ tempVal = 5; tempKeyCode = KeyCode.Alpha5; }
			else if (Input.GetKeyDown(KeyCode.Alpha6)){ tempVal = 6; tempKeyCode = KeyCode.Alpha6; }
			else if (Input.GetKeyDown(KeyCode.Alpha7)){ tempVal = 7; tempKeyCode = KeyCode.Alpha7; }
			else if (Input.GetKeyDown(KeyCode.Alpha8)){ tempVal = 8; tempKeyCode = KeyCode.Alpha8; }
			
			bool assigningToSlot = false;
			// A fresh key press starts timing; later frames check whether the same key is still
			// held.
			if (tempVal > 0){
				numberKeyDown = tempVal;
				numberKeyDownTimeStart = Time.time;
				numberKeyDownKeyCode = tempKeyCode;
			}
			else if (numberKeyDown > 0){
				if (Input.GetKey(numberKeyDownKeyCode)){
					
					// Example: with oneSecondOrSo at 1 and a press at t=10, the frame at t=10.0 or
					// later triggers assignment. Clearing the key code afterwards makes the next
					// frame's GetKey fail and reset the tracking, so a hold assigns only once.
					if ( Time.time >= numberKeyDownTimeStart + oneSecondOrSo ){
						assigningToSlot = true;
						whichSlot = numberKeyDown;
						
						numberKeyDownKeyCode = 0;
						numberKeyDownTimeStart = 0;
					}
					
				}
				else {
					numberKeyDown = -1;
					numberKeyDownKeyCode = 0;
					numberKeyDownTimeStart = 0;
				}
			}

			// Without a completed hold, releasing a number key selects that slot.
			if (whichSlot == -1){
				
				if 		(Input.GetKeyUp(KeyCode.Alpha1)){ whichSlot = 1; }
				else if (Input.GetKeyUp(KeyCode.Alpha2)){ whichSlot = 2; }
				else if (Input.GetKeyUp(KeyCode.Alpha3)){ whichSlot = 3; }
				else if (Input.GetKeyUp(KeyCode.Alpha4)){ whichSlot = 4; }
				else if (Input.GetKeyUp(KeyCode.Alpha5)){ whichSlot = 5; }
				else if (Input.GetKeyUp(KeyCode.Alpha6)){ whichSlot = 6; }
				else if (Input.GetKeyUp(KeyCode.Alpha7)){ whichSlot = 7; }
				else if (Input.GetKeyUp(KeyCode.Alpha8)){ whichSlot = 8; }
				
			}
			
			if (whichSlot > 0){
				
				// A long hold or Alt or Command assigns the equipped item to the slot, which works
				// only in Normal mode; a plain release equips the slot's item, and an empty slot
				// gets a screen shake and a sound.
				if ( assigningToSlot || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand) ){

					if ( mode == WeaponWheelMode.Normal ){
						AddInventoryItemToWheel( hero.inventory.equippedItem, slots[whichSlot-1] );
						hero.inventory.Equip( hero.inventory.equippedItem.gameObject, true );

						numberKeyDown = -1;
					}
					else {
						hero.ShakeScreen();
						hero.ui.vm.PlaySoundEffect( hero.keyRequiredSound );
					}

				}
				else if ( slots[whichSlot-1].correspondingInventoryItem != null ){
					hero.inventory.Equip( slots[whichSlot-1].correspondingInventoryItem.gameObject, true );
				}
				else {
					hero.ShakeScreen();
					hero.ui.vm.PlaySoundEffect( hero.keyRequiredSound );
				}

			}
		}

		// Hidden by default each frame and re-shown below only when a slot is targeted.
		slotGlow.gameObject.SetActive(false);

		if ( HeroInput.GetActionDown( MimAction.ShowWeaponWheel, hero ) ){
			hasPressedDownToOpen = true;
		}

		// The wheel stays open only while time is running, the hero can act and the show action is
		// held or toggled on. Every branch that keeps it open ends in the return below, so falling
		// through means close.
		if ( Time.timeScale > 0 && hero.CanDoStuff() && hasPressedDownToOpen ){
			if ( ( HeroInput.GetAction( MimAction.ShowWeaponWheel, hero ) || mobileShowWheel ) ){
				if ( ! hiding ){
					// Opening is allowed over the massive GUI once it is at least halfway through
					// sliding down.
					if ( ( ! hero.ui.massiveGui.gameObject.activeSelf ) || ( hero.ui.massiveGui.slidingDown && hero.ui.massiveGui.sshSlide.GetPercentage() >= 0.5f ) ){
						// Runs once per opening: the wheel is inactive and the previous close
						// animation has finished.
						if ( ! wheelObject.activeSelf && ssh.IsDone() ){

							wheelObjectRectTransform.localScale = Vector3.zero;

							// drop the current flag
							FlagBanner flagBanner = hero.inventory.equippedItem.GetComponent<FlagBanner>();
							// A held flag banner is dropped, since banners are never placed on the
							// wheel.
							if ( (bool)flagBanner ){
								flagBanner.DropFlag(hero);
							}

							showing = true;
							hiding = false;

							mobileTouchPosition = Vector2.zero;
							
							mode = WeaponWheelMode.Normal;
							slotGlow.GetComponent<Image>().color = Color.white;
							selectedSlot = null;
							lastSelectedSlot = null;

							mousePosition = Vector2.zero;
							editModeOrigSlot = null;
							
							wheelObject.SetActive(true);
							normalModeBox.SetActive(true);

							// Equipping the current item again with the second argument set to
							// true.
							hero.inventory.Equip(hero.inventory.equippedItem.gameObject, true);
							
							ssh = SmoothStepHelperRealTime.CreateWithDuration( smoothStepDuration );

							// mobileweb and hero is using touch
							if ( hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch ){
								normalModeText.text = "Tap a slot to equip an item.";
							}
							else {
								if ( hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard && hero.mobileButtonArea == null ){
									normalModeText.text = "Use your mouse, arrow keys, or movement keys to equip an item.";
								}
								else {
									normalModeText.text = "Use your Left Thumbstick or D-Pad to equip an item.";
								}
							}


						}

						if ( wheelObject.activeSelf && showing ){
							// SmoothStep eases the 0 to 1 timer; for example 0.5 stays 0.5, while
							// 0.25 becomes about 0.156 of normalScale.
							wheelObjectRectTransform.localScale = Vector3.Lerp( Vector3.zero, normalScale, Mathf.SmoothStep( 0, 1, ssh.GetPercentage() ) );
							if ( ssh.IsDone() ){
								showing = false;
							}
						}
						
						if ( wheelObject.activeSelf ){
							
							if ( hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch ){
								mousePosition = mobileTouchPosition;
							}
							else {

								if ( hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard && hero.mobileButtonArea == null ){
									mousePosition.x=mousePosition.x+Input.GetAxisRaw("Mouse X");
									mousePosition.y=mousePosition.y+Input.GetAxisRaw("Mouse Y");
								}
								else {
									
									bool isPressingUp 		= HeroInput.GetAction( MimAction.MoveUp, hero );
									bool isPressingDown 	= HeroInput.GetAction( MimAction.MoveDown, hero );
									bool isPressingLeft 	= HeroInput.GetAction( MimAction.MoveLeft, hero );
									bool isPressingRight 	= HeroInput.GetAction( MimAction.MoveRight, hero );
									if (isPressingUp){
										timeLastYAxisMoved = Time.time;
										// Keys and sticks snap the cursor to ±40 on an axis, while
										// the other axis is cleared only after axisDelay. Example:
										// holding up and right gives (40,40), slot 1; after
										// releasing right while still holding up, x becomes 0 once
										// axisDelay has passed, giving (0,40), slot 0.
										mousePosition.y = 40;
									}
									if (isPressingDown){
										timeLastYAxisMoved = Time.time;
										mousePosition.y = -40;
									}
									if (isPressingLeft){
										timeLastXAxisMoved = Time.time;
										mousePosition.x = -40;
									}
									if (isPressingRight){
										timeLastXAxisMoved = Time.time;
										mousePosition.x = 40;
									}
									if (isPressingUp || isPressingDown){
										if ( ! isPressingLeft && ! isPressingRight ){
											if ( Time.time >= timeLastXAxisMoved+axisDelay ){
												mousePosition.x = 0;
											}
										}
									}
									if (isPressingLeft || isPressingRight){
										if ( ! isPressingUp && ! isPressingDown ){
											if ( Time.time >= timeLastYAxisMoved+axisDelay ){
												mousePosition.y = 0;
											}
										}
									}
								}
							}

							float clampVal = mousePositionMaxThreshold;
							// Per-axis clamp: with a max of 100, an accumulated mouse x of 130
							// becomes 100, so the cursor never drifts far from the wheel.
							mousePosition = new Vector2(Mathf.Clamp(mousePosition.x, -clampVal, clampVal), Mathf.Clamp(mousePosition.y, -clampVal, clampVal));

							// for the angle helper
							angleHelper.transform.LookAt(mousePosition);
							float angle = angleHelper.transform.localEulerAngles.x;
							
							// This local Image shadows the slotGlow field; it only records that a
							// target was found, while this.slotGlow is the RectTransform actually
							// shown and rotated.
							Image slotGlow = null;
							int slotIndex = 0;

							int tempTargetIndex = -1;

							bool heroInputTypeIsKeyboard = hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard;

							// Single arrow or move presses drive navigation when the cursor is
							// inside the dead zone.
							bool up = Input.GetKeyDown(KeyCode.UpArrow) || ( heroInputTypeIsKeyboard && HeroInput.GetActionDown( MimAction.MoveUp, hero ) );
							bool down = Input.GetKeyDown(KeyCode.DownArrow) || ( heroInputTypeIsKeyboard && HeroInput.GetActionDown( MimAction.MoveDown, hero ) );
							bool left = Input.GetKeyDown(KeyCode.LeftArrow) || ( heroInputTypeIsKeyboard && HeroInput.GetActionDown( MimAction.MoveLeft, hero ) );
							bool right = Input.GetKeyDown(KeyCode.RightArrow) || ( heroInputTypeIsKeyboard && HeroInput.GetActionDown( MimAction.MoveRight, hero ) );

							// Outside the dead zone, the quadrant chooses a branch and the
							// helper's x angle splits it into 22.5 degree edge bands and a 45
							// degree middle band, mapping to slots 0 to 7 clockwise from the top.
							if (Mathf.Abs(mousePosition.x) >= mousePositionMinThreshold || Mathf.Abs(mousePosition.y) >= mousePositionMinThreshold){
								
								// up-right
								if (mousePosition.x >= 0 && mousePosition.y >= 0){
									if (angle >= 270 && angle <= 292.5f){
										tempTargetIndex = 0;
									}
									else if (angle >= 292.5f && angle <= 337.5f){
										tempTargetIndex = 1;
									}
									else if (angle >= 337.5f && angle <= 360 || mousePosition == new Vector2(40, 0)){
										tempTargetIndex = 2;
									}
								}
								// down-right
								else if (mousePosition.x >= 0 && mousePosition.y <= 0){
									if (angle >= 0 && angle <= 22.5f){
										tempTargetIndex = 2;
									}
									else if (angle >= 22.5f && angle <= 67.5f){
										tempTargetIndex = 3;
									}
									else if (angle >= 67.5f && angle <= 90){
										tempTargetIndex = 4;
									}
								}
								// down-left
								else if (mousePosition.x <= 0 && mousePosition.y <= 0){
									if (angle <= 90 && angle >= 67.5f){
										tempTargetIndex = 4;
									}
									else if (angle <= 67.5f && angle >= 22.5f){
										tempTargetIndex = 5;
									}
									else if (angle <= 22.5f && angle >= 0){
										tempTargetIndex = 6;
									}
								}
								// up-left
								else if (mousePosition.x <= 0 && mousePosition.y >= 0){
									if (angle <= 360 && angle >= 337.5f){
										tempTargetIndex = 6;
									}
									else if (angle <= 337.5f && angle >= 292.5f){
										tempTargetIndex = 7;
									}
									else if (angle <= 292.5f && angle >= 270){
										tempTargetIndex = 0;
									}
								}
																	
							}
							// use the DPad/Arrowkeys
							else if ( selectedSlot != null || up || down || left || right ){
								if ( selectedSlot != null ){
									int thisIndex = slots.IndexOf(selectedSlot);
									tempTargetIndex = thisIndex;
									if ( up || down || left || right ){
										switch (thisIndex) {
											case 0:
												if ( right ){
													tempTargetIndex = 1;
												}
												else if ( down ){
													tempTargetIndex = 4;
												}
												else if ( left ){
													tempTargetIndex = 7;
												}
												break;
											case 1:
												if ( up ){
													tempTargetIndex = 0;
												}
												else if ( left ){
													tempTargetIndex = 0;
												}
												else if ( right ){
													tempTargetIndex = 2;
												}
												else if ( down ){
													tempTargetIndex = 2;
												}
												break;
											case 2:
												if ( up ){
													tempTargetIndex = 1;
												}
												else if ( down ){
													tempTargetIndex = 3;
												}
												else if ( left ){
													tempTargetIndex = 6;
												}
												break;
											case 3:
												if ( up || right ){
													tempTargetIndex = 2;
												}
												else if ( down || left ){
													tempTargetIndex = 4;
												}
												break;
											case 4:
												if ( up ){
													tempTargetIndex = 0;
												}
												else if ( right ){
													tempTargetIndex = 3;
												}
												else if ( left ){
													tempTargetIndex = 5;
												}
												break;
											case 5:
												if ( up || left ){
													tempTargetIndex = 6;
												}
												else if ( down || right ){
													tempTargetIndex = 4;
												}
												break;
											case 6:
												if ( up ){
													tempTargetIndex = 7;
												}
												else if ( right ){
													tempTargetIndex = 2;
												}
												else if ( down ){
													tempTargetIndex = 5;
												}
												break;
											case 7:
												if ( right || up ){
													tempTargetIndex = 0;
												}
												else if ( left || down ){
													tempTargetIndex = 6;
												}
												break;
											default:
												break;
										}
									}
								}
								else {
									if ( up ){
										tempTargetIndex = 0;
									}
									else if ( right ){
										tempTargetIndex = 2;
									}
									else if ( down ){
										tempTargetIndex = 4;
									}
									else if ( left ){
										tempTargetIndex = 6;
									}
								}
							}
							else {
								// No cursor, no selection and no key press leaves nothing
								// targeted.
								selectedSlot = null;
							}

							if (tempTargetIndex >= 0){
								slotGlow = glows[tempTargetIndex];
								slotIndex = tempTargetIndex;
							}

							if (slotGlow != null){

								Vector3 vec3 = this.slotGlow.localEulerAngles;
								// Each slot is 45 degrees apart; slot 3, for example, rotates the
								// glow to -135 degrees.
								vec3.z = slotIndex*-45;
								this.slotGlow.localEulerAngles = vec3;

								if (!this.slotGlow.gameObject.activeSelf){
									this.slotGlow.gameObject.SetActive(true);
								}
								
								WeaponWheelSlot tempWWS = slots[slotIndex];
								if ( selectedSlot != tempWWS ){
									// The select sound plays on a change of target only in Edit
									// mode or onto an empty slot.
									if ( mode == WeaponWheelMode.Edit || tempWWS.correspondingInventoryItem == null ){
										hero.ui.vm.PlaySoundEffect( slotSelectSound );
									}
								}
								selectedSlot = tempWWS;
								lastSelectedSlot = selectedSlot;
								
								if ( ! hero.shield.IsRaised() ){
						
									// In Normal mode, hovering a filled slot equips its item at
									// once and shows the glow fully opaque; an empty slot dims it
									// to alpha 0.23.
									if ( mode == WeaponWheelMode.Normal ){
									
										if ( tempWWS.correspondingInventoryItem != null ){
											if ( hero.inventory.equippedItem != tempWWS.correspondingInventoryItem ){
												hero.inventory.Equip(tempWWS.correspondingInventoryItem.gameObject, true);
											}
											
											Color colourTemp = this.slotGlow.GetComponent<Image>().color;
											colourTemp.a = 1;
											this.slotGlow.GetComponent<Image>().color = colourTemp;
										}
										else {
											
											Color colourTemp = this.slotGlow.GetComponent<Image>().color;
											colourTemp.a = 0.23f;
											this.slotGlow.GetComponent<Image>().color = colourTemp;
											
										}

									}
									else if ( mode == WeaponWheelMode.Edit ){
										
										// In Edit mode the preview follows the hovered slot every
										// frame.
										InitSlotItemToSlot( tempWWS, hero.inventory.equippedItem);

										// for other slots, if any, corresponding to the equippedItem, 
										foreach (WeaponWheelSlot wheelSlot in slots){
											if ( wheelSlot.correspondingInventoryItem == hero.inventory.equippedItem ){
												if ( wheelSlot.origSlotItem != null && wheelSlot != selectedSlot ){
													wheelSlot.origSlotItem.gameObject.SetActive(false);
													break;
												}
											}
										}
										
										// for all slots, 
										foreach (WeaponWheelSlot wheelSlot in slots){
											// Unbound slots whose item is still their untouched
											// original are leftovers and are destroyed.
											if ( wheelSlot.correspondingInventoryItem == null ){
												if ( wheelSlot.slotItem != null && wheelSlot.slotItem == wheelSlot.origSlotItem ){
													Debug.Log("Destroying 3");
													Destroy( wheelSlot.slotItem.gameObject );
													wheelSlot.slotItem = null;
													wheelSlot.origSlotItem = null;
												}
											}
										}

									}

								}
								
							}
							else if (mode == WeaponWheelMode.Normal){

								Color colourTemp = this.slotGlow.GetComponent<Image>().color;
								colourTemp.a = 0.23f;
								this.slotGlow.GetComponent<Image>().color = colourTemp;

							}

							// While the wheel is open with a weapon equipped, the equipment text
							// is kept visible and its fade is stopped.
							if ( hero.inventory.equippedItem.GetComponent<Weapon2>() != null ){
								hero.ui.heroEquipmentTextFadeOut.StopFading();
								HeroEquipmentText heroEquipmentText = hero.ui.heroEquipmentText.GetComponent<HeroEquipmentText>();
								if (!heroEquipmentText.gameObject.activeSelf){
									heroEquipmentText.gameObject.SetActive(true);
								}
							}

						}

						return;
					}
				}
			}
		}
		
		// Reached when the hold ends or opening is blocked. The first frame starts the close, and
		// later frames animate it until the object is deactivated.
		if ( wheelObject.activeSelf ){

			if ( ! hiding ){
				
				showing = false;
				hiding = true;

				if ( mobileShowWheel ){
					mobileShowWheel = false;
				}

				hero.ui.vm.PlaySoundEffect( closeSound );

				selectedSlot = null;
				editModeBox.SetActive(false);

				if ( hero.mobileButtonArea == null ){
					// fade out hero equipment text
					hero.inventory.Invoke("FadeOutEquipmentText", 4.5f);
				}

				// Runs on every close, even in Normal mode. Because hiding is already true here,
				// the Destroy branches guarded by !hiding inside ExitEditMode are skipped on this
				// path.
				ExitEditMode();

				ssh = SmoothStepHelperRealTime.CreateWithDuration( smoothStepDuration );

			}

			if ( hiding ){
				
				wheelObjectRectTransform.localScale = Vector3.Lerp( normalScale, Vector3.zero, Mathf.SmoothStep( 0, 1, ssh.GetPercentage() ) );
				if ( ssh.IsDone() ){
					hiding         = false;
					wheelObject.SetActive(false);
				}
			
			}
			
		}

	}
	
	/// <summary>
	/// Leaves edit mode. If a preview exists, it binds the equipped item to the slot last hovered,
	/// restores or discards each slot's saved original, and then clears bindings whose slot item is
	/// no longer parented under that slot. It always resets the glow colour, mode and hint boxes
	/// and plays the edit-end sound.
	/// </summary>
	public void ExitEditMode(){

		if ( editModeSlotItem != null ){
			
			if ( lastSelectedSlot != null ){
				lastSelectedSlot.correspondingInventoryItem = hero.inventory.equippedItem;
			}
			
			foreach (WeaponWheelSlot slot in slots){
					// The selected slot holding the preview keeps the equipped item; other slots
					// with a saved original either drop their old copy of the equipped item or get
					// their own item back.
					if ( editModeSlotItem == slot.slotItem && slot == selectedSlot ){
						slot.correspondingInventoryItem = hero.inventory.equippedItem;
					}
					else if ( slot.origSlotItem != null ){
						if (slot.correspondingInventoryItem == hero.inventory.equippedItem){
							if ( slot.origSlotItem != null && ! hiding ){
								Destroy( slot.origSlotItem.gameObject );
								slot.slotItem = null;
								slot.correspondingInventoryItem = null;
							}
						}
						else {
							
							slot.slotItem = slot.origSlotItem;
							slot.origSlotItem = null;
							slot.slotItem.gameObject.SetActive(true);
							
						}
						
					}
					
					if ( slot.correspondingInventoryItem != null ){ // ignores null, will clean up later
						if ( slot.slotItem != null ){ // ignores null, will clean up later
							// A slot item parented elsewhere was moved during the preview swap, so
							// this slot's binding is stale and is cleared.
							if ( slot.slotItem.transform.parent != slot.transform ){ // not on the target slot; make changes
								if ( slot.origSlotItem == null ){ // ignores non-null, without additional changes

									slot.correspondingInventoryItem = null;
									slot.slotItem = null;

								}
							}
						}
					}
					
					if ( slot.correspondingInventoryItem != null ){ // ignores null, will clean up later
						if ( slot.correspondingInventoryItem == hero.inventory.equippedItem ){
							if ( slot.slotItem != null ){ // ignores null, will clean up later
								if ( slot.slotItem.transform.parent != slot.transform ){ // not on the target slot; make changes

										slot.correspondingInventoryItem = null;
										slot.slotItem = null;

								}
							}
						}
					}
					
					// Originals still hidden after the restore pass were displaced and are
					// destroyed, except during a close.
					if ( slot.origSlotItem != null ){
						if ( ! slot.origSlotItem.gameObject.activeSelf && ! hiding ){
							Debug.Log("Destroy 3");
							Destroy( slot.origSlotItem.gameObject );
							slot.origSlotItem = null;
						}
					}
					
					if ( slot.correspondingInventoryItem == null ){ // ignores non-null, will clean up later
						if ( slot.slotItem != null ){ // ignores null, will clean up later
							if ( slot.slotItem.transform.parent != slot.transform ){ // not on the target slot; make changes
								slot.slotItem = null;
							}
						}
					}
					
			}
			
			// The preview object now belongs to whichever slot it sits on, so only the reference
			// is dropped here.
			editModeSlotItem = null;
			
		}
		
		hero.ui.vm.PlaySoundEffect( editEndSound );
		
		mode = WeaponWheelMode.Normal;
		
		slotGlow.GetComponent<Image>().color = Color.white;
		
		editModeOrigSlot = null;
		editModeBox.SetActive(false);
		normalModeBox.SetActive(true);
		
	}

}
