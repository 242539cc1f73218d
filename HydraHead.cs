/*
 * Runs one hydra head's spit attack as a timed loop and turns the head toward the hero every
 * frame. VomitPhase1 opens the jaw and calls VomitPhase2. VomitPhase2 launches a vomit projectile
 * and schedules VomitPhase3, which closes the jaw and schedules VomitPhase1 again. Every delay is
 * multiplied by hydra.attackSpeed, so with attackSpeed 1 one round takes about 2.3 to 3.3 seconds.
 */
using UnityEngine;

public class HydraHead : MonoBehaviour
{
	public Hydra hydra;
	public GameObject headSpot;
	public GameObject vomitSpawnPoint;
	public GameObject vomitPrefab;
	public HydraJaw jaw;
	public AudioSource vomitSound;
	public bool canVomit;
	public AudioSource hitSound;
	public HydraHeadMover[] headMovers;
	public GameObject nosePoint;
	public AudioSource deathSound;
	public GameObject lookAtHelper;

	public void Start ()
	{
		// Start and OnEnable both run on first activation, so each clears pending calls first to
		// keep only one loop running.
		CancelInvoke();
		Invoke("VomitPhase1", Random.Range(0.6f, 2.5f) * hydra.attackSpeed);
	}

	public void Update ()
	{
		LookAtHero();
	}

	public void VomitPhase1 ()
	{
		// When canVomit is false nothing is rescheduled, so the loop stays stopped until something
		// invokes VomitPhase1 again.
		if (canVomit)
		{
			jaw.OpenJaw(0.2f * hydra.attackSpeed);
			jaw.spitSplash.Emit(Random.Range(25, 36));
			VomitPhase2();
		}
	}

	public void VomitPhase2 ()
	{
		HydraVomit hv = ((GameObject)Instantiate(vomitPrefab, vomitSpawnPoint.transform.position, Quaternion.identity)).GetComponent<HydraVomit>();
		hv.Init(hydra.hero);
		hydra.hero.levelCreator.AddToCurrentLevel(hv.gameObject);

		hv.damage = transform.parent.GetComponent<Hydra>().baseDamage;

		Invoke("VomitPhase3", 0.3f * hydra.attackSpeed);

		vomitSound.pitch = Random.Range(0.85f, 1.15f);
		hydra.hero.ui.vm.PlaySoundEffect(vomitSound);
	}

	public void VomitPhase3 ()
	{
		jaw.CloseJaw(0.35f * hydra.attackSpeed);
		Invoke("VomitPhase1", Random.Range(2f, 3f) * hydra.attackSpeed);
	}

	public void LookAtHero()
	{
		lookAtHelper.transform.LookAt(hydra.hero.transform.position);
		// After LookAt, the helper's X angle is its pitch toward the hero, and it becomes the
		// head's Z roll in the 2D plane.
		transform.rotation = Quaternion.Euler(0f, 0f, lookAtHelper.transform.eulerAngles.x);
	}

	public void OnDisable ()
	{
		CancelInvoke();
	}

	public void OnEnable()
	{
		CancelInvoke();
		Invoke("VomitPhase1",  Random.Range(0.6f, 2.5f) * hydra.attackSpeed);
	}
}
