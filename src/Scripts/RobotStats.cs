using System.Linq;
using UnityEngine;

// Size figures of a robot's model for the robot menus
public class RobotStats
{
	public RobotInfo info;
	public Bounds bounds;
	public Bounds chassisBounds;
	public WheelCollider[] wheels;

	public RobotStats(RobotInfo info)
	{
		this.info = info;
		GameObject model = info.model.Load();
		bounds = model.CalculateBounds();
		chassisBounds = model.CalculateColliderBounds();
		wheels = model.FindComponentsInDescendents<WheelCollider>().ToArray();
	}
}
