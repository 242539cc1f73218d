/*
 * Schedules the ball's destruction 3 s after its renderer leaves the screen.
 */
using UnityEngine;

public class FireMageFlameBallVisibilityHelper : MonoBehaviour
{
    public FireMageFlameBall ball;

    public void OnBecameInvisible()
    {
        this.ball.Invoke("DestroyGameObject", 3f);
    }
}
