using UnityEngine;

/// <summary>
/// Makes the cutscene's current speaker hop on the spot while their line is being typed.
/// </summary>
public class CutsceneRigidbodyJumper : MonoBehaviour
{
	public Cutscene cutscene;
	public Rigidbody2D rigidbodyToJump;
	public float jumpForce = 60f;

	public void Awake()
	{
		cutscene = GetComponent<Cutscene>();
	}

	public void SetRigidbody(Rigidbody2D newRigidbody)
	{
		rigidbodyToJump = newRigidbody;
	}

	/// <summary>
	/// A hop starts only from standing, so each one lands before the next.
	/// </summary>
	public void Update()
	{
		if (rigidbodyToJump != null && cutscene.isWritingDialogue && rigidbodyToJump.velocity.y == 0f)
		{
			rigidbodyToJump.AddForce(new Vector2(0f, jumpForce));
		}
	}
}
