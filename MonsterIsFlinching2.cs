using UnityEngine;

/// <summary>
/// A hit tilts the monster's neck back for 0.3 seconds; isFlinching holds its neck and facing
/// meanwhile. A flinch during a flinch restarts the timer.
/// </summary>
public class MonsterIsFlinching2 : MonoBehaviour
{
	public void Flinch()
	{
		Monster monster = GetComponent<Monster>();
		monster.isFlinching = true;
		if (monster.neck != null) {
			Vector3 flinchRotation = monster.neck.transform.localEulerAngles;
			flinchRotation.z = 16.4f;
			monster.neck.transform.localEulerAngles = flinchRotation;
		}
		CancelInvoke();
		Invoke("StopFlinching", 0.3f);
	}

	public void StopFlinching()
	{
		Monster monster = GetComponent<Monster>();
		monster.isFlinching = false;
		if (monster.neck != null) {
			Vector3 normalRotation = monster.neck.transform.localEulerAngles;
			normalRotation.z = 0f;
			monster.neck.transform.localEulerAngles = normalRotation;
		}
	}
}
