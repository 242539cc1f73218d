using UnityEngine;

/// <summary>
/// Added to a monster by a hit: it flinches for 0.3 seconds, then this component removes itself.
/// </summary>
public class MonsterIsFlinching : MonoBehaviour
{
	public void Start()
	{
		GetComponent<Monster>().isFlinching = true;
		Invoke("StopFlinching", 0.3f);
	}

	public void StopFlinching()
	{
		GetComponent<Monster>().isFlinching = false;
		Destroy(this);
	}
}
