/*
 * Draws the robot picker with a toggle per known robot and a line of size stats for the selected
 * one.
 */
using UnityEngine;
using System.Linq;

public class ChooseRobot : MonoBehaviour
{
	public GUIStyle robotButtonStyle;
	public GUIStyle whiteTextStyle;
	private RobotStats robotStats;

	void Awake ()
	{
		// The stats are built once here and rebuilt in OnGUI only when the selection changes.
		robotStats = new RobotStats(RobotInfo.current);
	}

	void OnGUI ()
	{
        GUI.enabled = !MenuNavigation.bDrawAchievementWindow;

		GUILayout.BeginArea(new Rect(580,57,285,600));
		foreach (RobotInfo info in RobotInfo.List)
		{
			if (GUILayout.Toggle(RobotInfo.current == info, info.name.ToUpper(), robotButtonStyle))
				RobotInfo.current = info;
		}
		GUILayout.EndArea();

		if (robotStats.info.name != RobotInfo.current.name) {
			robotStats = new RobotStats(RobotInfo.current);
		}
		GUILayout.BeginArea(new Rect(285,513,500,100));
		// Sizes are in meters, so ×100 gives cm, and radius ×200 gives diameter in cm, e.g. an
		// average radius of 0.05 reads 10.0.
		GUILayout.Label("LENGTH: " + (100*robotStats.bounds.size.z).ToString("F0") + " cm" +
		                " | WIDTH: " + (100*robotStats.bounds.size.x).ToString("F0") + " cm" +
		                " | WHEELS: " + (200*robotStats.wheels.Average(w => w.radius)).ToString("F1") + " cm diameter"
		                ,whiteTextStyle);
		GUILayout.EndArea();
    }
}
