/*
 * A one-second pickup flash. Init registers it with the current level and schedules its
 * destruction after one second. Update fades the circle gradient's alpha from 0.3765 to 0 along a
 * smooth curve over that same second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoinPickupSparkles : MonoBehaviour {
	public SpriteRenderer circleGradient; // for the circle gradient
	public SmoothStepHelper circleSmoothHelper;

	public void Init(Hero newHero) {
		newHero.levelCreator.AddToCurrentLevel(gameObject);
		circleSmoothHelper = SmoothStepHelper.CreateWithDuration(1f);
		gameObject.SetActive(true);
		Invoke("DestroyThis", 1f);
	}
	
	public void Update() {
		Color color = circleGradient.color;
		color.a = Mathf.SmoothStep(0.3765f, 0, circleSmoothHelper.GetPercentage());
		circleGradient.color = color;
	}
	
	public void DestroyThis() {
		Destroy(gameObject);
	}
}
