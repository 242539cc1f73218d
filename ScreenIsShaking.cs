/*
 * Jitters the camera container for a quarter second after BeginShaking is called, then disables
 * itself until the next call.
 */
using UnityEngine;

public class ScreenIsShaking : MonoBehaviour {

	public float endTime;
	public CameraContainer cameraContainer;

    public void Start() {
        if (cameraContainer == null) {
            cameraContainer = GameObject.FindGameObjectWithTag("CameraContainer").GetComponent<CameraContainer>();
        }
    }

	public void BeginShaking () {
		endTime = Time.time + 0.25f;
		GetComponent<ScreenIsShaking>().enabled = true;
	}

	public void LateUpdate () {
		// While the time scale is zero the component neither shakes nor disables itself, so a
		// pause leaves it enabled until play resumes.
		if (Time.timeScale > 0) {
			if (Time.time <= endTime) {
				
				float f = 0.05f;
				cameraContainer.transform.position += new Vector3(Random.Range(-f, f), Random.Range(-f, f));
				
			} else {
				
				GetComponent<ScreenIsShaking>().enabled = false;
				
			}
		}
	}
}
