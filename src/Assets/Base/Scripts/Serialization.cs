/*
 * Provides XML-serializable versions of a hash set and a dictionary, plus a plain colour class
 * that converts implicitly to and from UnityEngine.Color. The set writes each element with one
 * XmlSerializer per element type, shared by every instance of that closed type. The dictionary
 * wraps each pair in an item element holding key and value children. Reading mirrors writing and
 * consumes the enclosing element, including its end tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Serialization {
	[XmlRoot("set")]
	public class HashSet<T>
		: System.Collections.Generic.HashSet<T>, IXmlSerializable
	{
		public HashSet() { }

		public HashSet(IEnumerable<T> collection) : base(collection) { }

		private static readonly XmlSerializer valueSerializer =
			new XmlSerializer(typeof(T));

		#region IXmlSerializable members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// IsEmptyElement must be read before Read moves past the start tag, because a
			// self-closing element has no end tag; returning early keeps the final ReadEndElement
			// from failing.
			bool wasEmpty = reader.IsEmptyElement;

			reader.Read();
			if (wasEmpty) return;
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				Add((T)HashSet<T>.valueSerializer.Deserialize(reader));
				// Skips whitespace so that the loop test sees either the next element or the
				// closing end tag.
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (T value in this)
			{
				HashSet<T>.valueSerializer.Serialize(writer, value);
			}
		}

		#endregion
	}

	[Serializable]
	[XmlRoot("map")]
	public class Dictionary<TKey, TValue>
		: System.Collections.Generic.Dictionary<TKey, TValue>, IXmlSerializable
	{
		public Dictionary() { }

		public Dictionary(System.Collections.Generic.IDictionary<TKey, TValue> dictionary) : base(dictionary) { }

		private static readonly XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
		private static readonly XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

		#region IXmlSerializable members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			bool wasEmpty = reader.IsEmptyElement;

			reader.Read();
			if (wasEmpty) return;
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				// Expects the layout that WriteXml produces: an item element containing a key and
				// then a value, each wrapping one serialized object.
				reader.ReadStartElement("item");
				reader.ReadStartElement("key");
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement("value");
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();
				// Dictionary.Add throws if the key is already present, so a document with a
				// repeated key fails to load.
				this.Add(key, value);
				reader.ReadEndElement();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (var kv in this)
			{
				writer.WriteStartElement("item");
				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, kv.Key);
				writer.WriteEndElement();
				writer.WriteStartElement("value");
				valueSerializer.Serialize(writer, kv.Value);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		#endregion
	}

	[Serializable]
	public class Color
	{
		public Color()
		{
			// By default the colour is opaque black.
			A = 1;
			R = 0;
			G = 0;
			B = 0;
		}

		public Color(Color other)
		{
			A = other.A;
			R = other.R;
			G = other.G;
			B = other.B;
		}

		public Color(float R, float G, float B)
		{
			A = 1;
			this.R = R;
			this.G = G;
			this.B = B;
		}

		public Color(float A, float R, float G, float B)
		{
			this.A = A;
			this.R = R;
			this.G = G;
			this.B = B;
		}

		[XmlAttribute]
		public float A { get; set; }
		[XmlAttribute]
		public float R { get; set; }
		[XmlAttribute]
		public float G { get; set; }
		[XmlAttribute]
		public float B { get; set; }

		// implicitly convert to/from UnityEngine.Color
		public static implicit operator UnityEngine.Color(Color c)
		{
			return new UnityEngine.Color(c.R, c.G, c.B, c.A);
		}

		public static implicit operator Color(UnityEngine.Color c)
		{
			// Unity's fields are ordered r, g, b, a, but this class's four-argument constructor
			// takes alpha first, so the arguments are reordered here.
			return new Color(c.a, c.r, c.g, c.b);
		}
	}
}
