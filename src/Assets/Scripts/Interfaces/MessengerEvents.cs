/*
 * Names the kinds of events passed through a messenger.
 */
using UnityEngine;

public enum MessengerEventType
{
    Belt_On,
    Belt_Off,
    Activated_Arrow,
    Pad_Stop,
    Reset,
    FindDistance
}
