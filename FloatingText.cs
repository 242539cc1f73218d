/*
 * Pooled pop-up text for damage, pickups and similar events. CreateFloatingText takes an instance
 * from the pool manager, attaches it to a physics anchor that it launches, and starts the text at
 * font size 1. Update then keeps the text on the anchor's screen position while the font grows to
 * its target size. After the chosen duration FadeOutText starts an alpha fade, and when the fade
 * ends the object goes back to the pool.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour 
{
	public static Color HeartColor = new Color(36.0f / 255.0f, 236.0f / 255.0f, 46.0f / 255.0f, 0.9f);
	public static Color KeyColor = new Color( 240.0f / 255.0f, 229.0f / 255.0f, 41.0f / 255.0f, 0.9f);
	public static Color CoinColor = new Color(255.0f / 255.0f, 239.0f / 255.0f, 88.0f / 255.0f, 0.9f);
	public static Color OgreBottleColor = new Color(179.0f / 255.0f, 114.0f / 255.0f, 218.0f / 255.0f, 0.9f);
	public static Color SoulColor = new Color(0f, 178.0f / 255.0f, 214.0f / 255.0f, 0.9f);
	public static Color ShrineColor = new Color(242.0f / 255.0f, 182.0f / 255.0f, 37.0f / 255.0f, 1);
	public GameObject rigidbodyPrefab;
	public GameObject anchor;
	public SmoothStepHelper ssh;
	public float duration;



	public SmoothStepHelper sshFontSize;
	public int properFontSize;

	public GUIText text;

	public bool fadingOut;

	public static int DefaultFontSize = 15;
	public static int CoinFontSize = 14;
	public static int EnemySlainFontSize = 18;
	public static int BlockedFontSize = 14;
	public static int DamageDealtFontSize = 14;
	public static int HealthReceivedFontSize = 17;
	public static int TreasureChestLootFontSize = 17;
	public static int StunnedFontSize = 19;
	public static int SmallKeyFontSize = 18;
	public static int SoulFontSize = 18;
	public static int WarningFontSize = 19;
	public static int HeroTookDamageFontSize = 17;
	public static int PotionConsumptionFontSize = 15;
    public static int ShrineSize = 18;

	public Color greenColor;
	public Color goldColor;
	public Color xpColor;
	public Color heartColor;
	public Color keyColor;
	public Color coinColor;
	public Color ogreBottleColor;
	public Color soulColor;

	public GUIText thisGuiText;

	public Rigidbody2D anchorRigidbody2D;

	public static void CreateFloatingText(Vector3 pos, string text, Color color, int fontSize, Hero hero)
	{
		FloatingText floatingText = hero.ui.poolManager.PutFloatingTextAtPosition(pos);

		// The anchor rigidbody is created only on first use. Pooled reuses move it and reactivate
		// it with zero velocity.
		if(floatingText.anchor == null)
		{
			floatingText.anchor = (GameObject)GameObject.Instantiate(floatingText.rigidbodyPrefab, pos, Quaternion.identity);
			floatingText.anchorRigidbody2D = floatingText.anchor.GetComponent<Rigidbody2D>();
		}
		else 
		{
			floatingText.anchor.transform.position = pos;
			if(!floatingText.anchor.gameObject.activeSelf)
			{
				floatingText.anchorRigidbody2D.velocity = Vector2.zero;
				floatingText.anchor.gameObject.SetActive(true);
			}
		}
		Vector3 position = floatingText.transform.position;
		position.z = -0.1f;
		floatingText.transform.position = position;
		floatingText.text.text = text;
		floatingText.text.color = color;
		// The text starts at size 1 and Update grows it to properFontSize over the first quarter
		// of the duration.
		floatingText.text.fontSize = 1;
		floatingText.properFontSize = fontSize;
		floatingText.Float();
	}

	public static string FormatDamageForText(int damageAmount)
	{
		// Damage shows negated: for example, 12 becomes "-12 Health".
		return (-damageAmount) + " Health";
	}

	public void Float()
	{
		fadingOut = false;

		// The anchor is moved under the text's parent so it survives alongside the text.
		anchor.transform.parent = transform.parent;
		transform.position = new Vector3(0, 0, -0.1f);

		float mag = UnityEngine.Random.Range(500f, 600f);
		
		// Large fonts, 18 and up, fly 1.3 times higher and last 0.8 seconds. Sizes of CoinFontSize
		// or less fly at 0.7 times the height and last 0.5 seconds. Everything else lasts 0.6
		// seconds, so size 17 grows for 0.15 seconds and starts fading at 0.6 seconds.
		if(properFontSize >= 18)
        {
			mag *= 1.3f;
			duration = 0.8f;
		}
		else if(properFontSize <= CoinFontSize)
		{
			mag *= 0.7f;
			duration = 0.5f;
		}
		else 
		{
			duration = 0.6f;	
		}

		sshFontSize = SmoothStepHelper.CreateWithDuration(duration * 0.25f);

		// The velocity is zeroed before the push so that each launch ignores any leftover motion.
		anchorRigidbody2D.velocity = Vector2.zero;
		anchorRigidbody2D.AddForce(new Vector2(UnityEngine.Random.Range(-125f, 125f), mag));
		Invoke("FadeOutText", duration);
	}

	public void Update()
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(anchor.transform.position);
        
        // The text follows the flying anchor by converting its world position to a screen pixel
        // offset every frame.
        thisGuiText.pixelOffset = new Vector2(screenPos.x, screenPos.y);
		text.fontSize = (int)Mathf.SmoothStep(1, properFontSize, sshFontSize.GetPercentage());

		if(fadingOut)
		{
			Color newColor = thisGuiText.color;
			newColor.a = Mathf.SmoothStep(1, 0, ssh.GetPercentage());
	
			thisGuiText.color = newColor;

			if(ssh.IsDone())
			{
				DestroyTextAndAnchor();
			}
		}
	}

	public void DestroyTextAndAnchor()
	{
        GetComponent<PooledObject>().AddToPool();
    }

	public void FadeOutText()
	{
		fadingOut = true;
		// The fade lasts 0.6 times the float duration, for example 0.36 seconds for a 0.6 second
		// text.
		ssh = SmoothStepHelper.CreateWithDuration(duration * 0.6f);
	}
}
