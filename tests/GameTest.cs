// Each test starts from Engine's reset, with its own persistent folder, the binder's reset and the game's
// statics as a fresh start of the game has them, then registers the Player's scenes and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share Engine, PlayerPrefs and static fields, which is why parallel runs are off for the
/// assembly.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string folder;
	protected readonly StringWriter output = new StringWriter();
	protected readonly Commands commands;

	protected GameTest()
	{
		// A fresh folder for each test keeps one test's saved files from reaching another.
		folder = Path.Combine(Path.GetTempPath(), "rvw-test-" + Guid.NewGuid().ToString("N"));
		Engine.Reset(folder);
		// RobotInfo's static constructor, which the first reset runs, quits when no robot suits the platform
		Desktop();
		ResetStatics();
		Robotc.Reset();
		Scenes.Register();
		Prefabs.Register();
		commands = new Commands(output);
	}

	public void Dispose()
	{
		// Reset again before deleting, so the engine no longer points into the folder as it goes.
		Engine.Reset(folder);
		Directory.Delete(folder, true);
	}

	static void ResetStatics()
	{
		Session.current = new NullSession();
		// The backing fields are cleared, not the properties, since the setters write PlayerPrefs.
		Set(typeof(LevelInfo), "_current", null);
		Set(typeof(LevelInfo), "_currentStartingPoint", null);
		Set(typeof(RobotInfo), "_current", null);
		// the robots' data holds what a run changes, the driver controls' set points too: read it afresh
		RobotInfo.Reload();
		RBC.bRBCAlreadyRun = false;
		Set(typeof(Splash), "bAutoKickedIntoMenuAlready", false);
		Set(typeof(MenuNavigationX), "lastLevel", null);
		Set(typeof(MenuNavigationX), "bRobot", true);
		Set(typeof(MenuNavigationX), "bTraining", false);
		Set(typeof(MenuNavigationX), "bHighrise", false);
		Set(typeof(MenuNavigationX), "bBeltway", false);
		MenuNavigation.bDrawAchievementWindow = false;
		Menu2.bDrawAchievementWindow = false;
		Set(typeof(Menu2), "selected_tab", null);
		Set(typeof(Menu2), "selected_window", null);
		Set(typeof(TutorialManager), "hasSeen", false);
		Set(typeof(Messenger), "mInstance", null);
		GlobalVarsMeasurementToolKit._RobotHeadingLine = null;
		GlobalVarsMeasurementToolKit._IsON = false;
		GlobalVarsMeasurementToolKit._IsCreatedAlready = false;
		GlobalVarsMeasurementToolKit._Tapes.Clear();
		GlobalVarsMeasurementToolKit._lstWaypoints.Clear();
		CS2N.showBadges = true;
	}

	static void Set(Type type, string field, object value)
	{
		// GetField returns null for a renamed field, so SetValue throws and the constructor fails
		// at once.
		type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	// Sets the desktop platform, as the splash screen does, for tests that start past it
	protected static void Desktop()
	{
		PlatformInfo.current = PlatformInfo.Find(TPlatformType.desktop);
	}

	// Loads a scene at once and runs a frame, so that its objects have started and drawn
	protected void Load(string scene)
	{
		Engine.LoadScene(scene);
		commands.Step(1);
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
			commands.Execute(line);
	}

	protected static ScreenItem Find(Func<ScreenItem, bool> match)
	{
		// The last match, so the item drawn most recently wins when several match.
		return Engine.Screen.LastOrDefault(match);
	}

	protected static bool Shows(string text)
	{
		return Engine.Screen.Any(s => s.text != null && s.text.Contains(text));
	}

	protected static bool Printed(string line)
	{
		return Engine.Printed.Contains(line);
	}
}
