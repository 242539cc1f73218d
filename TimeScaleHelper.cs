using UnityEngine;

// Sets the game's time scale; the double-speed challenge runs every scale at twice the speed.
public static class TimeScaleHelper {
	public static void SetTimeScale(float timeScale) {
		Time.timeScale = ChallengeManager.Get().currentChallenge.type == ChallengeType.DoubleSpeedChallenge ? timeScale * 2f : timeScale;
	}
}
