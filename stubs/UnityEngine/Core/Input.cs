// Stand-in for Unity's Input: axes, buttons, mouse and joysticks as the host sets them through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static Vector3 mousePositionValue;
		static HashSet<int> mouseDown = new HashSet<int>();
		static HashSet<int> mouseUp = new HashSet<int>();

		public static float GetAxis(string axisName)
		{
			float value;
			// An axis that was never set reads 0 here, but Unity throws an ArgumentException for
			// an axis not set up in its input settings.
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return buttonsDown.Contains(buttonName);
		}

		// A press is held for one frame and released the next.
		public static bool GetMouseButton(int button)
		{
			return mouseDown.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseDown.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mouseUp.Contains(button);
		}

		public static Vector3 mousePosition
		{
			get { return mousePositionValue; }
		}

		public static string[] GetJoystickNames()
		{
			return Engine.JoystickNames;
		}

		internal static void PressMouse(int button)
		{
			mouseDown.Add(button);
		}

		internal static void EndFrame()
		{
			mouseUp = mouseDown;
			mouseDown = new HashSet<int>();
			buttonsDown.Clear();
		}

		internal static void Clear()
		{
			axes.Clear();
			buttonsDown.Clear();
			mouseDown.Clear();
			mouseUp.Clear();
			mousePositionValue = Vector3.zero;
		}
	}
}
