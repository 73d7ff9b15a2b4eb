using System.Xml.Serialization;

/* Axis - an input of the driver controls, read once a step */
[XmlInclude(typeof(InputAxis)), XmlInclude(typeof(MixRight)), XmlInclude(typeof(PositionControlAxis))]
public abstract class Axis
{
	[XmlAttribute]
	public float scale = 1.0f;

	public abstract float Get();
}
