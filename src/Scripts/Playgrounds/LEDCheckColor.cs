/*
 * Reports slug as a checkpoint on the first frame the robot is inside the trigger while ledCC's
 * SendColor result equals targetColor; once keeps the report from repeating.
 */
using UnityEngine;

[RequireComponent (typeof (LEDCurrentColor))]
public class LEDCheckColor : RobotCollisionBehaviour
{
	
	public string targetColor;
	public string slug;
	public LEDCurrentColor ledCC;
	bool inside;
	bool once;

	// Update is called once per frame
	void Update ()
	{
		if (inside && targetColor == ledCC.SendColor () && once == false) {
						once = true;
						((ChallengeManager)FindObjectOfType (typeof(ChallengeManager))).Checkpoint (slug);
				}
	}


	void OnTriggerEnter ( Collider c )
	{
				if (CollisionEnterIsRobot ( c ))
				inside = true;
		}

	void OnTriggerExit ( Collider c )
	{
		// Leaving resets inside but not once.
		if (CollisionExitIsEndRobot ( c ))
			inside = false;
	}


}
