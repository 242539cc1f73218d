using UnityEngine;

// Times a step on game time: GetPercentage runs 0..1 from startTime to endTime (callers smooth it).
public class SmoothStepHelper {
	public float startTime;
	public float endTime;
	public float duration;

	public static SmoothStepHelper CreateWithDuration(float duration) {
		SmoothStepHelper ssh = new SmoothStepHelper();
		ssh.duration = duration;
		ssh.startTime = Time.time;
		ssh.endTime = ssh.startTime + duration;
		return ssh;
	}

	public float GetPercentage() {
		return endTime > startTime ? Mathf.Clamp01((Time.time - startTime) / (endTime - startTime)) : (IsDone() ? 1f : 0f);
	}

	public bool IsDone() {
		return Time.time >= endTime;
	}

	public float ExtendDuration(float extraTime) {
		duration += extraTime;
		endTime += extraTime;
		return endTime;
	}
}
