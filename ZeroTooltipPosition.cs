using UnityEngine;

public class ZeroTooltipPosition : MonoBehaviour
{
	// Start is called before the first frame update
	public void Start()
	{
		// Only x and y are zeroed; local z is kept.
		Vector3 newPos = transform.localPosition;
		newPos.x = 0;
		newPos.y = 0;
		transform.localPosition = newPos;
	}
}
