/*
 * Checks the game data read from its XML files through ProductInfo, LevelInfo, RobotInfo and
 * PlatformInfo. It also checks how the chosen level, start point and robot are saved under
 * PlayerPrefs keys and read back, falling back to the first entry. The rows that pass null save
 * nothing, so they depend on the fresh state that GameTest sets up for each test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	/// <summary>
	/// These key strings must match the ones the game writes, since the tests set the keys and read
	/// them back directly.
	/// </summary>
	const string levelKey = "VEX IQ Highrise Selected Level";
	const string pointKey = "VEX IQ Highrise Selected Startpoint";

	[Fact]
	public void GameDataLoadsFromTheXmlFiles()
	{
		ProductInfo product = ProductInfo.current;
		Assert.Equal("1.0.0", product.version);
		Assert.Equal("Menu", product.menuLevel);
		// Fourteen levels listed in file order; Distinct keeps the order of first appearance,
		// which yields the three scene names below.
		Assert.Equal(new string[] { "highrise", "highrise", "highrise", "training", "training", "training", "training", "training",
			"training", "training", "training", "beltway", "beltway", "beltway" }, product.levels.Select(l => l.category));
		Assert.Equal(new string[] { "Highrise", "Training", "Beltway" }, product.levels.Select(l => ((ResourceScene)l.scene).name).Distinct());
		LevelInfo rescue = product.levels.Lookup("SEARCH AND RESCUE");
		Assert.Equal(new string[] { "sp1", "sp2" }, rescue.startpoints.Select(p => p.name));
		Assert.Equal(AllianceColor.Blue, rescue.startpoints[1].color);
		Assert.Equal(0.74f, rescue.schematic.features.Lookup("sp2").location.x);
		Assert.Equal("SearchAndRescue.pdf", rescue.documents[0].href);
		Assert.Equal(new string[] { "Search and Rescue: Checkpoint 1", "Search and Rescue: Fire Out", "Search and Rescue: Master" },
			rescue.achievements.DeRef().Select(a => a.name));
		Assert.Equal(Achievement.Level.Mastery, rescue.achievements[2].DeRef().GetLevel());
		Assert.Equal("Training", ((ResourceScene)new LevelInfo(rescue).scene).name);

		Assert.Equal(24, PlatformInfo.Find(TPlatformType.Windows).ports.Length);
		// The robot list is filtered by platform, as the last test here shows, so the desktop
		// platform must be set before reading it.
		Desktop();
		Assert.Equal(new string[] { "Clampbot IQ", "Clawbot IQ", "Clawbot IQ - Deluxe", "Omniplow IQ" }, RobotInfo.List.Select(r => r.name));
		RobotInfo clawbot = RobotInfo.List.Lookup("Clawbot IQ");
		Assert.Equal("Port 10", clawbot.motors.Lookup("armMotor").connections.First(c => c.platform == TPlatformType.desktop).port);
		// The cast turns the stored offset into a Vector3 so that it can be compared by value.
		Assert.Equal(new Vector3(0, 0.5f, -0.7f), (Vector3)clawbot.levelsettings.camera.cameraoffset);
		Assert.IsType<PositionControlAxis>(clawbot.levelsettings.driverControls[3].axes[0]);
		Assert.NotNull(clawbot.model.Load().GetComponent<RobotControl>());
		// Counts only achievements that have both a description and an icon.
		Assert.Equal(26, Session.current.GetAchievements().Count(a => a.description != null && a.icon != null));
	}

	// In the editor each file and folder of the resources has a .meta file beside it, which is no asset
	[Fact]
	public void FolderContainerHoldsOnlyItsAssets()
	{
		string data = Engine.DataPath;
		// Points the data path at the test's temporary folder so that AssetContainer reads the
		// tree built below; the finally block restores it even when an assertion fails.
		Engine.DataPath = folder;
		try
		{
			string robot = Directory.CreateDirectory(Path.Combine(folder, "Resources", "robots", "A")).FullName;
			// Adds a .meta beside folder A and another beside robot.xml; the two Single checks
			// require that neither is counted as an asset.
			File.WriteAllText(robot + ".meta", "");
			File.WriteAllText(Path.Combine(robot, "robot.xml"), "<robots/>");
			File.WriteAllText(Path.Combine(robot, "robot.xml.meta"), "");
			AssetContainer robots = AssetContainer.Load<AssetContainer>("robots");
			Assert.Single(robots.assets);
			Assert.Single(((AssetContainer)robots.assets[0]).assets);
		}
		finally
		{
			Engine.DataPath = data;
		}
	}

	[Theory]
	[InlineData(null, "ROBOT SKILLS")]
	[InlineData("NO SUCH LEVEL", "ROBOT SKILLS")]
	[InlineData("SENSORS 3: GYRO", "SENSORS 3: GYRO")]
	public void LevelIsTheSavedOneElseTheFirst(string saved, string level)
	{
		// A null row saves nothing, so the level comes from the fallback.
		if (saved != null)
			PlayerPrefs.SetString(levelKey, saved);
		// A saved name that matches no level also falls back to the first level, ROBOT SKILLS.
		Assert.Equal(level, LevelInfo.current.name);
		// The setter writes the level's name under the key, as the next line reads back.
		LevelInfo.current = ProductInfo.current.levels.Lookup("BELTWAY - 2 MINUTES");
		Assert.Equal("BELTWAY - 2 MINUTES", PlayerPrefs.GetString(levelKey));
	}

	[Theory]
	[InlineData(null, "sp1")]
	[InlineData("sp9", "sp1")]
	[InlineData("sp2", "sp2")]
	public void StartPointIsTheSavedOneElseTheFirstAndKeptAcrossLevels(string saved, string point)
	{
		if (saved != null)
			PlayerPrefs.SetString(pointKey, saved);
		// "sp9" is not among the start points, so the first one, sp1, is used.
		Assert.Equal(point, LevelInfo.currentStartingPoint.name);
		LevelInfo.current = ProductInfo.current.levels.Lookup("SEARCH AND RESCUE");
		// After a level change, the current start point is the new level's start point with the
		// same name, the very same object.
		Assert.Same(LevelInfo.current.startpoints.Lookup(point), LevelInfo.currentStartingPoint);
		LevelInfo.currentStartingPoint = LevelInfo.current.startpoints[1];
		Assert.Equal("sp2", PlayerPrefs.GetString(pointKey));
	}

	[Fact]
	public void RobotIsKeptAndOfferedOnlyOnItsPlatforms()
	{
		Desktop();
		Assert.Equal("Clampbot IQ", RobotInfo.current.name);
		RobotInfo.current = RobotInfo.List.Lookup("Omniplow IQ");
		Assert.Equal("Omniplow IQ", PlayerPrefs.GetString("VEX IQ Highrise Selected Robot"));
		// A platform that no robot suits leaves the list empty and the current robot null.
		PlatformInfo.current = PlatformInfo.Find(TPlatformType.URAI_UNKNOWN);
		Assert.Empty(RobotInfo.List);
		Assert.Null(RobotInfo.current);
		Desktop();
		// The saved name stays in PlayerPrefs, so returning to desktop brings back Omniplow IQ.
		Assert.Equal("Omniplow IQ", RobotInfo.current.name);
	}
}
