using UnityEngine;

/// <summary>
/// Walks the monster the way it faces at baseMoveSpeed (half with icicles). At a wall
/// (monsterBodyCheck inside a Default-layer collider) or a ledge (futureFloorCheck over nothing)
/// it stops, turns round after a short pause and walks on. isTurning marks a pending turn;
/// the monster scripts stop one with isTurning = false and CancelInvoke.
/// </summary>
public class MonsterIsPatrolling : MonoBehaviour
{
	public Monster monster;
	public bool isTurning;

	public void Awake()
	{
		monster = GetComponent<Monster>();
	}

	public void Update()
	{
		if (monster.monsterIsStunned.isStunned) {
			return;
		}

		if (Physics2D.OverlapPoint(monster.monsterBodyCheck.transform.position, 1) != null ||
			Physics2D.OverlapPoint(monster.futureFloorCheck.transform.position, 1) == null) {
			enabled = false;
			isTurning = true;
			Invoke("Turn", Random.Range(0.5f, 1f));
			return;
		}

		float direction = (transform.localScale.x >= 0) ? 1f : -1f;
		float speed = monster.iciclesAreActive ? monster.baseMoveSpeed * 0.5f : monster.baseMoveSpeed;
		transform.position += new Vector3(direction * speed * Time.deltaTime, 0f, 0f);
	}

	public void Turn()
	{
		float direction = (transform.localScale.x >= 0) ? 1f : -1f;
		GetComponent<ObjectIsFlipping>().FlipTowardsX(transform.position.x - direction);
		// Walks on once the flip has finished, so the checks face the new way.
		Invoke("WalkOn", ObjectIsFlipping.monsterDuration);
	}

	public void WalkOn()
	{
		isTurning = false;
		enabled = true;
	}
}
