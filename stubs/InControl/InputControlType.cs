// Stand-in for the InControl input library: the kinds of control a device has.
namespace InControl
{
	/// <summary>
	/// Holds fewer types than InControl's enum, so numeric values differ.
	/// </summary>
	public enum InputControlType
	{
		None,
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftTrigger, RightTrigger, LeftBumper, RightBumper,
		Action1, Action2, Action3, Action4,
		Back, Start, Select, Options, Pause, Menu, Share, View,
		Button0, Button1, Button2, Button3, Button4, Button5, Button6, Button7, Button8, Button9,
		Button10, Button11, Button12, Button13, Button14, Button15, Button16, Button17, Button18, Button19,
		Analog0, Analog1, Analog2, Analog3, Analog4, Analog5, Analog6, Analog7, Analog8, Analog9,
		Analog10, Analog11, Analog12, Analog13, Analog14, Analog15, Analog16, Analog17, Analog18, Analog19
	}
}
