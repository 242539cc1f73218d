/*
 * Counts down secondsAllowed from Awake and shows minutes and seconds each frame, then sends
 * SlayFromDemo to the hero and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoManager : MonoBehaviour 
{
	public float secondsAllowed;
	public float expireTime;
	public GameObject heroObject;
	
	void Awake()
	{
		expireTime = Time.time + secondsAllowed;
	}
	
	void LateUpdate()
	{
		// Expiry is only checked once expireTime is at least 1.
		if(expireTime >= 1 && Time.time >= expireTime)
		{
			//Player Dies
			heroObject.SendMessage("SlayFromDemo");
			GetComponent<DemoManager>().enabled = false;
		}
		else
		{			
			//calculate seconds left and display time string
			float secondsLeft = expireTime - Time.time;
			int minutes = Mathf.FloorToInt(secondsLeft / 60);
			int seconds = Mathf.FloorToInt(secondsLeft - (60*minutes));
			string secondsString = seconds.ToString();
			// For example, 125.7 seconds left gives 2 minutes and 5 seconds, shown as 2:05.
			if(seconds < 10)
			{
				secondsString = "0" + seconds;
			}
			GetComponent<Text>().text = "DEMO\n<size=16>" + minutes + ":" + secondsString + "</size>";
		}
	}
}
