/*
 * A 3D vector whose x, y and z are written as XML attributes, with implicit conversions to and
 * from UnityEngine.Vector3 and only the default constructor.
 */
using System;
using System.Xml.Serialization;

namespace Serialization {
	[Serializable]
	public class Vector3
	{
		[XmlAttribute]
		public float x;
		[XmlAttribute]
		public float y;
		[XmlAttribute]
		public float z;

		// implicitly convert to/from UnityEngine.Vector3
		public static implicit operator UnityEngine.Vector3(Vector3 v)
		{
			return new UnityEngine.Vector3(v.x, v.y, v.z);
		}

		public static implicit operator Vector3(UnityEngine.Vector3 v)
		{
			return new Vector3 { x = v.x, y = v.y, z = v.z };
		}
	}
}
