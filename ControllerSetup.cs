/*
 * Runs a controller-mapping scene with a wizard character. Start collects the sixteen button slots
 * into an ordered list and disables the component. Begin clears any recorded key codes and axis
 * names, turns off the trigger collider, hands the wizard's conversation to the hero and starts a
 * 1.15-second camera zoom-in. Finish turns the collider back on and calls ZoomOut, which starts a
 * zoom-out and re-enables the camera container.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerSetup : MonoBehaviour 
{
	public ControllerSetupButton up;
	public ControllerSetupButton down;
	public ControllerSetupButton left;
	public ControllerSetupButton right;

	public ControllerSetupButton select;
	public ControllerSetupButton start;

	public ControllerSetupButton triangle;
	public ControllerSetupButton circle;
	public ControllerSetupButton cross;
	public ControllerSetupButton square;

	public ControllerSetupButton l1;
	public ControllerSetupButton l2;
	public ControllerSetupButton l3;
	public ControllerSetupButton r1;
	public ControllerSetupButton r2;
	public ControllerSetupButton r3;

	public int currentIndex;
	/// <summary>
	/// Filled by Start in d-pad, select/start, face button, then shoulder order; currentIndex is
	/// reset to 0 by Begin.
	/// </summary>
	public List<ControllerSetupButton> buttons = new List<ControllerSetupButton>();

	public LilWizard lilWizard;

	public bool zoomingCamera;
	public bool zoomingIn;
	public SmoothStepHelper zoomSsh;
	public Vector3 cameraContainerOrigPosition;
	
	public List<KeyCode> keyCodes = new List<KeyCode>();
	public List<string> axisNames = new List<string>();
	
	public Hero hero;
	public GameObject roomCenterPoint;
	public bool isXboxGamepad;

	public void Start()
	{
		buttons.Add(up);
		buttons.Add(down);
		buttons.Add(left);
		buttons.Add(right);

		buttons.Add(select);
		buttons.Add(start);

		buttons.Add(triangle);
		buttons.Add(circle);
		buttons.Add(cross);
		buttons.Add(square);
		
		buttons.Add(l1);
		buttons.Add(l2);
		buttons.Add(l3);
		buttons.Add(r1);
		buttons.Add(r2);
		buttons.Add(r3);
		
		GetComponent<ControllerSetup>().enabled = false;
	}

	public void Begin(Hero newHero)
	{
		keyCodes.Clear();
		axisNames.Clear();
		
		// Stays off until Finish re-enables it.
		GetComponent<BoxCollider2D>().enabled = false;	
		
		currentIndex = 0;

		ControllerSetup tempController = GetComponent<ControllerSetup>();
		
		lilWizard.PrepForControllerSetup(tempController);
		hero = newHero;
		
		// The hero turns toward the wizard before the wizard's conversation becomes current and is
		// enabled.
		hero.GetComponent<ObjectIsFlipping>().FlipTowardsX(lilWizard.transform.position.x);
		hero.currentConversation = tempController.lilWizard.conversation;
		hero.currentConversation.enabled = true;
		
		zoomingCamera = true;
		zoomingIn = true;
		zoomSsh = SmoothStepHelper.CreateWithDuration(1.15f);
		// The camera container's original position is saved at the moment it is disabled for the
		// zoom.
		hero.ui.cameraContainer.enabled = false;
		cameraContainerOrigPosition = hero.ui.cameraContainer.transform.position;

		tempController.enabled = true;
	}

	/// <summary>
	/// Uses the same 1.15-second duration as the zoom-in.
	/// </summary>
	public void ZoomOut()
	{
		zoomingCamera = true;
		zoomingIn = false;
		zoomSsh = SmoothStepHelper.CreateWithDuration(1.15f);
		hero.ui.cameraContainer.enabled = true;
	}

	public void Finish()
	{
		GetComponent<BoxCollider2D>().enabled = true;

		ZoomOut();
	}

	public void Update()
	{
		
	}
}
