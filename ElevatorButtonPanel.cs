/*
 * Drives one elevator trip when a hero uses the panel. Activate closes the door on the side where
 * the elevator sits, parents every hero to the elevator so they ride along, and disables the panel
 * collider. It then uses Invoke to schedule PlayStartMovingSound after 0.5 seconds and StartMoving
 * after 1.1 seconds. StartMoving creates the SmoothStepHelper and enables this component so that
 * Update runs. Update eases the elevator between its two stored heights, and when the helper
 * finishes it unparents the heroes, opens the door on the arrival side, flips elevator.isUp and
 * disables itself again.
 */
using UnityEngine;

public class ElevatorButtonPanel : MonoBehaviour
{
	public Hero hero;
    public Elevator elevator;
    public SmoothStepHelper ssh;
    public Vector3 elevatorOrigPosition;
    public Vector3 elevatorTargetPosition;
    public SpriteRenderer glow;

	public void Awake()
	{
		hero = Hero.GetHero();
        elevatorOrigPosition = elevator.transform.position;
        // Update moves from the original position to this one while elevator.isUp is true, so the
        // original position acts as the upper stop and this one, 54 units lower, as the bottom
        // stop.
        elevatorTargetPosition = elevatorOrigPosition + new Vector3(0, -54f, 0);
	}
	
	public void Activate(Hero newHero)
	{
		hero = newHero;
		
		hero.ui.combatLog.AddEntry("<color=#ebebc6>You activated the elevator.</color>");
        elevator.topDoor.playSound = true;
        elevator.bottomDoor.playSound = true;
        // Only the door at the current stop closes here; Update opens the opposite door on
        // arrival.
        if (elevator.isUp)
        {
            elevator.topDoor.Close();
        }
        else
        {
            elevator.bottomDoor.Close();
        }
        hero.transform.parent = elevator.transform;
        // The other heroes are moved onto the activating hero before they are parented, so they
        // all ride together.
        foreach (Hero h in hero.ui.gameInfo.heroes)
        {
            if (h != hero)
            {
                h.transform.position = hero.transform.position;
                h.transform.parent = elevator.transform;
            }

        }
        // With the collider off, the panel can't be activated again mid-trip; Update re-enables it
        // on arrival.
        GetComponent<BoxCollider2D>().enabled = false;

		hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
        glow.gameObject.SetActive(true);
        // Invoke finds these methods by name, so renaming either method silently breaks the trip.
        Invoke("PlayStartMovingSound", 0.5f);
        Invoke("StartMoving", 1.1f);
	}

    public void PlayStartMovingSound()
    {
        hero.ui.vm.PlaySoundEffect(elevator.startSound);
    }

    public void StartMoving()
    {
        ssh = SmoothStepHelper.CreateWithDuration(2.5f);
        foreach (Hero h in hero.ui.gameInfo.heroes)
        {
            h.vibrator.AddVibration(0.2f, 2.5f);
        }
        elevator.sparksBottom.enableEmission = true;
        elevator.sparksBottom.Play();
        elevator.sparksTop.enableEmission = true;
        elevator.sparksTop.Play();

        hero.ui.vm.PlaySoundEffect(elevator.movingSound);
        // Enabling the component starts Update, which reads the helper created above on every
        // frame.
        GetComponent<ElevatorButtonPanel>().enabled = true;
    }

    public void Update()
    {
        if (elevator.isUp)
        {
            Vector3 newPosition = elevator.transform.position;
            // With isUp true, y eases from the original height down to 54 units lower as the
            // percentage goes from 0 to 1.
            newPosition.y = Mathf.SmoothStep(elevatorOrigPosition.y, elevatorTargetPosition.y, ssh.GetPercentage());
            elevator.transform.position = newPosition;
        }
        else
        {
            Vector3 newPosition = elevator.transform.position;
            newPosition.y = Mathf.SmoothStep(elevatorTargetPosition.y, elevatorOrigPosition.y, ssh.GetPercentage());
            elevator.transform.position = newPosition;
        }
        if (ssh.IsDone())
        {
            foreach (Hero h in hero.ui.gameInfo.heroes)
            {
                h.transform.parent = null;
                h.ShakeScreen();
            }
            if (elevator.isUp)
            {
                elevator.bottomDoor.Open();
                // isUp flips only here, after arrival, so Update reads the pre-trip direction for
                // the whole move.
                elevator.isUp = false;
            }
            else
            {
                elevator.topDoor.Open();
                elevator.isUp = true;
            }
            // Continuous sparks stop, and a final burst of 100 particles per system marks the
            // landing.
            elevator.sparksBottom.enableEmission = false;
            elevator.sparksTop.enableEmission = false;
            elevator.sparksBottom.Emit(100);
            elevator.sparksTop.Emit(100);
            elevator.movingSound.Stop();
            hero.ui.vm.PlaySoundEffect(elevator.endSound);
            glow.gameObject.SetActive(false);
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<ElevatorButtonPanel>().enabled = false;
        }
    }
}
