/*
 * Shows a room title card, either "Home" or "Room N", with an optional subtitle. Show picks the
 * text and colours from the current room container, sets every faded alpha to zero and starts a
 * one-second fade-in. Update eases the alphas each frame toward or away from the colour fields'
 * alphas. When the fade-in finishes, Hide is scheduled 1.8 seconds later for a 1.1-second
 * fade-out, after which the object deactivates. The component disables itself between phases, and
 * Show and Hide turn it back on.
 */
using UnityEngine;

public class BigRoomText : MonoBehaviour {
	
	public GUIText roomText;
	public GUIText roomTextShadow;
	public GUITexture roomTextBackground;
	public GUIText subtitle;
	public GUIText subtitleShadow;
	public GUITexture subtitleBackground;
	
	/// <summary>
	/// Chooses the fade direction in Update: true fades up to each colour field's alpha, false
	/// fades from it down to zero.
	/// </summary>
	public bool isShowing;
	public SmoothStepHelperRealTime ssh;	// Unaffected by Time.timeScale

	// Colours
	public Color roomTextColor;
	public Color roomTextShadowColor;
	public Color roomTextBackgroundColor;
	public Color subtitleColor;
	public Color subtitleShadowColor;
	public Color subtitleBackgroundColor;
	
	public LevelCreator levelCreator;
	
	public void Show () {
		if (this.levelCreator == null) { this.levelCreator = LevelCreator.GetLevelCreator (); }
		
		LevelCreatorRoom container = this.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>();
		
		// Room text
		int roomNumber = this.levelCreator.GetCurrentRoomNumber();
		// The subtitle is chosen here. A non-empty room name other than "Home" becomes the
		// subtitle, in that room's colours. Otherwise room 1 gets a fixed welcome line in white on
		// the room text background colour. Any other room hides the subtitle. For example, room 3
		// with an empty name shows "Room 3" and no subtitle.
		if (container.roomName == "Home") {
			this.roomText.text = container.roomName;
		} else {
			this.roomText.text = "Room " + roomNumber;
		}
		this.roomTextShadow.text = this.roomText.text;
		
		if (container.roomName.Length != 0 && container.roomName != "Home") {
			this.subtitle.text = container.roomName;
			this.subtitleColor = container.subtitleTextColor;
			
			this.subtitleShadow.text = this.subtitle.text;
			
			this.subtitleBackgroundColor = container.subtitleBackgroundColor;
			
			this.subtitle.gameObject.SetActive (true);
		} else if (roomNumber == 1) {
			// Welcome to the Dungeon message
			this.subtitle.text = "Welcome to the Dungeon";
			this.subtitleColor = Color.white;
			this.subtitleShadow.text = this.subtitle.text;
			this.subtitleBackgroundColor = this.roomTextBackgroundColor;
			this.subtitle.gameObject.SetActive(true);
		} else {
			this.subtitle.gameObject.SetActive(false);
		}
		
		// First make sure it's actually visible.
		this.roomText.color = this.roomTextColor;
		// Alpha starts at zero so the fade-in begins from invisible, whatever the text was left at
		// last time.
		Color c = this.roomText.color;
		c.a = 0;
		this.roomText.color = c;
		
		this.subtitle.color = this.subtitleColor;
		Color c2 = this.subtitle.color;
		c2.a = 0;
		this.subtitle.color = c2;
		
		this.subtitleBackground.color = this.subtitleBackgroundColor;
		Color c3 = this.subtitleBackground.color;
		c3.a = 0;
		this.subtitleBackground.color = c3;
		
		this.isShowing = true;
		// Enabling the component is needed because Update turns it off at the end of each fade.
		this.ssh = SmoothStepHelperRealTime.CreateWithDuration(1.0f);
		this.GetComponent<BigRoomText>().enabled = true;
		this.gameObject.SetActive(true);
	}
	
	public void Hide () {
		this.isShowing = false;
		// The fade-out starts from the full target alpha, not from the current alpha.
		this.ssh = SmoothStepHelperRealTime.CreateWithDuration(1.1f);
		this.GetComponent<BigRoomText>().enabled = true;
	}
	
	// FixedUpdate tends to happen more times than Update, and could therefore cause rounding errors when this is performed.
	public void Update () {
		// Each alpha is SmoothStep between zero and its target. With a target of 0.8, progress 0.5
		// gives 0.4.
		float percentage = this.ssh.GetPercentage();
		if (this.isShowing) {
			Color c = this.roomText.color;
			c.a = Mathf.SmoothStep(0.0f, this.roomTextColor.a, percentage);
			this.roomText.color = c;
			
			Color c2 = this.roomTextShadow.color;
			c2.a = Mathf.SmoothStep(0.0f, this.roomTextShadowColor.a, percentage);
			this.roomTextShadow.color = c2;
			
			Color c3 = this.roomTextBackground.color;
			c3.a = Mathf.SmoothStep(0.0f, this.roomTextBackgroundColor.a, percentage);
			this.roomTextBackground.color = c3;
			
			Color c4 = this.subtitle.color;
			c4.a = Mathf.SmoothStep(0.0f, this.subtitleColor.a, percentage);
			this.subtitle.color = c4;
			
			Color c5 = this.subtitleShadow.color;
			c5.a = Mathf.SmoothStep(0.0f, this.subtitleShadowColor.a, percentage);
			this.subtitleShadow.color = c5;
			
			Color c6 = this.subtitleBackground.color;
			c6.a = Mathf.SmoothStep(0.0f, this.subtitleBackgroundColor.a, percentage);
			this.subtitleBackground.color = c6;
		} else {
			Color c = this.roomText.color;
			c.a = Mathf.SmoothStep(this.roomTextColor.a, 0.0f, percentage);
			this.roomText.color = c;
			
			Color c2 = this.roomTextShadow.color;
			c2.a = Mathf.SmoothStep(this.roomTextShadowColor.a, 0.0f, percentage);
			this.roomTextShadow.color = c2;
			
			Color c3 = this.roomTextBackground.color;
			c3.a = Mathf.SmoothStep(this.roomTextBackgroundColor.a, 0.0f, percentage);
			this.roomTextBackground.color = c3;
			
			Color c4 = this.subtitle.color;
			c4.a = Mathf.SmoothStep(this.subtitleColor.a, 0.0f, percentage);
			this.subtitle.color = c4;
			
			Color c5 = this.subtitleShadow.color;
			c5.a = Mathf.SmoothStep(this.subtitleShadowColor.a, 0.0f, percentage);
			this.subtitleShadow.color = c5;
			
			Color c6 = this.subtitleBackground.color;
			c6.a = Mathf.SmoothStep(this.subtitleBackgroundColor.a, 0.0f, percentage);
			this.subtitleBackground.color = c6;
		}
		
		// After the fade-in, Hide runs 1.8 seconds later. Disabling the component in the meantime
		// freezes the alphas at full. After the fade-out, the whole object is hidden.
		if (this.ssh.IsDone()) {
			if (this.isShowing) {
				this.Invoke("Hide", 1.8f);
			} else {
				this.gameObject.SetActive(false);
			}
			this.GetComponent<BigRoomText>().enabled = false;
		}
	}
}
