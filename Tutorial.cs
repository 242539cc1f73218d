/*
 * Runs a first-play tutorial that shows one instruction at a time and moves on when the hero
 * performs the asked-for input. Start schedules BeginTutorial 2.5 s after load unless the
 * "FinishedTutorial" pref exists. BeginTutorial resets every counter and builds the instruction
 * list for the current input type, platform and hero count. Each LateUpdate then checks the step
 * selected by position and calls Advance, which shows the next string. Certain steps schedule
 * BeginFadingOut; once the one-second fade ends, the pref is saved and EndTutorial disables the
 * component. While not fading, the text is hidden whenever the massive GUI is open.
 */
using UnityEngine;
using System.Collections.Generic;
using MimicTools;

public class Tutorial : MonoBehaviour
{
    public GUIText instructionText;
    public GUITexture instructionBackground;
    /// <summary>
    /// One string per step; the index into this list is the same value LateUpdate switches on.
    /// </summary>
    public List<string> instructions = new List<string>();

    /// <summary>
    /// Current step: it indexes instructions and selects the case in LateUpdate, and only Advance
    /// increases it.
    /// </summary>
    public int position = 0;

    /// <summary>
    /// Step 0 needs both of these set, in any order and across any number of frames.
    /// </summary>
    public bool hasPressedA = false;
    public bool hasPressedD = false;
    /// <summary>
    /// Counts jump presses from any binding during step 1.
    /// </summary>
    public int spacebarPresses = 0;
    /// <summary>
    /// Counts attack presses during step 3.
    /// </summary>
    public int leftClicks = 0;

    //Time from farthest rightclick down to farthest rightclick up;
    public float rightClickStartTime = 0;
    public float rightClickEndTime = 0;
    /// <summary>
    /// Sum of completed shield holds in step 2; the hold in progress is added to it each frame to
    /// test against one second.
    /// </summary>
    public float rightClickTotalTime = 0;

    /// <summary>
    /// Counts weapon-cycle events during step 4.
    /// </summary>
    public int upDownPresses = 0;
    public bool fadingOut = false;
    /// <summary>
    /// Fade timer created by BeginFadingOut; it is only read while fadingOut is true.
    /// </summary>
    public SmoothStepHelperRealTime ssh;

    public MyUI ui;
    /// <summary>
    /// Counts shield releases on touch input during step 2.
    /// </summary>
    public int mobileShieldToggles = 0;
    /// <summary>
    /// Read in step 5 as an alternative trigger, together with the massive GUI sliding down.
    /// </summary>
    public bool inventoryHasBeenShown;
    /// <summary>
    /// Item equipped when step 3 finished; step 4 compares against it to detect a weapon switch.
    /// </summary>
    public InventoryItem heroLastEquippedItem;
    
    /// <summary>
    /// Hex colour without '#', inserted after "#" inside rich-text color tags.
    /// </summary>
    public static string blueColor = "00deff";
    
    public void BeginTutorial()
    {   
        Hero hero = ui.hero;
        // Remembers the input type the text was built for, so LateUpdate can rebuild the tutorial
        // if the hero's input type changes.
        mobileInputType = hero.mobileInputType;
        
        this.position = 0;
        hasPressedA = false;
        hasPressedD = false;
        spacebarPresses = 0;
        leftClicks = 0;
        rightClickStartTime = 0;
        rightClickEndTime = 0;
        rightClickTotalTime = 0;
        upDownPresses = 0;
        this.inventoryHasBeenShown = false;
        this.mobileShieldToggles = 0;
        this.fadingOut = false;
        this.ssh = null;
        // Cleared so a restart replaces the list instead of appending a second copy.
        instructions.Clear ();
        
        // Button names come from the hero's own bindings, so the text matches whatever keys or
        // buttons that hero uses.
        string moveLeftString = hero.input.moveLeft.GetDisplayName(hero);
        string moveRightString = hero.input.moveRight.GetDisplayName(hero);
        string jumpString = hero.input.jump.GetDisplayName(hero);

        string shieldString = hero.input.block.GetDisplayName(hero);
        string attackString = hero.input.attack.GetDisplayName(hero);
        string prevItemString = hero.input.prevItem.GetDisplayName(hero);
        string nextItemString = hero.input.nextItem.GetDisplayName(hero);
        
        string showInventoryString = hero.input.showInventory.GetDisplayName(hero);
        string weaponWheelString = hero.input.showWeaponWheel.GetDisplayName(hero);
        
        // Touch layout: a mobile button area exists and the input type is not Controller.
        if (hero.mobileButtonArea != null && hero.mobileInputType != MobileInputType.Controller) {
        	instructions.Add ("Welcome to Tallowmere.  To move, <color=#"+blueColor+">roll your left thumb side to side</color>.");
        	instructions.Add ("To jump, <color=#"+blueColor+">tap Jump</color>.  You can jump repeatedly in mid-air.");
        }else{
        	// The presence of an object with this tag switches the first line to thumbstick
        	// wording.
        	if(GameObject.FindWithTag ("IS_AMAZON_FIRE_TV")){
        		instructions.Add ("Welcome to Tallowmere.  To run, move your <color=#"+blueColor+">Left Thumbstick</color> left and right.");
        	}else{
            	instructions.Add ("Welcome to Tallowmere.  To move, press <color=#"+blueColor+">"+moveLeftString+"</color> and <color=#"+blueColor+">"+moveRightString+"</color>.");
            }
            instructions.Add ("To jump, press <color=#"+blueColor+">"+jumpString+"</color>.  You can jump repeatedly in mid-air.");
        }
        if(hero.mobileButtonArea != null && hero.mobileInputType != MobileInputType.Controller){
        	// Screens 800 px tall or less get a shorter shield line.
        	if(Screen.height <= 800){
				instructions.Add ("To toggle your shield, <color=#"+blueColor+">tap the Shield button area</color>.");
			}else{
        		instructions.Add ("Blocking enemy attacks is important.  To toggle your shield, <color=#"+blueColor+">tap the Shield button area</color>.");
        	}
            instructions.Add ("Lastly, to attack or use an item, <color=#"+blueColor+">tap Attack</color>.");
        }else if(hero.GetPlayerInputType() != LocalCoopSetupInputType.Keyboard || GameObject.FindWithTag ("IS_AMAZON_FIRE_TV") || hero.mobileInputType == MobileInputType.Controller){
        	instructions.Add ("Blocking enemy attacks is important.  To block, hold <color=#"+blueColor+">"+shieldString+"</color>.");
            instructions.Add ("To attack or use an item, press <color=#"+blueColor+">"+attackString+"</color>.");
            instructions.Add ("To quickly switch weapons or items, press <color=#"+blueColor+">"+prevItemString+"</color> and <color=#"+blueColor+">"+nextItemString+"</color>.");
            // The weapon-wheel step is only added for a single hero, matching the single-hero
            // check in step 6.
            if(hero.ui.gameInfo.heroes.Count == 1){
            	instructions.Add ("To view your entire inventory, press <color=#"+blueColor+">"+showInventoryString+"</color>.");
				instructions.Add ("Lastly, to access your Weapon Wheel, hold <color=#"+blueColor+">"+weaponWheelString+"</color>.");
			}else{
				instructions.Add ("Lastly, to view your entire inventory, press <color=#"+blueColor+">"+showInventoryString+"</color>.");
			}
        }else{
        	instructions.Add ("Blocking enemy attacks is important.  To block, hold <color=#"+blueColor+">"+shieldString+"</color>, or hold <color=#"+blueColor+">Right-click</color>.");
            instructions.Add ("To attack or use an item, press <color=#"+blueColor+">"+attackString+"</color>, or <color=#"+blueColor+">Left-click</color>.");
            instructions.Add ("To quickly switch weapons or items, press <color=#"+blueColor+">"+prevItemString+"</color>, <color=#"+blueColor+">"+nextItemString+"</color>, or scroll your mousewheel.");
            if(hero.ui.gameInfo.heroes.Count == 1){
            	instructions.Add ("To view your entire inventory, press <color=#"+blueColor+">"+showInventoryString+"</color>.");
				instructions.Add ("Lastly, to access your Weapon Wheel, hold either <color=#"+blueColor+">"+weaponWheelString+"</color> or <color=#"+blueColor+">Middle Mouse Button</color>.");
			}else{
				instructions.Add ("Lastly, to view your entire inventory, press <color=#"+blueColor+">"+showInventoryString+"</color>.");
			}
        }
		// Closing line; in each path the last Advance lands here, which is when fading is
		// scheduled.
		instructions.Add ("Great, you're all set.  Good luck!");
        
        // position is 0 here, so the first instruction is shown.
        UpdateText ();
        this.instructionText.gameObject.SetActive (true);
        // Re-enables the component after an EndTutorial call, such as the restart done in
        // LateUpdate.
        GetComponent<Tutorial>().enabled = true;
        // Restores full opacity in case a previous fade left the text transparent.
        ResetAlphas();
        // Allows LateUpdate to show the text again after the massive GUI closes; before this point
        // the text stays hidden.
        this.hasStarted = true;
    }
    
    public void ResetAlphas(){
        Color inTextColor = instructionText.color;
        inTextColor.a = 1;
        instructionText.color = inTextColor;
        
        Color inBGColor = instructionBackground.color;
        // Background alpha is 100/255, about 0.39, the same starting value the fade in LateUpdate
        // uses.
        inBGColor.a = 100.0f/255.0f;
        instructionBackground.color = inBGColor;
    }
    
    public void Start()
    {
        // Only the key's presence is checked, not its value.
        if (!PlayerPrefs.HasKey ("FinishedTutorial")) {
            // Called by name after 2.5 s, so renaming BeginTutorial breaks this call silently.
            Invoke("BeginTutorial", 2.5f);
        }else{
            GetComponent<Tutorial>().enabled = false;
        }
    }
    
    public void UpdateText()
    {
        // Skips an empty list; otherwise position must be a valid index into instructions.
        if (instructions.Count > 0) {
            instructionText.text = instructions [position];
            UpdateSizes ();
        }
    }
    
    public void UpdateSizes(){
        Rect inTextBgRect = instructionBackground.pixelInset;
        // Sets the background width to the rendered text width plus 20 px and x to minus half that
        // width, centring it; for example 300 px of text gives width 320 and x -160.
        inTextBgRect.width = instructionText.GetScreenRect().width + 20.0f;
        inTextBgRect.x = -(inTextBgRect.width/2.0f);
        instructionBackground.pixelInset = inTextBgRect;
    }

    public bool hasStarted = false;
    public MobileInputType mobileInputType;
    public void LateUpdate()
    {
        Hero hero = this.ui.hero;
        
        // The input type changed, so the instruction text no longer fits; the whole tutorial
        // restarts from step 0.
        if(this.mobileInputType != hero.mobileInputType)
        {
            //Preferred input type was changed;  Tutorial needs to restart.
            EndTutorial ();
            BeginTutorial ();
            // Skips step checks this frame so the new step 0 starts clean.
            return;
        }
        
        // Step progress and the fade both pause while the hero cannot act.
        if (hero.CanDoStuff ()) {
            switch (this.position) {
            case 0: //PRESS MOVE LEFT, & MOVE RIGHT
                // On touch, the movement area's held flags are read every frame instead of press
                // edges.
                if (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch) {
                    if (hero.mobileMovementArea.movingLeft) { hasPressedA = true;}
                    if (hero.mobileMovementArea.movingRight) { hasPressedD = true;}
                }else{
                    if (HeroInput.GetActionDown(MimAction.MoveLeft, hero)) {
                        hasPressedA = true;
                    }
                    if (HeroInput.GetActionDown(MimAction.MoveRight, hero)) {
                        hasPressedD = true;
                    }
                }
                if (hasPressedA && hasPressedD) {
                    Advance ();
                }
                break;
            case 1:			//PRESS JUMP FIVE TIMES
                // Advances on the fifth press.
                if (HeroInput.GetActionDown(MimAction.Jump, hero)) {
                    spacebarPresses++;
                    if (spacebarPresses >= 5) {
                        Advance ();
                    }
                }
                break;
            case 2: //MOBILE - Shield is Activated; DESKTOP - Hold Shield up for 1 sec.
                if (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch) {
                    //Mobile Version; Shield up/down two times.
                    if(HeroInput.GetActionUp(MimAction.ShieldBlock, hero))
                    {
                        // Counts releases, so two complete shield up/down cycles finish the step.
                        this.mobileShieldToggles++;
                        if(mobileShieldToggles >= 2){
                            Advance ();
                        }
                    }
                } else {
                    // Zero unless the shield is held this frame, so only the current hold adds to
                    // the total.
                    float rightClickDownTime = 0;
                    if (HeroInput.GetActionDown (MimAction.ShieldBlock, hero)) {
                        rightClickStartTime = Time.time;
                    }
                    if (HeroInput.GetAction (MimAction.ShieldBlock, hero)) {
                        rightClickDownTime = Time.time - rightClickStartTime;
                    }
                    if (HeroInput.GetActionUp (MimAction.ShieldBlock, hero)) {
                        rightClickEndTime = Time.time;
                        // For example, a 0.4 s hold adds 0.4; a second hold then advances once it
                        // reaches 0.6 s while still held, because 0.4 + 0.6 = 1.0.
                        rightClickTotalTime += (rightClickEndTime - rightClickStartTime);
                    }
                    if (rightClickTotalTime + rightClickDownTime >= 1.0f) {
                        Advance ();
                    }
                }
                
                break;
            
            case 3: //PRESS ATTACK FOUR TIMES
                if (HeroInput.GetActionDown(MimAction.Attack, hero)) {
                    this.leftClicks++;
                    if (leftClicks >= 4) {
                        // Snapshot taken before Advance so step 4 can spot a weapon change.
                        this.heroLastEquippedItem = hero.inventory.equippedItem;
                        Advance ();
                        // On touch, step 4 is the closing line, so the fade is scheduled right
                        // away.
                        if(hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch){
                            Invoke("BeginFadingOut", 2.5f);
                        }
                    }
                }
                break;
            case 4: //MOBILE - Don't Do Anything; DESKTOP: Cycle Through Weapons/Items
                if (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch) {
                    //Mobile player will have done this through the normal attack process.
                }else{
                    bool didSwitchWeapon = false;
                    // A changed equipped item counts as a switch only when a mobile button area
                    // exists.
                    if(this.heroLastEquippedItem != hero.inventory.equippedItem && hero.mobileButtonArea != null){
                        didSwitchWeapon = true;
                    }
                    
                    // Each frame with a cycle input or a detected switch adds one; the fourth
                    // advances.
                    if (UserInput.CycleWeaponUp (hero) || UserInput.CycleWeaponDown (hero) || didSwitchWeapon) {
                        upDownPresses++;
                        if (upDownPresses >= 4) {
                            Advance ();
                        }
                    }
                }
                break;
            case 5: //MOBILE - Don't Do Anything; DESKTOP: Show Inventory
                if (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch) {
                    //Mobile player will have done this with a single button touch sequence;
                }else{
                    // Any of three triggers counts: the inventory action, the mobile inventory
                    // button, or the inventory flag combined with the massive GUI sliding down.
                    if (HeroInput.GetActionDown(MimAction.ShowInventory, hero) || (hero.mobileButtonArea != null && hero.mobileButtonArea.showInventoryDown) || (this.inventoryHasBeenShown && hero.ui.massiveGui.slidingDown)) {
                        Advance ();
                        // With several heroes, or on touch, no weapon-wheel step follows, so the
                        // next line is the closing one and the fade is scheduled.
                        if(hero.ui.gameInfo.heroes.Count > 1 || (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch)){
                            Invoke("BeginFadingOut", 2.5f);
                        }
                    }
                }
                break;
            case 6: //MOBILE - Don't Do Anything; DESKTOP: Hold down weapon wheel for at least a second; Use pie area;
                if (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch) {
                    //Mobile player will have done this with a single button touch sequence;
                }else{
                    // Only single-hero games have this step; it advances to the closing line when
                    // weaponWheel.hiding is true.
                    if (hero.ui.gameInfo.heroes.Count == 1 && hero.ui.weaponWheel.hiding) {
                        Advance ();
                        this.Invoke ("BeginFadingOut", 2.5f);
                    }
                    break;
                }
                break;
            
            }
            
            
            if (fadingOut) {
                Color newTextColor = instructionText.color;
                // Eases alpha from 1 to 0 as the helper's percentage goes from 0 to 1; at 0.5 the
                // alpha is 0.5.
                newTextColor.a = Mathf.SmoothStep(1, 0.0f, ssh.GetPercentage ());
                instructionText.color = newTextColor;
                
                Color newBgColor = instructionBackground.color;
                newBgColor.a = Mathf.SmoothStep(100.0f/255.0f, 0, ssh.GetPercentage ());
                instructionBackground.color = newBgColor;
                // After the fade ends, the completion pref is written and saved so Start skips the
                // tutorial next time.
                if (Time.time >= ssh.endTime) {
                    PlayerPrefs.SetInt ("FinishedTutorial", 1);
                    PlayerPrefsManager.SavePlayerPrefs();
                    this.EndTutorial ();
                }
            }
        }
        // Outside a fade, the instruction is hidden while the massive GUI is active and shown
        // again afterwards, but only once BeginTutorial has run.
        if(!fadingOut)
        {
            if(hero.ui.massiveGui.gameObject.activeSelf){
                if(this.instructionText.gameObject.activeSelf){
                    this.instructionText.gameObject.SetActive(false);
                    this.instructionBackground.gameObject.SetActive(false);
                }
            }else{
                if(!this.instructionText.gameObject.activeSelf && this.hasStarted){
                    this.instructionText.gameObject.SetActive(true);
                    this.instructionBackground.gameObject.SetActive(true);
                }
            }
        }

    }
    
    public void EndTutorial()
    {
        // Only the text object is deactivated here; disabling the component also stops LateUpdate.
        this.instructionText.gameObject.SetActive (false);
        GetComponent<Tutorial>().enabled = false;
    }
    
    public void BeginFadingOut()
    {
        this.fadingOut = true;
        // Fade lasts one second.
        this.ssh = SmoothStepHelperRealTime.CreateWithDuration (1.0f);
    }
    
    public void Advance()
    {
        // Per-step counters are not reset here; each step uses its own fields, which BeginTutorial
        // resets.
        position++;
        UpdateText ();
    }


}
