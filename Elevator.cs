/*
 * Holds references for an elevator: its top and bottom doors, button panel, up state, spark
 * effects and three sounds.
 */
using UnityEngine;

public class Elevator : MonoBehaviour 
{
    public ElevatorDoor topDoor;
    public ElevatorDoor bottomDoor;
    public ElevatorButtonPanel buttonPanel;
    public bool isUp;
    public ParticleSystem sparksTop;
    public ParticleSystem sparksBottom;
    public AudioSource movingSound;
    public AudioSource startSound;
    public AudioSource endSound;
}
