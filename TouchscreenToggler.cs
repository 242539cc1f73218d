using UnityEngine;

public class TouchscreenToggler: MonoBehaviour
{
	void Awake()
	{
		#if !DORRENOR_TOUCHSCREEN
		this.gameObject.SetActive(false);
		#endif
	}
}
