/*
 * Turns on the device gyroscope and shows the y component of its attitude quaternion in this
 * object's Text every frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class GyroscopeInfo : MonoBehaviour {
	private void Start () {
		Input.gyro.enabled = true;
	}
	
	private void Update () {
		Text text = GetComponent<Text>();
		Quaternion quat = Input.gyro.attitude;
		text.text = quat.y.ToString();
	}
}
