using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen black overlay in or out between levels, driving both a SpriteRenderer and a
/// canvas Image so they always share one alpha.
/// </summary>
public class BigBlackScreenOverlay : MonoBehaviour {
    public static float duration = 0.7f;                        // Used when regular levels transition to each other.
    public static float quickCutsceneDuration = 0.528f;         // Used when cutscene levels transition to each other.

	public SmoothStepHelper ssh;
	public BigBlackScreenOverlayState state;
	public SpriteRenderer spriteRenderer;
	public Image canvasOverlay;
	public bool useCutsceneDuration;
	public Hero hero;
	
	public void Awake () {
		// Starts off opaque.
		Color c = this.canvasOverlay.color;
		c.a = 1.0f;
		this.canvasOverlay.color = c;
	}
	
	public void HideOverlay (Hero newHero) {
		// A quick restart leaves the overlay opaque; returning here also leaves the state, helper
		// and hero unchanged.
		if (GameObject.FindWithTag("QUICK_RESTART") != null) {
			Debug.Log("Not hiding black overlay because we just initiated a quick restart");
			return;
		}
		
		float d;
		if (useCutsceneDuration) { d = quickCutsceneDuration; } else { d = duration; }
	
		this.ssh = SmoothStepHelper.CreateWithDuration(d);
		this.state = BigBlackScreenOverlayState.HidingOverlay;
		this.hero = newHero;

		// Clears out any particles from the previous channel platform.
		foreach (Hero otherHero in this.hero.ui.gameInfo.heroes) {
			if (otherHero.iceWandFloatySparkles != null) {
				otherHero.iceWandFloatySparkles.Clear();
			}
		}
		
		// Push heroes soul groups back to spawn point from previous level.
		foreach (Hero otherHero in this.hero.ui.gameInfo.heroes) {
			foreach (SoulGroup soulGroup in otherHero.soulGroups) {
				soulGroup.transform.position = otherHero.soulGroupPoint.transform.position;
			}
		}
		
		this.gameObject.SetActive(true);
	}
	
	public void Update () {
		float percentage = this.ssh.GetPercentage();
		if (this.state == BigBlackScreenOverlayState.HidingOverlay) {
			// Fade-out SpriteRenderer (expanding render camera screens)
			Color c = this.spriteRenderer.color;
			c.a = Mathf.SmoothStep(1.0f, 0.0f, percentage);
			this.spriteRenderer.color = c;
			
			// Fade-out canvas image.
			Color c2 = this.canvasOverlay.color;
			// Copies the sprite's alpha rather than recomputing it, so the two layers cannot drift
			// apart.
			c2.a = this.spriteRenderer.color.a;
			this.canvasOverlay.color = c2;
			
			// Gradually increase sound effects volume when teleporting back to dungeon from level selection screen.
			if (PlayerPrefs.GetInt("enableSoundEffects") == 1) {		
				// Only the longer regular duration touches volume; cutscene transitions leave it
				// alone.
				if (ssh.duration > quickCutsceneDuration) {
					// Volume jumps straight back to 1 only while the level creator's own
					// AudioSource is silent.
					if (this.hero.levelCreator.GetComponent<AudioSource>().isPlaying == false) {
						AudioListener.volume = 1;
					}
				}
			}
			
			// Done
			if (this.ssh.IsDone()) {
				this.gameObject.SetActive(false);
			}
		} else if (this.state == BigBlackScreenOverlayState.ShowingOverlay) {
			// Fade-in SpriteRenderer (expanding render camera screens)
			Color c = this.spriteRenderer.color;
			c.a = Mathf.SmoothStep(0.0f, 1.0f, percentage);
			this.spriteRenderer.color = c;
			
			// Fade-in canvas image.
			Color c2 = this.canvasOverlay.color;
			c2.a = this.spriteRenderer.color.a;
			this.canvasOverlay.color = c2;
			
			// Gradually lower sound effects volume when teleporting to level selection screen.
			if (PlayerPrefs.GetInt("enableSoundEffects") == 1) {		
				if (ssh.duration > quickCutsceneDuration) {
					// Example: at 50% progress SmoothStep gives 0.5, so volume halves. Nothing in
					// Update restores it unless HideOverlay runs later.
					AudioListener.volume = Mathf.SmoothStep(1.0f, 0.0f, percentage);
				}
			}
		}
	}
	
	public void ShowOverlay () {
		float d;
		if (useCutsceneDuration) { d = quickCutsceneDuration; } else { d = duration; }
	
		this.ssh = SmoothStepHelper.CreateWithDuration(d);
		this.state = BigBlackScreenOverlayState.ShowingOverlay;
		this.gameObject.SetActive(true);
	}

}
