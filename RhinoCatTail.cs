/*
 * Swings the parent transform back and forth between two fixed z rotations with eased motion,
 * reversing each time the timer finishes, and pauses while the sprite is off screen.
 */
using UnityEngine;

public class RhinoCatTail : MonoBehaviour{
	
	public SmoothStepHelper ssh;
	public float duration;
	public bool movingUp;
	public Quaternion qUp;
	public Quaternion qDown;
	
	public RhinoCatTail(){}
	
	public void Start(){
		// Both target rotations are captured by writing each z angle into the parent in turn,
		// which leaves the parent at the up pose.
		Vector3 a = transform.parent.localEulerAngles;
		a.z = 24.38f;
		transform.parent.localEulerAngles = a;
		qDown = transform.parent.localRotation;
		Vector3 b = transform.parent.localEulerAngles;
		b.z = -17.7f;
		transform.parent.localEulerAngles = b;
		qUp = transform.parent.localRotation;
		
		ChangeDirection();
		
		if(!GetComponent<SpriteRenderer>().isVisible){
			GetComponent<RhinoCatTail>().enabled = false;
		}
	}
	
	public void ChangeDirection(){
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		movingUp = movingUp?false:true;
	}
	
	public void Update(){
		if(movingUp){
			transform.parent.localRotation = Quaternion.Lerp(qDown, qUp, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
		}else{
			transform.parent.localRotation = Quaternion.Lerp(qUp, qDown, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
		}
		
		if(ssh.IsDone()){
			ChangeDirection();
		}
	}

	public void OnBecameInvisible(){
		GetComponent<RhinoCatTail>().enabled = false;
	}

	public void OnBecameVisible(){
		RhinoCatBoss rhinoCat = transform.parent.parent.GetComponent<RhinoCatBoss>();
		// Swinging only resumes if the grandparent has no boss component or that boss is still
		// alive.
		if(rhinoCat == null || rhinoCat.isAlive){
			GetComponent<RhinoCatTail>().enabled = true;
		}
	}
}
