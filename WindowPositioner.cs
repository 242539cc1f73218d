/*
 * Centers the windowed game on the main display when more than one display exists, finding the
 * window by title and moving it with Win32 SetWindowPos.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class WindowPositioner : MonoBehaviour
{
	[DllImport("user32.dll")]
	static extern bool SetWindowPos(System.IntPtr hwnd, int hWndInsertAfter, int x, int Y, int cx, int cy,
		int wFlags);

	[DllImport("user32.dll")]
	public static extern System.IntPtr FindWindow(string className, string windowName);

	public static void SetPosition(int x, int y, int resX = 0, int resY = 0)
	{
		// Flag 1 is SWP_NOSIZE, so if either size is 0 only the position changes.
		SetWindowPos(FindWindow(null, "Tallowmere"), 0, x, y, resX, resY, resX * resY == 0 ? 1 : 0);
	}

	private void Awake()
	{
		if (!Screen.fullScreen && Display.displays.Length > 1)
		{
			// Centers the window: width 1920, window 1280 gives 1920-1280-round(320) = 320.
			var x = Display.main.renderingWidth - Screen.width - Mathf.RoundToInt((Display.main.renderingWidth - Screen.width) / 2.0f);
			var y = Display.main.renderingHeight - Screen.height - Mathf.RoundToInt((Display.main.renderingHeight - Screen.height) / 2.0f);
			Debug.Log("Repositioning window to " + x + "," + y);
			WindowPositioner.SetPosition(x, y);
		}
	}
}
