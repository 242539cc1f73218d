/*
 * Jitters this object's local X and Y around zero with a strength that eases from 0.2 to nothing
 * over half a second, then turns itself off.
 */
using UnityEngine;

public class LocalCoopSetupCameraShaker : MonoBehaviour {
	
	public SmoothStepHelper ssh;
	
	public void Shake(){
		ssh = SmoothStepHelper.CreateWithDuration(.5f);
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Update needs ssh set, which Shake does before enabling; X spans double the range, so
		// about ±0.4 at the start.
		float shakeMagnitude = Mathf.SmoothStep(.2f, 0, ssh.GetPercentage());
		
		float newX = Random.Range(-shakeMagnitude, shakeMagnitude) * 2;
		float newY = Random.Range(-shakeMagnitude, shakeMagnitude);
		
		Vector3 v = transform.localPosition;
		v.x = newX;
		v.y = newY;
		transform.localPosition = v;
			
		if(ssh.IsDone())
			enabled = false;
	}
}
