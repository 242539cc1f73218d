/*
 * Flashes a red overlay by easing its alpha from aStart to zero over two seconds, then
 * deactivating the object.
 */
using UnityEngine;

public class DamageIndicator : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public GUITexture redTexture;
	public float aStart;
	
	public void Indicate()
	{
		// A zero aStart counts as unset and gets the default.
		if(aStart == 0)
		{
			aStart = 0.6431373f;
		}
		
		ssh = SmoothStepHelper.CreateWithDuration(2.0f);
		Color oldColor = redTexture.color;
		oldColor.a = aStart;
		redTexture.color = oldColor;
		gameObject.SetActive(true);
	}
	
	public void Update()
	{
		Color oldColor = redTexture.color;
		oldColor.a = Mathf.SmoothStep(aStart, 0, ssh.GetPercentage());
		redTexture.color = oldColor;
		
		if(ssh.IsDone())
		{
			gameObject.SetActive(false);
		}
	}
}
