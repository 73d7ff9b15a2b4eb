/*
 * Interface exposing a read-only name, serialized as an XML attribute.
 */
using UnityEngine;
using System.Xml.Serialization;

public interface NamedEntity
{
    [XmlAttribute]
    string name { get; }
}
