// Stand-in for Unity's GUIUtility: control ids, the hot and keyboard controls, state objects, GUI/screen points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUIUtility
	{
		public static int hotControl;
		internal static int keyboardControl;
		internal static int nextControlID;
		internal static int lastControlID;
		internal static string lastControlName;
		internal static Dictionary<int, object> stateObjects = new Dictionary<int, object>();

		// Ids count up from the scope Engine gives each OnGUI call and window, so every pass gives a control the same id.
		public static int GetControlID(FocusType focus)
		{
			lastControlID = nextControlID++;
			lastControlName = GUI.nextControlName;
			GUI.nextControlName = null;
			return lastControlID;
		}

		public static int GetControlID(int hint, FocusType focus)
		{
			return GetControlID(focus);
		}

		public static object GetStateObject(Type t, int controlID)
		{
			object state;
			if (!stateObjects.TryGetValue(controlID, out state) || state.GetType() != t)
				stateObjects[controlID] = state = Activator.CreateInstance(t);
			return state;
		}

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return guiPoint + GUI.origin;
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			return screenPoint - GUI.origin;
		}
	}
}
