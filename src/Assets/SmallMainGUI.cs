using UnityEngine;

// The level's control panel: back to the menu, restart the level, put the robot back on its start point,
// and the measurement toolkit's switches in the toolkit's window. A mastery badge hides it.
public class SmallMainGUI : MonoBehaviour
{
	public Rect panelRect = new Rect(10, 60, 120, 60);
	public GUIStyle buttonStyle;

	private ChallengeManager cm;
	private Toolkit toolkit;

	void Start() {
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		toolkit = (Toolkit)FindObjectOfType(typeof(Toolkit));
	}

	void OnGUI() {
		GUILayout.BeginArea(panelRect);
		if (GUILayout.Button("MENU", buttonStyle))
			cm.ExitToMenu();
		if (GUILayout.Button("RESTART", buttonStyle))
			cm.RestartChallenge();
		if (GUILayout.Button("RESET ROBOT", buttonStyle))
			cm.ResetRobotToStart();
		GUILayout.EndArea();

		if (!toolkit)
			return;
		GUILayout.BeginArea(toolkit.ToolKitWindowRect);
		bool on = GUILayout.Toggle(toolkit.IsON(), "MEASURE", buttonStyle);
		if (on != toolkit.IsON()) {
			toolkit.TurnONOFF(on);
			if (on)
				toolkit.SetMultipleWPMode();
		}
		if (on && GUILayout.Button("CLEAR WAYPOINTS", buttonStyle))
			toolkit.ClearWayPoints();
		GUILayout.EndArea();
	}
}
