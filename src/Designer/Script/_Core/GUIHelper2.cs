/*
 * Converts points between screen and GUI coordinates by mirroring y against Screen.height.
 */
using UnityEngine;

public static class GUIUtility2
{
	public static Vector2 ScreenToGUIPoint (this Vector3 screen)
	{
		return new Vector2 (screen.x, Screen.height - screen.y);
	}

	public static Vector2 GUIToScreenPoint (Vector3 gui)
	{
		return new Vector2 (gui.x, Screen.height - gui.y);
	}
}
