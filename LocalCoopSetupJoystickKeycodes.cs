/*
 * Builds one player's controller-binding record for local co-op setup. Setup stores the input
 * type, then appends sixteen button display names, using PlayStation labels only when the type is
 * PlayStation. For keyboard input it also copies each name into buttonsFinal with no key bound and
 * adds a matching empty axis name, so all three lists line up by index.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;

[System.Serializable]
public class LocalCoopSetupJoystickKeycodes {
	
	public InputDevice inputDevice;
	public LocalCoopSetupInputType inputType;
	
	public List<ControllerSetupButton> buttons = new List<ControllerSetupButton>();
	public int joystickNumber;
	public bool tattieBogle;
	public string joystickName;
	
	public List<ControllerSetupButton> buttonsFinal = new List<ControllerSetupButton>();
	public List<string> axisNames = new List<string>();
	
	/// <summary>
	/// Every list is appended to rather than cleared, so a second call duplicates all entries.
	/// </summary>
	public void Setup(LocalCoopSetupInputType newInputType){
		
		// Has to be assigned before the AddButton calls, because IsPS3 reads it to choose each
		// label.
		inputType = newInputType;
		
		AddButton("D-Pad Up");
		AddButton("D-Pad Down");
		AddButton("D-Pad Left");
		AddButton("D-Pad Right");
		
		AddButton(IsPS3() ? "Select" : "Back");
		AddButton("Start");
		
		AddButton(IsPS3() ? "Triangle" : "Y");
		AddButton(IsPS3() ? "Circle"   : "B");
		AddButton(IsPS3() ? "Cross"    : "A");
		AddButton(IsPS3() ? "Square"   : "X");
		
		AddButton(IsPS3() ? "L1" : "Left Bumper");
		AddButton(IsPS3() ? "L2" : "Left Trigger");
		AddButton(IsPS3() ? "L3" : "Left Stick");
		
		AddButton(IsPS3() ? "R1" : "Right Bumper");
		AddButton(IsPS3() ? "R2" : "Right Trigger");
		AddButton(IsPS3() ? "R3" : "Right Stick");
		
		// Other input types leave buttonsFinal and axisNames empty here.
		if(inputType == LocalCoopSetupInputType.Keyboard){
			foreach(ControllerSetupButton cob in buttons){
				ControllerSetupButton cob2 = new ControllerSetupButton();
				cob2.displayName = cob.displayName;
				cob2.keyCode = KeyCode.None;
				buttonsFinal.Add(cob2);
				
				axisNames.Add(string.Empty);
			}
		}
		
	}
	
	public void AddButton(string displayName){
		ControllerSetupButton cob = new ControllerSetupButton();
		cob.displayName = displayName;
		buttons.Add(cob);
	}
	
	public bool IsPS3(){
		return (inputType == LocalCoopSetupInputType.PlayStation);
	}
}
