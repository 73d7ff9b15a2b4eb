using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Some MonoBehaviors need to save their information for the mementos, but cannot
/// because their dynamic types cannot be reflected for serialization.
/// 
/// So for those cases we implement two interfaces.
/// </summary>
public interface ComponentSerializer
{
    bool HasData();
    string GetDataName();
    object GetData();
}
