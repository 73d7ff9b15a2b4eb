// The tests of the robot's program, motors, sensors, driver controls and cameras, in a level started as the menus start it
using System.Linq;
using UnityEngine;

public abstract class RobotTest : LevelTest
{
	protected void Level(string robot)
	{
		// Every robot test plays BASIC MOVEMENT 1 from start point sp1.
		Play("BASIC MOVEMENT 1", "sp1", robot);
	}

	protected static RobotMotor Motor(string name)
	{
		return GameObject.Find(name).GetComponent<RobotMotor>();
	}

	// The value of that cell ("06 Value") as `robotc sensors` prints it
	protected int Sensor(string cell)
	{
		Run("robotc sensors");
		// output keeps earlier prints, so the last matching line is the newest.
		string line = output.ToString().Split('\n').Last(l => l.StartsWith("sensor " + cell + " "));
		// The value is the text after the last space.
		return int.Parse(line.Substring(line.LastIndexOf(' ') + 1));
	}
}
