/*
 * Gives each big gem a random sprite drawn from the level creator's shared pool and takes that
 * sprite out of the pool, so gems drawn later pick from what is left. Once the pool is empty a gem
 * keeps its editor-assigned sprite and only a warning is logged. PlaceIntoHolder reparents the gem
 * and fits it to the holder.
 */
using UnityEngine;

public class BigGem : MonoBehaviour {
	
	// Public object references that are set within the editor.
	public SpriteRenderer spriteRenderer;
	public SpriteRenderer glow;
	
	// Sprites
	public Sprite blue;
	public Sprite gold;
	public Sprite green;
	public Sprite lime;
	public Sprite magenta;
	public Sprite orange;
	public Sprite pink;
	public Sprite purple;
	public Sprite red;
	public Sprite turquoise;
	
	// Glow colors
	public Color blueGlow;
	public Color goldGlow;
	public Color greenGlow;
	public Color limeGlow;
	public Color magentaGlow;
	public Color orangeGlow;
	public Color pinkGlow;
	public Color purpleGlow;
	public Color redGlow;
	public Color turquoiseGlow;
	
	public LevelCreator levelCreator;
	
	public void Start () {
		levelCreator = LevelCreator.GetLevelCreator();
		if (levelCreator.bigGemSpritesAvailable.Count > 0) {
			this.spriteRenderer.sprite = levelCreator.bigGemSpritesAvailable[Random.Range(0, levelCreator.bigGemSpritesAvailable.Count)];
			// Removing the drawn sprite is what stops later gems from picking it, since every gem
			// draws from this one list.
			levelCreator.bigGemSpritesAvailable.Remove(this.spriteRenderer.sprite);
		} else {
			Debug.LogWarning("Ran out of Big Gem colours to use!");
		}
	}
	
	public void PlaceIntoHolder (GameObject holder) {
		// Parenting comes first, so the position and scale below are relative to the holder.
		this.transform.parent = holder.transform;
		this.transform.localPosition = new Vector3(0.0f, 0.09f, 0.0f);
		this.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
	}

}
