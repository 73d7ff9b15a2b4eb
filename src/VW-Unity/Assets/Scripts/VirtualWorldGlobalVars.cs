/*
 * Stores two switches as PlayerPrefs integers (1 for true, 0 for false). When a key has not been
 * set yet, the switch reads as true. Any nonzero stored value also reads as true.
 */
using UnityEngine;

public static class VirtualWorldGlobalVars
{
    public static bool _ShowTutorial
    {
        get
        {
            return PlayerPrefs.GetInt("Enable_ShowTutorial", 1) == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("Enable_ShowTutorial", value ? 1 : 0);
        }
    }

    public static bool _ShowIntroVideo
    {
        get
        {
            return PlayerPrefs.GetInt("Enable_ShowIntroVideo", 1) == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("Enable_ShowIntroVideo", value ? 1 : 0);
        }
    }
}
