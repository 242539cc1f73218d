/*
 * Animates one elevator door that slides between a closed height and an open height. InitOpen or
 * InitClosed must run first to derive both positions from the current transform. Open and Close
 * then start a 0.25 second SmoothStepHelper and enable the component. Update eases the y
 * coordinate until the helper is done, then emits sparks, updates isOpen and disables itself. The
 * playSound flag, which ElevatorButtonPanel sets before a trip, gates the sounds and the
 * vibration.
 */
using UnityEngine;

public class ElevatorDoor : MonoBehaviour
{
    public SmoothStepHelper ssh;
    public bool isOpening;
    public bool isOpen;
    public Vector3 closedPosition;
    public Vector3 openPosition;
    public AudioSource closedSound;
    public AudioSource openedSound;
    public ParticleSystem sparksOnClosed;
    public ParticleSystem sparksOnOpened;
    public Hero hero;
    public bool playSound;

    public void InitOpen()
    {
        // Closed is 1 unit above the placed position and open is 3 units above closed; for
        // example, a door placed at y 10 gets closed y 11 and open y 14.
        closedPosition = transform.position + new Vector3(0f, 1f, 0f);
        openPosition = closedPosition + new Vector3(0f, 3f, 0f);
        isOpen = true;
        transform.position = openPosition;
        // Update stays idle until Open or Close creates a helper.
        GetComponent<ElevatorDoor>().enabled = false;
    }

    public void InitClosed()
    {
        closedPosition = transform.position + new Vector3(0f, 1f, 0f);
        openPosition = closedPosition + new Vector3(0f, 3f, 0f);
        isOpen = false;
        transform.position = closedPosition;
        GetComponent<ElevatorDoor>().enabled = false;
    }

    public void Open()
    {
        isOpening = true;
        ssh = SmoothStepHelper.CreateWithDuration(0.25f);
        GetComponent<ElevatorDoor>().enabled = true;
        // Falls back to Hero.GetHero() when no hero has been assigned.
        if (hero == null)
        {
            hero = Hero.GetHero();
        }
        if (playSound)
        {
            hero.ui.vm.PlaySoundEffect(openedSound);
            foreach (Hero h in hero.ui.gameInfo.heroes)
            {
                h.vibrator.AddVibration(0.75f, 0.2f);
            }
        }
    }

    public void Close()
    {
        isOpening = false;
        ssh = SmoothStepHelper.CreateWithDuration(0.25f);
        GetComponent<ElevatorDoor>().enabled = true;
    }

    public void Update()
    {
        if (isOpening)
        {
            Vector3 newPosition = transform.position;
            newPosition.y = Mathf.SmoothStep(closedPosition.y, openPosition.y, ssh.GetPercentage());
            transform.position = newPosition;
        }
        else
        {
            Vector3 newPosition = transform.position;
            newPosition.y = Mathf.SmoothStep(openPosition.y, closedPosition.y, ssh.GetPercentage());
            transform.position = newPosition;
        }
        if (ssh.IsDone())
        {
            // isOpen still holds the state from before the move, so true here means the door has
            // just finished closing.
            if (isOpen)
            {
                if (hero == null)
                {
                    hero = Hero.GetHero();
                }
                if (playSound)
                {
                    hero.ui.vm.PlaySoundEffect(closedSound);
                }
                sparksOnClosed.Emit(20);
                isOpen = false;
            }
            else
            {
                sparksOnOpened.Emit(20);
                isOpen = true;
            }
            GetComponent<ElevatorDoor>().enabled = false;

        }
    }
}
