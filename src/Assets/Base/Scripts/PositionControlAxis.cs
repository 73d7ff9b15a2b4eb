/*
 * Integrates an input axis into a held position: each Get call adds input times scale times the
 * frame's delta time, then clamps the running total to the range -127 to 127.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public class PositionControlAxis : Axis
{
	public Axis input;
	public float position;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public PositionControlAxis() : base()
	{
	}

	public PositionControlAxis(Axis input, float scale = 1.0f)
	{
		this.input = input;
		this.scale = scale;
	}

	public override float Get()
	{
		position += input.Get() * this.scale * Time.deltaTime; 
		position = Mathf.Clamp(position, -127, 127);
		
		return position;
	}
}
