/*
 * Stores the graphics quality level in PlayerPrefs, and the static constructor applies the saved
 * level when Options is first used. Before anything is saved, reading gives the current level.
 */
using UnityEngine;

// The player's settings that outlive a run
public static class Options
{
	const string graphicsQualityKey = "GraphicsQualityLevel";

	static Options()
	{
		QualitySettings.SetQualityLevel(graphicsQualityLevel);
	}

	public static int graphicsQualityLevel
	{
		get { return PlayerPrefs.GetInt(graphicsQualityKey, QualitySettings.GetQualityLevel()); }
		set
		{
			PlayerPrefs.SetInt(graphicsQualityKey, value);
			QualitySettings.SetQualityLevel(value);
		}
	}
}
