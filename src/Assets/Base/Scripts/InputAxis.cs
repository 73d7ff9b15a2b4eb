using System;
using UnityEngine;
using System.Xml.Serialization;

/* InputAxis - a joystick axis of the input manager, by name */
public class InputAxis : Axis
{
	[XmlAttribute]
	public string name;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public InputAxis()
	{
	}

	public override float Get()
	{
		return Input.GetAxis(name) * scale;
	}
}
