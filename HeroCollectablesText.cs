/*
 * Lays out the collectables bar every frame as a chain running leftward through kitten count,
 * final punishments, small key, souls and coins, each text or icon placed a fixed gap left of the
 * previous one using its measured screen width. UpdateSizes also moves the world-space soul object
 * onto the soul text and sizes the shared background to reach the coin icon. SetInstructionText
 * sizes the instructions box one way for a single hero and another for several, and the static
 * helpers refresh the soul and coin numbers on a given hero's UI.
 */
using UnityEngine;

public class HeroCollectablesText : MonoBehaviour {
	
	
	public GUIText kittenText;
	public GUITexture kittenTexture;
	public GUIText punishmentsText;
	public GUITexture punishmentsTexture;
	public GUIText smallKeyText;
	public GUITexture smallKeyBackground;
	public GUITexture smallKeyTexture;
	public GUIText soulText;
	public GameObject soul;
	public GUIText coinText;
	public GUITexture coin;
	public Camera aboveTheUiCamera;
	public GUIText instructionsText;
	public GUITexture instructionsBackground;
	public Hero hero;
	
	public void Awake () {
		hero = Hero.GetHero();
	}
	
	public void UpdateSizes () {
		Rect kittenTextRect = new Rect();
		Rect smallKeyTextRect = new Rect();
		
		// The small key text goes back to -20 each frame, its place when neither kittens nor
		// punishments are shown; the blocks below move it further left.
		Vector2 newSmallKeyPixelOffset = smallKeyText.pixelOffset;
		newSmallKeyPixelOffset.x = -20f;
		smallKeyText.pixelOffset = newSmallKeyPixelOffset;
		
		if (hero != null && hero.kittensSacrificed > 0) {
			kittenText.text = hero.kittensSacrificed.ToString();
			kittenTextRect = kittenText.GetScreenRect();
			
			Rect newKittenTexturePixelInset = kittenTexture.pixelInset;
			// The icon goes left of the count by the text's width plus 19: with an offset of -20
			// and a 30 pixel wide count the inset x is -69, and the small key text then lands at
			// -86.
			newKittenTexturePixelInset.x = kittenText.pixelOffset.x - kittenTextRect.width - 19f;
			kittenTexture.pixelInset = newKittenTexturePixelInset;
			
			if (!kittenText.gameObject.activeSelf) {
				kittenText.gameObject.SetActive(true);
			}
			
			Vector2 newSmallKeyTextOffset = smallKeyText.pixelOffset;
			newSmallKeyTextOffset.x = kittenTexture.pixelInset.x - 17f;
			smallKeyText.pixelOffset = newSmallKeyTextOffset;
		}
		
		if (hero != null && hero.ui != null && hero.ui.punisher != null) {
			if (hero.ui.punisher.finalPunishments.activeCount > 0) {
				punishmentsText.text = hero.ui.punisher.finalPunishments.activeCount.ToString();
				
				// Punishments follow the kitten icon when kittens are shown, and otherwise take
				// the rightmost slot at -20.
				if (kittenText.gameObject.activeSelf) {
					Vector2 newPunishmentsTextPixelOffset = punishmentsText.pixelOffset;
					newPunishmentsTextPixelOffset.x = kittenTexture.pixelInset.x - 16f;
					punishmentsText.pixelOffset = newPunishmentsTextPixelOffset;
				}
				else {
					Vector2 newPunishmentsTextPixelOffset = punishmentsText.pixelOffset;
					newPunishmentsTextPixelOffset.x = -20f;
					punishmentsText.pixelOffset = newPunishmentsTextPixelOffset;
				}
				
				if (!punishmentsText.gameObject.activeSelf) {
					punishmentsText.gameObject.SetActive(true);
				}
				
				Rect punishmentsTextScreenRect = punishmentsText.GetScreenRect();
				
				Rect newPunishmentsTexturePixelInset = punishmentsTexture.pixelInset;
				newPunishmentsTexturePixelInset.x = punishmentsText.pixelOffset.x - punishmentsTextScreenRect.width - 21f;
				punishmentsTexture.pixelInset = newPunishmentsTexturePixelInset;
				
				// When punishments are shown, the small key text moves left of their icon,
				// replacing the kitten-based position set above.
				Vector2 newSmallKeyTextOffset = smallKeyText.pixelOffset;
				newSmallKeyTextOffset.x = punishmentsTexture.pixelInset.x - 14f;
				smallKeyText.pixelOffset = newSmallKeyTextOffset;
			}
			else if (punishmentsText.gameObject.activeSelf) {
				punishmentsText.gameObject.SetActive(false);
			}
		}
		
		// From here every element is placed whatever the counts, so the chain always ends at the
		// coin icon.
		smallKeyTextRect = smallKeyText.GetScreenRect();
		
		Rect newSmallKeyTexturePixelInset = smallKeyTexture.pixelInset;
		newSmallKeyTexturePixelInset.x = smallKeyText.pixelOffset.x - smallKeyTextRect.width - 13f;
		smallKeyTexture.pixelInset = newSmallKeyTexturePixelInset;
		
		Vector2 newSoulTextOffset = soulText.pixelOffset;
		newSoulTextOffset.x = smallKeyTexture.pixelInset.x - 17f;
		soulText.pixelOffset = newSoulTextOffset;
		
		Rect soulTextRect = soulText.GetScreenRect();
		
		// The soul text's left edge plus 9 and its vertical center plus 1 are turned from screen
		// space into a world point through the camera that draws above the UI.
		Vector3 newSoulPosition = aboveTheUiCamera.ScreenToWorldPoint(new Vector3(soulTextRect.x + 9f, soulTextRect.center.y + 1f, 0f));
		soul.transform.position = newSoulPosition;
		
		Vector3 newSoulLocalPosition = soul.transform.localPosition;
		newSoulLocalPosition.z = -2300f; // the Soul needs to be above everything else, except for the UI elements
		soul.transform.localPosition = newSoulLocalPosition;
		
		Vector2 newCoinTextOffset = coinText.pixelOffset;
		newCoinTextOffset.x = soulText.pixelOffset.x - soulTextRect.width - 11f;
		coinText.pixelOffset = newCoinTextOffset;
		
		Rect coinTextRect = coinText.GetScreenRect();
		
		Rect newCoinTexturePixelInset = coin.pixelInset;
		newCoinTexturePixelInset.x = coinText.pixelOffset.x - coinTextRect.width - 7f;
		coin.pixelInset = newCoinTexturePixelInset;
		
		Rect newSmallKeyBackgroundPixelInset = smallKeyBackground.pixelInset;
		// Background width is taken from the coin icon's x, so it grows as wider counts push the
		// row further left.
		newSmallKeyBackgroundPixelInset.width = coin.pixelInset.x - 11f;
		smallKeyBackground.pixelInset = newSmallKeyBackgroundPixelInset;
	}
	
	public void Update () {
		UpdateSizes();
	}
	
	public void SetInstructionText (string newText) {
		instructionsText.text = newText;
		
		// With one hero the box keeps its placement and takes a negative width of the text width
		// plus 20, so it extends left from its anchor. With more heroes, text and box are moved to
		// the top-left and given a positive width.
		if (hero.ui.gameInfo.heroes.Count == 1) {
			Rect newInstructionsBackgroundPixelInset = instructionsBackground.pixelInset;
			newInstructionsBackgroundPixelInset.width = -instructionsText.GetScreenRect().width - 20;
			instructionsBackground.pixelInset = newInstructionsBackgroundPixelInset;
		}
		else {
			instructionsText.anchor = TextAnchor.LowerLeft;
			instructionsText.alignment = TextAlignment.Left;
			
			Vector3 newInstructionsTextPosition = instructionsText.transform.localPosition;
			// GUIText transforms use viewport coordinates, so (0, 1) puts the text at the screen's
			// top-left corner; the pixel offset then moves it 20 right and 35 down.
			newInstructionsTextPosition.x = 0f;
			newInstructionsTextPosition.y = 1;
			instructionsText.transform.localPosition = newInstructionsTextPosition;
			
			Vector2 newInstructionsTextPixelOffset = instructionsText.pixelOffset;
			newInstructionsTextPixelOffset.x = 20f;
			newInstructionsTextPixelOffset.y = -35f;
			instructionsText.pixelOffset = newInstructionsTextPixelOffset;
			
			Rect newInstructionsBackgroundPixelInset = instructionsBackground.pixelInset;
			newInstructionsBackgroundPixelInset.width = instructionsText.GetScreenRect().width + 20;
			instructionsBackground.pixelInset = newInstructionsBackgroundPixelInset;
			
			Vector3 newInstructionsBackgroundPosition = instructionsBackground.transform.localPosition;
			newInstructionsBackgroundPosition.x = 0f;
			newInstructionsBackgroundPosition.y = 0f;
			instructionsBackground.transform.localPosition = newInstructionsBackgroundPosition;
			
			Rect newInstructionsBackgroundPixelInset2 = instructionsBackground.pixelInset;
			newInstructionsBackgroundPixelInset2.x = 10;
			newInstructionsBackgroundPixelInset2.y = -43;
			instructionsBackground.pixelInset = newInstructionsBackgroundPixelInset2;
		}
		
		instructionsText.gameObject.SetActive(true);
	}
	
	public static void UpdateSoulText (Hero newHero) {
		if (newHero != null && newHero.ui != null) {
			// The leading spaces keep the numbers clear of the soul object, which UpdateSizes
			// places near the text's left edge.
			newHero.ui.collectablesText.soulText.text = "      " + NumberHelper.NumberFormat(newHero.souls) + " / " + NumberHelper.NumberFormat(newHero.maxSouls);
		}
	}
	
	public static void UpdateCoinText (Hero newHero) {
		newHero.ui.collectablesText.coinText.text = NumberHelper.NumberFormat(newHero.coins);
	}
}
