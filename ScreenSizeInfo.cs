/*
 * Stores the startup screen width and height in static fields that survive scene loads, plus a
 * static flag that this class only ever sets to true.
 */
using UnityEngine;

public class ScreenSizeInfo : MonoBehaviour {

	public static int mobileScreenMaxWidth;
	public static int mobileScreenMaxHeight;
	public static bool mobileScreenHasBeenHalved;

    public void Awake() {
		DontDestroyOnLoad(gameObject);
		mobileScreenMaxWidth = Screen.width;
		mobileScreenMaxHeight = Screen.height;
    }

	public void SetMobileScreenHasBeenHalvedToTrue() {
		mobileScreenHasBeenHalved = true;
	}
}
