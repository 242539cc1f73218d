using UnityEngine;

/// <summary>
/// The flashing mark over a monster that spotted a hero: it follows the monster's red arrow
/// point, rises 0.2 units and is gone after one second.
/// </summary>
public class MonsterExclamation : MonoBehaviour
{
	public Monster monster;
	public SmoothStepHelper ssh;

	public void Start()
	{
		ssh = SmoothStepHelper.CreateWithDuration(1f);
		InvokeRepeating("Flash", 0.1f, 0.1f);
		Destroy(gameObject, 1f);
	}

	public void Update()
	{
		// A monster slain meanwhile leaves the mark where it is.
		if (monster != null) {
			transform.position = monster.redArrowPosition.transform.position + new Vector3(0f, 0.2f + Mathf.SmoothStep(0f, 0.2f, ssh.GetPercentage()), 0f);
		}
	}

	public void Flash()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.enabled = !sr.enabled;
	}
}
