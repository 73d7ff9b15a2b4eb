/*
 * Lets robot parts switch themselves on or off when EnableRobot or DisableRobot is broadcast.
 */
using UnityEngine;

public class RobotDevice : MonoBehaviour {
	protected virtual void EnableRobot() {
        enabled = true;
	}

	protected virtual void DisableRobot() {
        enabled = false;
	}
}
