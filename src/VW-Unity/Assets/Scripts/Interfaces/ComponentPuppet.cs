using UnityEngine;

/// <summary>
/// Some MonoBehaviors need to save their information for the mementos, but cannot
/// because their dynamic types cannot be reflected for serialization.
/// 
/// So for those cases we implement two interfaces.
/// </summary>
public interface ComponentPuppet
{
    string GetDataName();
    void PutData(object data);
}
