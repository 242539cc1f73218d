using UnityEngine;

/// <summary>
/// Where a character's speech comes from. Enabled while the character's line is being typed.
/// </summary>
public class TalkingPoint : MonoBehaviour
{
	public AudioSource vocalSource;
	public GameObject lookAtTarget;
}
