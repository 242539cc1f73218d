/*
 * Moves and zooms the game cameras. Awake attaches the follow target to the hero. With one hero,
 * Update picks an orthographic size from the mobile screen shape and eases toward the target. With
 * two or more heroes, it centres on their average position, lifted by half the HUD height, and
 * grows the size until every hero sits inside the middle 70% of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraContainer : MonoBehaviour
{
	public GameObject			target;
	public Hero					hero;
	public StealthKillZoom		stealthKillZoom;
	public float				targetSize;
	public float				coopTargetSize;
	public float				iPhoneTargetSize;
	public float				iPadTargetSize;
	
	public List<Camera>			cameras = new List<Camera>();
	
	public void Awake ()
	{
		if ( hero == null )
		{
			hero = Hero.GetHero();
		}
		
		// Parenting the target to the hero at its origin makes it follow the hero until
		// CameraPositioner re-parents it.
		target.transform.parent			= hero.transform;
		target.transform.localPosition	= Vector3.zero;
		transform.position				= target.transform.position;
	}
	
	public void Update ()
	{
		// Single player.
		if ( hero.ui.gameInfo.heroes.Count < 2 )
		{
			if ( hero.mobileButtonArea != null )
			{
				// A 4:3 screen uses iPadTargetSize and any other shape uses iPhoneTargetSize.
				// Comparing first means SetSize only runs when the size changes.
				if ( hero.mobileButtonArea.screenIsFourThree )
				{
					if ( targetSize != iPadTargetSize )
					{
						SetSize( iPadTargetSize );
					}
				}
				else if ( targetSize != iPhoneTargetSize )
				{
					SetSize( iPhoneTargetSize );
				}
			}
			
			// Lerping by deltaTime × 2.5 each frame gives an eased follow rather than a hard lock.
			transform.position = Vector3.Lerp( transform.position, target.transform.position, Time.deltaTime * 2.5f );
		}
		
		// Coop.
		else
		{
			Vector2 target = Vector2.zero;
			for ( int i = 0; i < hero.ui.gameInfo.heroes.Count; i ++ )
			{
				Hero h = hero.ui.gameInfo.heroes[ i ];
				target += (Vector2) h.transform.position;
			}
			// This branch only runs with two or more heroes, so the division never has a zero
			// count.
			target /= hero.ui.gameInfo.heroes.Count;
			
			// The HUD's pixel height plus 10 is turned into world units from two screen points.
			// The centre is then moved down by half that height.
			float heightOfHUD = hero.ui.playerHudManager.huds[ 0 ].background.pixelInset.height + 10;
			
			Vector3 worldBottomLeft = cameras[ 0 ].ScreenToWorldPoint( new Vector2( 0, 0 ) );
			Vector3 worldBottomLeftOverHUD = cameras[ 0 ].ScreenToWorldPoint( new Vector2( 0, heightOfHUD ) );
			float heightInWorld = worldBottomLeftOverHUD.y - worldBottomLeft.y;
			
			target.y -= heightInWorld * 0.5f;
			transform.position = Vector3.Lerp( transform.position, target, Time.deltaTime * 2.5f );
			
			
			
			bool needsChangingSize = true;
			// The camera size at the start of this frame, used as the origin of the final smooth
			// zoom.
			float bestSizePossible = cameras[ 0 ].orthographicSize;
			float originalSize = targetSize;
			coopTargetSize = originalSize;
			SetSize( targetSize );
			while ( needsChangingSize )
			{
				bool allInScreen = true;
				for ( int i = 0; i < hero.ui.gameInfo.heroes.Count; i ++ )
				{
					Hero h = hero.ui.gameInfo.heroes[ i ];
					Vector3 heroScreenPos = cameras[ 0 ].WorldToScreenPoint( h.transform.position );
					// A hero counts as off-screen outside the 15%–85% band on either axis.
					// WorldToScreenPoint reflects the size SetSize has just written.
					if ( heroScreenPos.x < Screen.width * 0.15f || heroScreenPos.x > Screen.width * 0.85f || heroScreenPos.y > Screen.height * 0.85f || heroScreenPos.y < Screen.height * 0.15f )
					{
						allInScreen = false;
						break;
					}
				}
				
				if ( allInScreen )
				{
					needsChangingSize = false;
					SetSize( bestSizePossible );
				}
				else
				{
					// The camera grows by one unit per pass. For example, from size 5, heroes that
					// need size 7 end the loop at coopTargetSize 7.
					coopTargetSize = cameras[ 0 ].orthographicSize + 1;
					SetSize( coopTargetSize );
				}
			}
			
			// The final zoom only eases from the starting size toward the size found, at deltaTime
			// × 0.75, instead of jumping.
			SetSize( Mathf.Lerp( bestSizePossible, coopTargetSize, Time.deltaTime * 0.75f ) );
			targetSize = originalSize;
		}
	}
	
	public void SetSize ( float size )
	{
		// targetSize follows every SetSize call, including the trial sizes of the coop loop.
		targetSize = size;
		for ( int i = 0; i < cameras.Count; i ++ )
		{
			Camera c = cameras[ i ];
			if ( c != null )
			{
				c.orthographicSize = size;
			}
		}
	}
}
