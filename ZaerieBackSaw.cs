using UnityEngine;

public class ZaerieBackSaw : MonoBehaviour
{
	public SpriteRenderer sr;
	public float spinSpeed;

	// Update is called once per frame
	public void Update()
	{
		// Rotation is skipped while off-screen; spinSpeed is degrees per second.
		if (sr.isVisible)
			sr.transform.Rotate(new Vector3(0, 0, spinSpeed * Time.deltaTime));
	}
}
