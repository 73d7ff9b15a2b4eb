/*
 * Holds a 2D vector as a class whose x and y are written as XML attributes, and converts
 * implicitly to and from UnityEngine.Vector2.
 */
using System;
using System.Xml.Serialization;

namespace Serialization {
	[Serializable]
	public class Vector2
	{
		[XmlAttribute]
		public float x;
		[XmlAttribute]
		public float y;

		public Vector2()
		{
		}

		public Vector2(Vector2 other)
		{
			x = other.x;
			y = other.y;
		}

		// implicitly convert to/from UnityEngine.Vector2
		public static implicit operator UnityEngine.Vector2(Vector2 v)
		{
			// v must not be null, because a null reference throws a NullReferenceException here.
			return new UnityEngine.Vector2(v.x, v.y);
		}

		public static implicit operator Vector2(UnityEngine.Vector2 v)
		{
			return new Vector2 { x = v.x, y = v.y };
		}
	}
}
