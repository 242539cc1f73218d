/*
 * Draws a screen-space health bar over a creature using two GUITextures cloned from one prefab.
 * The front bar is sized by health, and a translucent back bar is drawn at full width. Start
 * creates both under the UI's health bar parent. LateUpdate turns the collider's world width into
 * pixels each frame and places both bars at the creature's screen point. Enabling, disabling and
 * destroying this component are mirrored on both textures.
 */
using UnityEngine;

public class CreatureHealthBar : MonoBehaviour {

	public BoxCollider2D coll;
	public GUITexture texture;
	public GUITexture backTexture;
	public Creature creature;
	public float worldWidth;
	
	public void Start()
	{
		Hero hero = Hero.GetHero();
		texture = ((GameObject)Instantiate(hero.ui.prefabMaster.creatureHealthBarGuiTexture)).GetComponent<GUITexture>();
		texture.transform.parent = hero.ui.creatureHealthBars;
		Vector3 pos = texture.transform.localPosition;
		pos.z = -1;
		texture.transform.localPosition = pos;
		// Taking the absolute x scale keeps the width positive for a flipped creature.
		worldWidth = coll.size.x * Mathf.Abs(transform.lossyScale.x);
		backTexture = (GUITexture)Instantiate(texture);
		Color colorBack = backTexture.color;
		colorBack.a = 0.23529411764705882352941176470588f;
		backTexture.color = colorBack;
		Vector3 posBack = backTexture.transform.localPosition;
		posBack.z = -2;
		backTexture.transform.localPosition = posBack;
	}
	
	public void LateUpdate()
	{
		// Pixel width is measured by projecting two points that are worldWidth apart on x.
		float width = Camera.main.WorldToScreenPoint(new Vector3(worldWidth, 0, 0)).x - Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0)).x;
      	Rect pixelInsetRect = texture.pixelInset;
      	// Multiplying by 1.0f forces float division, so 30 of 120 health gives a quarter-width
      	// bar.
      	pixelInsetRect.width = width * (creature.health / (creature.maxHealth * 1.0f));
		texture.pixelInset = pixelInsetRect;
      	Vector3 point = Camera.main.WorldToScreenPoint(transform.position);
      	pixelInsetRect = texture.pixelInset;
      	pixelInsetRect.x = point.x - (width * 0.5f);
	    pixelInsetRect.y = point.y;
		texture.pixelInset = pixelInsetRect;
		pixelInsetRect = backTexture.pixelInset;
		pixelInsetRect.width = width;
		pixelInsetRect.x = texture.pixelInset.x;
		pixelInsetRect.y = texture.pixelInset.y;
		backTexture.pixelInset = pixelInsetRect;
	}
	
	public void OnDestroy()
	{
		if (texture != null)		{
			Destroy(texture.gameObject);
		}
		if (backTexture != null)		{
			Destroy(backTexture.gameObject);
		}
	}
	
	public void OnDisable()
	{
		if (texture != null)		{
			texture.gameObject.SetActive(false);
		}
		if (backTexture != null)		{
			backTexture.gameObject.SetActive(false);
		}
	}
	
	public void OnEnable()
	{
		if (texture != null)		{
			texture.gameObject.SetActive(true);
		}
		if (backTexture != null)		{
			backTexture.gameObject.SetActive(true);
		}
	}
}
