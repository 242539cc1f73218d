/*
 * Progress timer read by polling: CreateWithDuration records start and end stamps, and
 * GetPercentage and IsDone compare the current real time against them.
 */
using UnityEngine;

// As SmoothStepHelper, but on real time, so it runs while Time.timeScale is 0.
public class SmoothStepHelperRealTime {
	public float startTime;
	public float endTime;

	public static SmoothStepHelperRealTime CreateWithDuration(float duration) {
		SmoothStepHelperRealTime ssh = new SmoothStepHelperRealTime();
		ssh.startTime = Time.realtimeSinceStartup;
		ssh.endTime = ssh.startTime + duration;
		return ssh;
	}

	public float GetPercentage() {
		// A zero or negative duration skips the division and gives 1 at once; otherwise, with
		// duration 2, one second in gives 0.5.
		return endTime > startTime ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / (endTime - startTime)) : (IsDone() ? 1f : 0f);
	}

	public bool IsDone() {
		return Time.realtimeSinceStartup >= endTime;
	}
}
