using System.Linq;
using UnityEngine;
using Xunit;

public class ToolkitTests : LevelTest
{
	static string[] Labels()
	{
		return Engine.Screen.Where(s => s.kind == "guitext").Select(s => s.text).ToArray();
	}

	// The text of a tape's label: metres to two places, then the turn from that heading, in degrees signed
	static string Tape(Vector3 from, Vector3 to, Vector3 heading)
	{
		Vector3 way = to - from;
		// Atan2(x, z) measures the bearing from +z. For example, a way of (0.3, 0, 0.6) seen from
		// forward gives "0.67 m \n+26.57".
		float angle = Mathf.Round((Mathf.Atan2(way.x, way.z) - Mathf.Atan2(heading.x, heading.z)) * 180 / Mathf.PI * 100) / 100;
		// A zero or positive turn gets a "+"; a negative one keeps its own minus.
		return Mathf.Round(way.magnitude * 100) / 100 + " m \n" + (angle < 0 ? string.Empty : "+") + angle;
	}

	static Vector3 Waypoint(int index)
	{
		return GlobalVarsMeasurementToolKit._lstWaypoints[index].transform.position;
	}

	[Fact]
	public void MeasureLabelsGoalsAndWaypoints()
	{
		Play("BASIC MOVEMENT 1");
		Run("click MEASURE");
		// With no waypoints, only the three goal labels show, measured from the robot facing
		// forward.
		Assert.Equal(new string[] { "0.67 m \n+26.57", "1.24 m \n+14.04", "1.82 m \n+9.46" }, Labels());
		Run("click 400 350");
		Assert.Contains(Tape(Robot().transform.position, Waypoint(0), Vector3.forward), Labels());
	}

	// Two waypoints at most, the second turned from the first; a right click removes the last one with its label;
	// a reached waypoint gives the robot the next one; CLEAR WAYPOINTS removes them, and the labels go with MEASURE
	[Fact]
	public void WaypointRules()
	{
		Play("BASIC MOVEMENT 1");
		// The third click is refused, as two waypoints is the limit.
		Run("click MEASURE", "click 400 350", "click 500 300", "click 400 250");
		Assert.Equal(2, GlobalVarsMeasurementToolKit._lstWaypoints.Count);
		// The second tape's heading is the way from the robot to the first waypoint.
		Assert.Contains(Tape(Waypoint(0), Waypoint(1), Waypoint(0) - Robot().transform.position), Labels());
		Run("rclick 450 300");
		Assert.Single(GlobalVarsMeasurementToolKit._lstWaypoints);
		// Three goal labels plus the remaining waypoint's label.
		Assert.Equal(4, Labels().Length);
		Run("click 500 300");
		Robot().transform.position = Waypoint(0);
		// Two frames give the robot time to register the waypoint as reached and drop it.
		Run("frames 2");
		Assert.Single(GlobalVarsMeasurementToolKit._lstWaypoints);
		Assert.Contains(Tape(Robot().transform.position, Waypoint(0), Robot().transform.forward), Labels());
		Run("click CLEAR WAYPOINTS");
		Assert.Empty(GlobalVarsMeasurementToolKit._lstWaypoints);
		// Only the three goal labels stay.
		Assert.Equal(3, Labels().Length);
		Run("click MEASURE");
		Assert.Empty(Labels());
	}

	// A toolkit told to use another camera places waypoints under the mouse as that camera sees it
	[Fact]
	public void WaypointsFollowTheToolkitsCamera()
	{
		Play("BASIC MOVEMENT 1");
		Toolkit toolkit = (Toolkit)Object.FindObjectOfType(typeof(Toolkit));
		toolkit.useMainCamera = false;
		toolkit.cameraToUse = GameObject.Find("Plan Camera").GetComponent<Camera>();
		Run("click MEASURE", "click 400 300");
		// The plan camera sees the origin at screen point 400 300, so the waypoint lands there to
		// three places.
		Assert.Equal(0f, Waypoint(0).x, 3);
		Assert.Equal(0f, Waypoint(0).z, 3);
	}
}
