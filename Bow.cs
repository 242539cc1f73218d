/*
 * Runs a three-state bow for a hero. Update only advances the state while the shield isn't held,
 * the hero can act and the weapon wheel is closed. A press starts pulling back, letting go fires a
 * FriendlyArrow from the fake arrow's pose, and after a 0.2 second empty pause the bow reloads
 * unless it is pressed again first. SetState applies each state's look and sound, and Init must
 * run first to set the hero.
 */
using UnityEngine;

[System.Serializable]
public class Bow : WeaponWithAutoaim 
{
	[Header("Friendly Bow State")]
	public FriendlyBowState bowState;

	[Header("Fake Arrow")]
	public GameObject fakeArrow;

	public Vector2 fakeArrowBasePosition;
	public Vector2 fakeArrowPulledPosition;

	[Header("Audio Sources")]
	public AudioSource pullbackSound;
	public AudioSource fireSound;
	public AudioSource bounceSound;
	public AudioSource throwSound;
	public bool hasExploded;
	public BaseballGrenadeRotator rotator;
	public float lastTimeCollided;
	public SpriteRenderer spriteRenderer;
	public bool handsAreEmpty;
	
	
	public SmoothStepHelper timer = new SmoothStepHelper();

	public static string fontColor = "#624a2e";

	public void OnDisable()
	{
		if( redArrow != null )
		{
			redArrow.gameObject.SetActive( false );
		}
	}
	
	
	public override void Awake()
	{
		transform.localScale = new Vector3( 0.35f, 0.35f, 1f );
		gameObject.name = "Bow & Arrow";
	}
	
	public override void Init( Hero newHero )
	{
		hero = newHero;
		
		// Player number 1 maps to redArrows[0].
		redArrow = hero.ui.redArrows[hero.player.number - 1];
		
		transform.localPosition = localPosition;

		ResetHeroArmPositions();

		spriteRenderer.enabled = true;
		
		if( !gameObject.activeSelf )
		{
			gameObject.SetActive( true );
		}
	}
	
	public override void ResetHeroArmPositions()
	{
		// Does nothing before Init has set a hero.
		if( hero != null )
		{
			Vector3 rightAngles = hero.rightArm.transform.localEulerAngles;
			rightAngles.z = 90;
			hero.rightArm.transform.localEulerAngles = rightAngles;
			
			Vector3 leftAngles = hero.leftArm.transform.localEulerAngles;
			leftAngles.z = 90;
			hero.leftArm.transform.localEulerAngles = leftAngles;
			
			Vector3 leftArmScale = hero.leftArm.transform.localScale;
			leftArmScale.y = 1f;
			hero.leftArm.transform.localScale = leftArmScale;
			
			Vector3 angles = transform.localEulerAngles;
			angles.z = 270;
			transform.localEulerAngles = angles;

			transform.localScale = new Vector3( 0.35f, 0.3f, 1f );
		}
	}

	public void Update()
	{
		if( Time.timeScale > 0 )
		{
			if( hero && hero.isAlive )
			{
				bool actionDown = HeroInput.GetActionDown(MimAction.Attack, hero);
				bool holdingShield = HeroInput.GetAction(MimAction.ShieldBlock, hero);
				// While the shield is held the state is frozen, so a drawn arrow stays drawn until
				// the shield drops.
				if ( (!holdingShield) && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive() )
				{
					switch( bowState )
					{
					case FriendlyBowState.IdleWithArrow:
						if( actionDown )
						{
							SetState( FriendlyBowState.PullingBack );
						}
						break;
					case FriendlyBowState.PullingBack:
						// Checks whether the button is still held rather than whether it was
						// pressed, so the arrow fires on the frame the button is let go.
						if( !HeroInput.GetAction(MimAction.Attack, hero) )
						{
							SetState( FriendlyBowState.ReleasedAndEmpty );
							//** FIRE ARROW **
							GameObject arrowPrefab = (GameObject)Resources.Load( "Prefabs/FriendlyArrow" );
							arrowPrefab = GameObject.Instantiate( arrowPrefab );
							// The arrow is first parented beside the fake arrow to copy its local
							// pose, then moved to the level container. Unity keeps the world
							// position on that reparent, so the arrow leaves from where the fake
							// arrow sits.
							arrowPrefab.transform.parent = fakeArrow.transform.parent;
							arrowPrefab.transform.localPosition = fakeArrow.transform.localPosition;
							arrowPrefab.transform.localScale = fakeArrow.transform.localScale;
							arrowPrefab.transform.localRotation = fakeArrow.transform.localRotation;
							arrowPrefab.transform.parent = hero.levelCreator.currentLevelContainer.transform;
							FriendlyArrow arrow = arrowPrefab.GetComponent<FriendlyArrow>();
							arrow.bow = this;
							arrow.StartFlying( hero );
							
							
							hero.ui.vm.PlaySoundEffect( fireSound );
						}
						break;
					case FriendlyBowState.ReleasedAndEmpty:
						if( actionDown )
						{
							// Pressing during the empty pause goes straight to pulling back and
							// skips the reload.
							SetState( FriendlyBowState.PullingBack );
						}
						else
						{
							if( timer.IsDone() )
							{
								SetState( FriendlyBowState.IdleWithArrow );
							}
						}
						break;
					}
				}
			}
		}
	}
	
	public void SetState( FriendlyBowState newBowState )
	{
		bowState = newBowState;
		
		switch( bowState )
		{
		case FriendlyBowState.IdleWithArrow:
			fakeArrow.SetActive( true );
			fakeArrow.transform.localPosition = fakeArrowBasePosition;
			break;
		case FriendlyBowState.PullingBack:
			fakeArrow.SetActive( true );
			hero.ui.vm.PlaySoundEffect( pullbackSound );
			fakeArrow.transform.localPosition = fakeArrowPulledPosition;
			break;
		case FriendlyBowState.ReleasedAndEmpty:
			fakeArrow.SetActive( false );
			// ReleasedAndEmpty waits on this timer before it returns to IdleWithArrow.
			timer = SmoothStepHelper.CreateWithDuration( 0.2f );
			break;
		}
	}
}
