/*
 * A state machine that swings the flail ball out, holds it fully extended and draws it back in,
 * while rotating the whole assembly. StartSpinning is the only entry from IdleIn, and it also
 * launches the knight toward the hero. Update then moves through GoingOut, SpinningMax and GoingIn
 * using smooth-step timers, and it disables the component once the ball is back at IdleIn. The
 * chain links are spaced along the ball's offset each frame, and a woosh plays each time the ball
 * sweeps down past a point near the hero.
 */
using UnityEngine;
using System.Collections.Generic;



public class FlailKnightBallSpinner : MonoBehaviour 
{
	public List<GameObject> links = new List<GameObject>();
	public FlailKnight knight;
	public FlailKnightBall ball;
	public FlailKnightBallSpinnerState state;

	public float rotationSpeed;

	public float duration;
	public float distance;

	public SmoothStepHelper ssh;

	public bool waitingToWoosh;
	public AudioSource spinStartSound;

	public void StartSpinning()
	{
		// Calls made during any other state are ignored, so the knight can call this every frame.
		if(state == FlailKnightBallSpinnerState.IdleIn)
		{
			ssh = SmoothStepHelper.CreateWithDuration(duration);
			state = FlailKnightBallSpinnerState.GoingOut;

			knight.hero.ui.vm.PlaySoundEffect(spinStartSound);
			enabled = true;
			// The jump target is a quarter of the way to the hero, or an eighth when icicles are
			// active. The velocity is chosen so the knight arrives there after airDuration.
			Vector3 pointToThrowAt = Vector3.Lerp(knight.transform.position, knight.hero.transform.position, knight.monster.iciclesAreActive ? 0.125f : 0.25f);
			Vector3 velocity = BaseballGrenade.GetDesiredVelocity(knight.transform.position, pointToThrowAt, knight.airDuration);
			knight.gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
		}
	}

	public void Update()
	{
		if(state != FlailKnightBallSpinnerState.IdleIn)
		{
			transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
		}
		switch (state) 
		{
			case FlailKnightBallSpinnerState.IdleIn:
				break;
			case FlailKnightBallSpinnerState.GoingOut:
				Vector3 ballGOIPos = ball.transform.localPosition;
				ballGOIPos.x = Mathf.SmoothStep(0, distance, ssh.GetPercentage());
				ball.transform.localPosition = ballGOIPos;
				if(ssh.IsDone())
				{
					state = FlailKnightBallSpinnerState.SpinningMax;
					// The ball holds at full reach for a random 0.5 to 1 second.
					ssh = SmoothStepHelper.CreateWithDuration(UnityEngine.Random.Range(0.5f, 1f));
				}
				break;
			case FlailKnightBallSpinnerState.SpinningMax:
				if(ssh.IsDone())
				{
					state = FlailKnightBallSpinnerState.GoingIn;
					// Retracting takes three quarters as long as extending.
					ssh = SmoothStepHelper.CreateWithDuration(duration * 0.75f);
				}
				break;
			case FlailKnightBallSpinnerState.GoingIn:
				Vector3 ballGII = ball.transform.localPosition;
				ballGII.x = Mathf.SmoothStep(distance, 0, ssh.GetPercentage());
				ball.transform.localPosition = ballGII;
				if(ssh.IsDone())
				{
					Vector3 ballPos = ball.transform.localPosition;
					ballPos.x = 0;
					ball.transform.localPosition = ballPos;
					state = FlailKnightBallSpinnerState.IdleIn;
					// Disabling the component stops Update until StartSpinning enables it again.
					enabled = false;
				}

				break;
		}
		int i = 0;
		// Link l sits at fraction l / count of the ball's offset. For example, 4 links with the
		// ball at x 2 land at 0, 0.5, 1 and 1.5, and the last link stays short of the ball.
		float yInterval = 1.0f / links.Count;
		for(int l = 0; l < links.Count; l++)
		{
			GameObject link = links[l];
			Vector3 linkPos = link.transform.localPosition;
			linkPos.x = Mathf.Lerp(0, ball.transform.localPosition.x, yInterval * i);
			link.transform.localPosition = linkPos;
			i++;
		}

		if(state != FlailKnightBallSpinnerState.IdleIn)
		{
			Vector3 middle = Vector3.Lerp(transform.position, knight.hero.transform.position, 0.25f);
			// The woosh plays once as the ball drops to or below the height a quarter of the way
			// toward the hero. It is re-armed only after the ball rises above that height again,
			// so it sounds once per revolution.
			if(waitingToWoosh)
			{
				if(ball.transform.position.y <= middle.y)
				{
					knight.hero.ui.vm.PlaySoundEffect(ball.wooshSound);
					waitingToWoosh = false;
				}
			}
			else 
			{
				if(ball.transform.position.y > middle.y)
				{
					waitingToWoosh = true;
				}
			}
		}
	}

}
