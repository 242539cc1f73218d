using UnityEngine;

public class AndroidToggler : MonoBehaviour
{
    void Awake()
    {
	#if !UNITY_ANDROID
	this.gameObject.SetActive(false);
	#endif
    }
}
