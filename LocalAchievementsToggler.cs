using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class LocalAchievementsToggler: MonoBehaviour
{	
	void Awake()
	{
		#if !DORRENOR_LOCALACHIEV
		this.gameObject.SetActive(false);
		#endif
	}
}
