/*
 * Checks how a robot level switches, aims and follows with its cameras. Each test loads a level,
 * drives it with key, click, axis, move and frame commands through Run, then reads which Camera
 * components are enabled and where the view objects sit. Active and View are the two probes the
 * tests share. View always looks on the object named "Camera", which carries several view
 * behaviours at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : RobotTest
{
	static string Active()
	{
		// Joins the names of every enabled Camera with ", ", so an equality against a single name
		// also proves that no other camera is enabled.
		return string.Join(", ", Object.FindObjectsOfType<Camera>().Where(c => c.enabled).Select(c => c.name).ToArray());
	}

	static MonoBehaviour View<T>()
	{
		// The cast to MonoBehaviour lets callers read enabled for any view type; if the component
		// is missing, the null result makes that read throw.
		return (MonoBehaviour)GameObject.Find("Camera").GetComponent(typeof(T));
	}

	[Fact]
	public void KeysSwitchTheView()
	{
		Level("Clawbot IQ");
		Run("key Alpha2");
		Assert.Equal("Plan Camera", Active());
		Run("key Alpha4");
		Assert.Equal("Driver Camera", Active());
		Run("key Alpha3");
		// Alpha3 leaves the object named "Camera" as the only enabled camera, and turns on its
		// orbit behaviour.
		Assert.Equal("Camera", Active());
		Assert.True(View<MouseOrbitImproved>().enabled);
		Run("key Alpha1");
		// Alpha1 keeps the same camera but swaps behaviours, so the orbit one must be off again.
		Assert.True(View<SpringFollowCamera>().enabled);
		Assert.False(View<MouseOrbitImproved>().enabled);
	}

	// The sensor view draws the seeker's and the sonar's rays for whichever view is active
	[Fact]
	public void ButtonsSwitchTheViewAndTheSensorView()
	{
		Level("Clawbot IQ - Deluxe");
		// The two extra frames let the sensor view draw before the output is searched for an
		// exception.
		Run("click ttCam2", "click ttSensorViz", "frames 2");
		Assert.Equal("Plan Camera", Active());
		Assert.True(View<SensorViz>().enabled);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	// Without a plan camera the keys go to the views there are, and the plan view falls back to the first
	[Fact]
	public void MissingPlanCameraShiftsTheKeys()
	{
		Level("Clawbot IQ");
		// DestroyImmediate removes the plan camera at once, before any key is pressed.
		Object.DestroyImmediate(GameObject.Find("Plan Camera"));
		Run("key Alpha2");
		Assert.True(View<MouseOrbitImproved>().enabled);
		SwitchCamera cameras = (SwitchCamera)View<SwitchCamera>();
		// Sets the plan view directly; one step then lets the switch component notice that the
		// view has no camera.
		cameras.currentCamera = SwitchCamera.eCamera.PlanView;
		commands.Step(1);
		Assert.Equal(SwitchCamera.eCamera.OverTheShoulder, cameras.currentCamera);
	}

	[Fact]
	public void PlanViewZoomsWithinItsLimitsAndResetsWhenLeft()
	{
		Level("Clawbot IQ");
		Camera plan = GameObject.Find("Plan Camera").GetComponent<Camera>();
		// A positive scroll zooms in, and the size stops at 0.5 instead of going on shrinking.
		Run("key Alpha2", "axis Mouse ScrollWheel 0.01");
		Assert.Equal(0.5f, plan.orthographicSize);
		// The scroll axis goes back to 0 before leaving, so leaving the view is what puts the size
		// back to 1.5.
		Run("axis Mouse ScrollWheel 0", "key Alpha1");
		Assert.Equal(1.5f, plan.orthographicSize);
	}

	[Theory]
	[InlineData("sp1", "Red Driver")]
	[InlineData("sp2", "Blue Driver")]
	public void DriverSitsOnTheAlliancesSide(string start, string seat)
	{
		Play("BASIC MOVEMENT 1", start);
		Assert.Equal(GameObject.Find(seat).transform.position, GameObject.Find("Driver Camera").transform.position);
	}

	// The over-the-shoulder view springs after the robot, the custom view keeps its distance at once
	[Theory]
	[InlineData("Alpha1", 30)]
	[InlineData("Alpha3", 1)]
	public void ViewFollowsTheRobot(string key, int frames)
	{
		Level("Clawbot IQ");
		Run("key " + key, "frames 30");
		Transform camera = GameObject.Find("Camera").transform;
		// The offset is taken only after 30 frames, so that the view has settled behind the robot.
		Vector3 offset = camera.position - Robot().transform.position;
		Run("move Clawbot 0.3 0 0.5", "frames " + frames);
		// After the robot moves by (0.3, 0, 0.5), the offset may change by at most 0.01; Alpha1
		// gets 30 frames to catch up and Alpha3 only one.
		Assert.InRange(Vector3.Distance(offset, camera.position - Robot().transform.position), 0, 0.01f);
	}
}
