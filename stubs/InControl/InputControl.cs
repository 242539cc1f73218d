// Stand-in for the InControl input library: one button or axis, with this and last frame's state.
using System;

namespace InControl
{
	public class InputControl
	{
		public static readonly InputControl Null = new InputControl();
		public float StateThreshold;
		internal float next;
		public float RawValue { get; private set; }
		public bool IsPressed { get; private set; }
		public bool WasPressed { get; private set; }
		public bool WasReleased { get; private set; }

		internal bool Update()
		{
			bool was = IsPressed, changed = RawValue != next;
			RawValue = next;
			IsPressed = Math.Abs(next) > StateThreshold;
			WasPressed = IsPressed && !was;
			WasReleased = was && !IsPressed;
			return changed;
		}
	}
}
