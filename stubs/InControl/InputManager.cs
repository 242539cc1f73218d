// Stand-in for the InControl input library: the attached devices and the one last used.
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		public static readonly List<InputDevice> Devices = new List<InputDevice>();
		public static InputDevice ActiveDevice { get; private set; } = InputDevice.Null;

		public static void AttachDevice(InputDevice device)
		{
			Devices.Add(device);
			if (ActiveDevice == InputDevice.Null) ActiveDevice = device;
		}

		public static void DetachDevice(InputDevice device)
		{
			Devices.Remove(device);
			if (ActiveDevice == device) ActiveDevice = Devices.Count > 0 ? Devices[0] : InputDevice.Null;
		}

		/// <summary>Advances every device one frame; a device whose controls changed becomes the active one.</summary>
		public static void Update()
		{
			foreach (InputDevice d in Devices) if (d.Update()) ActiveDevice = d;
		}
	}
}
