using System;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

/* MixRight - Custom scale function for RCSimulation*/
public class MixRight : Axis
{
	public Axis drive;
	public Axis turn;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public MixRight()
	{
	}

	public MixRight(Axis drive, Axis turn, float scale = 1.0f)
	{
		this.drive = drive;
		this.turn = turn;
		this.scale = scale;
	}

	public override float Get()
	{
		//Read the values from x, y axes
		float xVal = turn.Get();
		float yVal = drive.Get();

		//Convert the x,y to left and right side of drivetrain
		//new values can theoretically reach 2x original values if x,y = max (a huge range)
		float left = yVal + xVal;
		float right = yVal - xVal;

		//Rescale to keep new values within set bounds
		//If left and right are both positive (forward or backward), newYTotal should be 
		//equal to 2*yVal
		float newYTotal = (Mathf.Abs(left) + Mathf.Abs(right));

		//h is the hypotenuse of the original left, right values
		//this hypotenuse will be scaled if the new values are above a minimum threshold
		float hypotenuse = 0.0f;

		if(newYTotal > 0.3)
		{
			hypotenuse = 255.0f * scale * Mathf.Sqrt(left * left + right * right);
			hypotenuse /= newYTotal;
		}

		left  *= hypotenuse;
		left       = Mathf.Clamp(left, -127, 127);

		right *= hypotenuse;
		right      = Mathf.Clamp(right, -127, 127);

		return right;
	}
}
