// Stand-in for the InControl input library: a pad whose control values a host or test sets.
using System.Collections.Generic;
using T = InControl.InputControlType;

namespace InControl
{
	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None", false);
		static readonly T[] pad = { T.LeftStickUp, T.LeftStickDown, T.LeftStickLeft, T.LeftStickRight, T.DPadUp, T.DPadDown, T.DPadLeft, T.DPadRight,
			T.LeftTrigger, T.RightTrigger, T.LeftBumper, T.RightBumper, T.Action1, T.Action2, T.Action3, T.Action4, T.Back, T.Start };
		readonly Dictionary<T, InputControl> controls = new Dictionary<T, InputControl>();
		public string Name;
		public readonly InputControl AnyButton = new InputControl();

		public InputDevice(string name) : this(name, true) {}

		InputDevice(string name, bool standard)
		{
			Name = name;
			if (standard) foreach (T t in pad) controls[t] = new InputControl();
		}

		public bool HasControl(T type) { return controls.ContainsKey(type); }
		public InputControl GetControl(T type) { InputControl c; return controls.TryGetValue(type, out c) ? c : InputControl.Null; }

		/// <summary>Sets a control's value from the next InputManager.Update on; adds the control if the device lacks it.</summary>
		public void SetControl(T type, bool pressed)
		{
			if (!controls.ContainsKey(type)) controls[type] = new InputControl();
			controls[type].next = pressed ? 1f : 0f;
		}

		public InputControl LeftStickUp { get { return GetControl(T.LeftStickUp); } }
		public InputControl LeftStickDown { get { return GetControl(T.LeftStickDown); } }
		public InputControl LeftStickLeft { get { return GetControl(T.LeftStickLeft); } }
		public InputControl LeftStickRight { get { return GetControl(T.LeftStickRight); } }
		public InputControl DPadUp { get { return GetControl(T.DPadUp); } }
		public InputControl DPadDown { get { return GetControl(T.DPadDown); } }
		public InputControl DPadLeft { get { return GetControl(T.DPadLeft); } }
		public InputControl DPadRight { get { return GetControl(T.DPadRight); } }
		public InputControl LeftTrigger { get { return GetControl(T.LeftTrigger); } }
		public InputControl RightTrigger { get { return GetControl(T.RightTrigger); } }
		public InputControl LeftBumper { get { return GetControl(T.LeftBumper); } }
		public InputControl RightBumper { get { return GetControl(T.RightBumper); } }
		public InputControl Action1 { get { return GetControl(T.Action1); } }
		public InputControl Action2 { get { return GetControl(T.Action2); } }
		public InputControl Action3 { get { return GetControl(T.Action3); } }
		public InputControl Action4 { get { return GetControl(T.Action4); } }

		/// <summary>
		/// Does nothing in this stub; InControl sends vibration to the device.
		/// </summary>
		public void Vibrate(float intensity) {}
		public void Vibrate(float left, float right) {}

		internal bool Update()
		{
			bool changed = false, any = false;
			foreach (KeyValuePair<T, InputControl> c in controls)
			{
				changed |= c.Value.Update();
				any |= c.Value.IsPressed && c.Key > T.LeftStickRight && c.Key < T.Analog0;
			}
			AnyButton.next = any ? 1f : 0f;
			AnyButton.Update();
			return changed;
		}
	}
}
