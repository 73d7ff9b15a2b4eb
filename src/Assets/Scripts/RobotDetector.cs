/*
 * Passes each trigger enter and exit to the inherited robot checks, ignoring their results.
 */
using UnityEngine;

public class RobotDetector : RobotCollisionBehaviour {

	void OnTriggerEnter(Collider c)
	{
		CollisionEnterIsRobot(c);
	}

	void OnTriggerExit(Collider c)
	{
		CollisionExitIsRobot(c);
	}
}
