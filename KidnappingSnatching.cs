/*
 * Animates ladyT being grabbed. Over 0.7 seconds it eases her local position, rotation and scale,
 * and both arm rotations, from their poses at Init to fixed end poses. It then turns on her tear
 * particles and disables itself. cutsceneController must be set before Init, and Init must run
 * before Update.
 */
using UnityEngine;

public class KidnappingSnatching : MonoBehaviour
{
	public Kidnapping cutsceneController;
	public NPC ladyT;
	public SmoothStepHelper ssh;
	public Vector3 ladyTOrigLocalPosition;
	public Vector3 ladyTEndLocalPosition;
	public Quaternion ladyTOrigLocalQ;
	public Quaternion ladyTEndLocalQ;
	public Vector3 ladyTOrigLocalScale;
	public Vector3 ladyTEndLocalScale;
	public Transform ladyTLeftArm;
	public Transform ladyTRightArm;
	public Quaternion ladyTLeftArmOrigLocalQ;
	public Quaternion ladyTRightArmOrigLocalQ;
	public Quaternion ladyTLeftArmEndLocalQ;
	public Quaternion ladyTRightArmEndLocalQ;
	
	public void Init()
	{
		ladyT = cutsceneController.ladyT;
		ladyTOrigLocalPosition = ladyT.transform.localPosition;
		ladyTEndLocalPosition = new Vector3(-0.2589474f, 0.4400871f, 0);
		ladyTOrigLocalQ = ladyT.transform.localRotation;
		// End rotations are captured by writing Euler angles to the transform and reading the
		// quaternion back.
		ladyT.transform.localEulerAngles = new Vector3(0,0,96.28f);
		ladyTEndLocalQ = ladyT.transform.localRotation;
		ladyTOrigLocalScale = ladyT.transform.localScale;
		// An x scale of -1 mirrors her by the end.
		ladyTEndLocalScale = new Vector3(-1,1,1);
		ladyTLeftArm = ladyT.transform.Find("Shoulders/LeftArm");
		ladyTRightArm = ladyT.transform.Find("Shoulders/RightArm");
		ladyTLeftArmOrigLocalQ = ladyTLeftArm.localRotation;
		ladyTRightArmOrigLocalQ = ladyTRightArm.localRotation;
		ladyTLeftArm.localEulerAngles = new Vector3(0,0,144.1152f);
		ladyTLeftArmEndLocalQ = ladyTLeftArm.localRotation;
		ladyTRightArm.localEulerAngles = new Vector3(0,0,100.0087f);
		ladyTRightArmEndLocalQ = ladyTRightArm.localRotation;
		// Her collider is switched off and not re-enabled here.
		ladyT.GetComponent<BoxCollider2D>().enabled = false;
		ssh = SmoothStepHelper.CreateWithDuration(0.7f);
		GetComponent<KidnappingSnatching>().enabled = true;
		// Running Update now, with progress near zero, writes the start pose back over the end
		// angles set above within the same frame.
		Update();
	}
	
	public void Update()
	{
		float p = ssh.GetPercentage();
		// SmoothStep eases the linear progress: p 0.5 stays 0.5, but p 0.25 becomes about 0.156.
		float pss = Mathf.SmoothStep(0,1,p);
		ladyT.transform.localPosition = Vector3.Lerp(ladyTOrigLocalPosition, ladyTEndLocalPosition, pss);
		ladyT.transform.localRotation = Quaternion.Lerp(ladyTOrigLocalQ, ladyTEndLocalQ, pss);
		ladyT.transform.localScale = Vector3.Lerp(ladyTOrigLocalScale, ladyTEndLocalScale, pss);
		ladyTLeftArm.localRotation = Quaternion.Lerp(ladyTLeftArmOrigLocalQ, ladyTLeftArmEndLocalQ, pss);
		ladyTRightArm.localRotation = Quaternion.Lerp(ladyTRightArmOrigLocalQ, ladyTRightArmEndLocalQ, pss);
		
		if(ssh.IsDone())
		{
			//turn on tears
			QuestGiver qg = ladyT.GetComponent<QuestGiver>();
			qg.kidnappingTearsLeftEye.enableEmission = true;
			qg.kidnappingTearsRightEye.enableEmission = true;
			GetComponent<KidnappingSnatching>().enabled = false;
		}
	}
}
