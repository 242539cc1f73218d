/*
 * Bobs a chest's item up and down. Each SetMovement call starts an eased move of duration 2
 * between local heights 1.7 and 1.8, flipping direction. Update applies it every frame and
 * restarts it when done. SetMovement must run before the first Update, since Update reads ssh.
 */
using UnityEngine;

public class TreasureChestContents : MonoBehaviour
{

	public SmoothStepHelper ssh;
	public bool movingUp;
	public float yA;
	public float yB;
	public bool containsShield;
	public bool containsOutfit;
	public bool containsHeadgear;
	public float yOffset;

	public void SetMovement()
	{
		ssh = SmoothStepHelper.CreateWithDuration(2);

		if (movingUp)
		{
			yA = 1.7f;
			yB = 1.8f;
			movingUp = false;
		}
		else
		{
			yA = 1.8f;
			yB = 1.7f;
			movingUp = true;
		}


		// Re-enables this component so Update resumes if it was disabled.
		if (!GetComponent<TreasureChestContents>().enabled)
			GetComponent<TreasureChestContents>().enabled = true;
	}

	// Update is called once per frame
	public void Update()
	{
		Vector3 newPos = transform.localPosition;
		newPos.y = Mathf.SmoothStep(yA, yB, ssh.GetPercentage());
		transform.localPosition = newPos;

		// A shield sits 2.3 lower, else an outfit 1.5 lower, then yOffset is added, e.g. shield,
		// height 1.7, yOffset 0.5 gives -0.1.
		if (containsShield)
			transform.localPosition -= new Vector3(0, 2.3f);
		else if (containsOutfit)
			transform.localPosition -= new Vector3(0, 1.5f);

		transform.localPosition += new Vector3(0, yOffset);
		if (ssh.IsDone())
			SetMovement();
	}
}
