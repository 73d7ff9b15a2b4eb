/*
 * Draws a robot picker inside configurable rectangles: a title with the current robot's name, a
 * toggle per robot, the selected robot's description and three lines of stats. The stats object is
 * cached and rebuilt when the selected robot's name changes, so the bounds and wheels are not
 * recomputed every GUI pass.
 */
using UnityEngine;
using System.Linq;

public class ChooseRobotX : MonoBehaviour
{
	public Rect contentArea;
    public Rect statsRect;
    public GUIStyle TitleText;
    public GUIStyle currentRobotTitle;
    public GUIStyle selectRobotButton;
	public GUIStyle whiteTextStyle;
    public GUIStyle whiteTextStyle2;
	private RobotStats robotStats;

	void Awake ()
	{
		robotStats = new RobotStats(RobotInfo.current);
	}

	void OnGUI ()
	{
        GUILayout.BeginArea(contentArea);
        GUILayout.BeginHorizontal();
        GUILayout.Label("CHOOSE ROBOT", TitleText);
        GUILayout.Label(RobotInfo.current.name, currentRobotTitle);
        GUILayout.EndHorizontal();
        GUILayout.BeginVertical();
        // Clicking a toggle sets RobotInfo.current, and the stats check below picks up the change
        // in the same pass.
        foreach (RobotInfo info in RobotInfo.List)
        {
            if (GUILayout.Toggle(RobotInfo.current == info, info.name.ToUpper(), selectRobotButton))
                RobotInfo.current = info;
        }

        GUILayout.Label(RobotInfo.current.description, whiteTextStyle2);

        GUILayout.EndVertical();

		GUILayout.EndArea();

		// Robots are compared by name, not by reference.
		if (robotStats.info.name != RobotInfo.current.name) {
			robotStats = new RobotStats(RobotInfo.current);
		}

        GUILayout.BeginArea(statsRect);
        GUILayout.BeginVertical();
        // Overall bounds and chassis bounds are both in meters and are scaled ×100 to whole
        // centimeters.
        GUILayout.Label("LENGTH: " + (100 * robotStats.bounds.size.z).ToString("F0") + " cm" +
                        " | WIDTH: " + (100 * robotStats.bounds.size.x).ToString("F0") + " cm",
                        whiteTextStyle);
        GUILayout.Label("CHASSIS LENGTH: " + (100 * robotStats.chassisBounds.size.z).ToString("F0") + " cm" +
                        " | CHASSIS WIDTH: " + (100 * robotStats.chassisBounds.size.x).ToString("F0") + " cm",
                        whiteTextStyle);
        // The average wheel radius doubled gives a diameter, ×100 for cm, shown to one decimal.
        GUILayout.Label("WHEELS: " + (200 * robotStats.wheels.Average(w => w.radius)).ToString("F1") + " cm diameter",
                        whiteTextStyle);
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
