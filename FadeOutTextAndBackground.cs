using UnityEngine;

/// <summary>
/// Fades the objective text and its background to clear over duration. The object stays on, so
/// the next HeroCollectablesInstructions.ChangeBackgroundFromBlueToBlack shows it again.
/// </summary>
public class FadeOutTextAndBackground : MonoBehaviour {
	public float duration = 1f;
	GUIText text;
	GUITexture background;
	float textAlpha;
	float backgroundAlpha;
	SmoothStepHelper ssh;

	// source is the object asking for the fade; a fade already running is not restarted.
	public static void ApplyToGameObject(GameObject textObject, GameObject source) {
		if (textObject.GetComponent<FadeOutTextAndBackground>() == null) {
			textObject.AddComponent<FadeOutTextAndBackground>();
		}
	}

	void Start() {
		text = GetComponent<GUIText>();
		background = GetComponent<HeroCollectablesInstructions>().background;
		textAlpha = text.color.a;
		backgroundAlpha = background.color.a;
		ssh = SmoothStepHelper.CreateWithDuration(duration);
	}

	void Update() {
		float p = ssh.GetPercentage();
		Color color = text.color;
		color.a = Mathf.SmoothStep(textAlpha, 0f, p);
		text.color = color;
		color = background.color;
		color.a = Mathf.SmoothStep(backgroundAlpha, 0f, p);
		background.color = color;
		if (ssh.IsDone()) {
			Destroy(this);
		}
	}
}
