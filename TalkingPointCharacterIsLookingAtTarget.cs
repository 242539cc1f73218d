using UnityEngine;

/// <summary>
/// On a talking point: while its character speaks, the character turns to face the line's look
/// target.
/// </summary>
public class TalkingPointCharacterIsLookingAtTarget : MonoBehaviour
{
	public TalkingPoint talkingPoint;
	public ObjectIsFlipping character;

	public void Awake()
	{
		talkingPoint = GetComponent<TalkingPoint>();
		character = transform.parent.GetComponent<ObjectIsFlipping>();
		enabled = false;
	}

	public void Update()
	{
		if (talkingPoint.lookAtTarget != null && character != null)
		{
			character.FlipTowardsX(talkingPoint.lookAtTarget.transform.position.x);
		}
	}
}
