/*
 * Drives the menu scenes through text commands and checks what they leave behind: the scene
 * loaded, the robot, level and start point kept in PlayerPrefs, the graphics quality, printed open
 * requests and preview text. Each test sets a platform before loading a scene, either through
 * Desktop() or by writing BinderData.PlatformType. The platform theory shows why the order
 * matters: a menu checks that platform as it loads and then quits or switches it. AssertChosen is
 * shared by the tests that end by pressing a play or start button.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Checks the four results a play or start button leaves: the loaded scene, looked up by index
	/// in Scenes.Names, and the robot, level and start point strings under their PlayerPrefs keys.
	/// </summary>
	static void AssertChosen(string scene, string robot, string level, string point)
	{
		Assert.Equal(scene, Scenes.Names[Application.loadedLevel]);
		Assert.Equal(robot, PlayerPrefs.GetString("VEX IQ Highrise Selected Robot"));
		Assert.Equal(level, PlayerPrefs.GetString("VEX IQ Highrise Selected Level"));
		Assert.Equal(point, PlayerPrefs.GetString("VEX IQ Highrise Selected Startpoint"));
	}

	[Fact]
	public void MenuKeepsTheChoicesAndPlaysTheLevel()
	{
		Desktop();
		Load("Menu");
		Run("click CLAWBOT IQ - DELUXE");
		Assert.True(Shows("LENGTH: 35 cm | WIDTH: 26 cm"));
		Assert.True(Shows("WHEELS: 6.4 cm diameter"));
		// The blue button sets the start point that AssertChosen later reads as sp2; the Menu2
		// tests, which click no start point, end with sp1.
		Run("click HIGHRISE", "click CS2N COMPETITION", "click blueButton");
		// Quality is switched low and then high before closing, so the last choice is the one
		// kept: level 2, both stored and applied to QualitySettings.
		Run("click settingButton", "click LOW (FASTER)", "click HIGH (SLOWER)", "click closeButton", "click playButton");
		AssertChosen("Highrise", "Clawbot IQ - Deluxe", "CS2N COMPETITION", "sp2");
		// The default of 0 makes a missing key fail rather than pass.
		Assert.Equal(2, PlayerPrefs.GetInt("GraphicsQualityLevel", 0));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void MenuOpensDocumentAndWebPageAndKeepsTutorialSetting()
	{
		Desktop();
		Load("Menu");
		Run("click TRAINING", "click SEARCH AND RESCUE", "click pFDStyle", "click webButton", "click settingButton", "click TUTORIALS:");
		// The document is looked for under Documents beside the data folder, the parent of
		// Application.dataPath, and the open is seen only as a printed line.
		Assert.True(Printed("open: " + Path.Combine(Path.GetDirectoryName(Application.dataPath), "Documents", "SearchAndRescue.pdf")));
		Assert.True(Printed("open: http://product-site.example/iq/"));
		Assert.False(VirtualWorldGlobalVars._ShowTutorial);
	}

	[Theory]
	[InlineData("TRAINING", "BASIC MOVEMENT 1")]
	[InlineData("BELTWAY", "BELTWAY - UNLIMITED")]
	public void TableTabChoosesItsFirstTable(string tab, string level)
	{
		Desktop();
		Load("Menu");
		Run("click " + tab);
		// With no table chosen yet, clicking a tab selects that tab's first table.
		Assert.Equal(level, LevelInfo.current.name);
	}

	[Fact]
	public void MenuComesBackToTheLevelLastPlayed()
	{
		Desktop();
		Load("Menu");
		Run("click TRAINING", "click SENSORS 3: GYRO", "click playButton");
		// Loading the menu again after play selects the level last played rather than its tab's
		// first table.
		Load("Menu");
		Assert.Equal("SENSORS 3: GYRO", LevelInfo.current.name);
	}

	[Fact]
	public void ClassicMenuChoosesRobotTableAndStartPoint()
	{
		// The classic menu quits on desktop, so PC is set directly before loading it.
		BinderData.PlatformType = TPlatformType.PC;
		Load("MenuClassic");
		Run("click CLAWBOT IQ", "click chooseGameModeButton", "click SEARCH AND RESCUE", "click chooseStartPointButton", "click blueButton");
		Assert.True(Shows("BLUE START POINT"));
		Run("click startButton");
		// The search and rescue table loads the Training scene.
		AssertChosen("Training", "Clawbot IQ", "SEARCH AND RESCUE", "sp2");
	}

	[Fact]
	public void Menu2ChoosesRobotAndTable()
	{
		BinderData.PlatformType = TPlatformType.PC;
		Load("Menu2");
		Run("click OMNIPLOW IQ", "click highriseButton", "click CS2N COMPETITION", "click startButton");
		AssertChosen("Highrise", "Omniplow IQ", "CS2N COMPETITION", "sp1");
	}

	[Fact]
	public void Menu2BeltwayTabPlaysTheBeltway()
	{
		BinderData.PlatformType = TPlatformType.PC;
		Load("Menu2");
		Run("click beltwayButton", "click startButton");
		AssertChosen("Beltway", "Clampbot IQ", "BELTWAY - UNLIMITED", "sp1");
	}

	[Fact]
	public void LevelOpensNoTutorialForAUserWhoHasSeenIt()
	{
		// The account's variable marks the tutorial of start point sp1 as seen, and BASIC MOVEMENT
		// 1 starts at sp1.
		File.WriteAllText(Path.Combine(folder, "accounts.xml"), "<accounts><user name=\"ann\" password=\"pw\" first=\"Ann\" last=\"Lee\">"
			+ "<variable name=\"SeenTutorial Tutorial-sp1\" value=\"1\"/></user></accounts>");
		Session.current = new LocalSession();
		Session.current.Login("ann", "pw", result => Assert.Equal(LoginResult.SUCCESS, result));
		Desktop();
		Load("Menu");
		Run("click TRAINING", "click BASIC MOVEMENT 1", "click playButton");
		Assert.Equal("Training", Scenes.Names[Application.loadedLevel]);
		// A shown element with the CloseButton style is taken as the tutorial window being open.
		Assert.Null(Find(s => s.style == "CloseButton"));
	}

	[Theory]
	[InlineData("MenuClassic", TPlatformType.PC, TPlatformType.Windows)]
	[InlineData("MenuClassic", TPlatformType.desktop, null)]
	[InlineData("Menu2", TPlatformType.URAI_UNKNOWN, TPlatformType.PC)]
	[InlineData("Menu2", TPlatformType.desktop, null)]
	public void MenuRunsOnItsPlatformOnly(string scene, TPlatformType platform, TPlatformType? runsOn)
	{
		BinderData.PlatformType = platform;
		Load(scene);
		Assert.Equal(runsOn == null, Engine.QuitRequested);
		Assert.Equal(runsOn ?? platform, BinderData.PlatformType);
	}

	[Fact]
	public void PreviewListsTheRobotsPortsByChannel()
	{
		Desktop();
		Load("Menu");
		Run("click CLAWBOT IQ - DELUXE");
		// Motors come first, then sensors, each group in port order, and each device is listed
		// once per connection.
		Assert.Equal(new string[] { "leftMotor: Port 1", "rightMotor: Port 6", "armMotor: Port 10", "clawMotor: Port 11",
			"leftEncoder: Port 1", "touchLED: Port 2", "colorSensor: Port 3", "gyroSensor: Port 4", "rightEncoder: Port 6",
			"distanceSensor: Port 7", "armPotentiometer: Port 8", "irSeeker: Port 9" },
			Engine.Screen.Where(s => s.style == "anatomyTextStyle").Select(s => s.text));
		// a port the platform lacks is left out
		RobotInfo.List.Lookup("Clawbot IQ").motors.Lookup("clawMotor").connections[0].port = "Port 13";
		// Picking another robot rebuilds the preview; with the claw motor moved to Port 13 only
		// four entries remain.
		Run("click CLAWBOT IQ");
		Assert.Equal(new string[] { "leftMotor: Port 1", "rightMotor: Port 6", "armMotor: Port 10", "touchLED: Port 2" },
			Engine.Screen.Where(s => s.style == "anatomyTextStyle").Select(s => s.text));
	}

	[Fact]
	public void PreviewPointsAnArrowAlongEachJoint()
	{
		Desktop();
		Load("Menu");
		// Each arrow clone's name ends in its joint in parentheses, so the part from the last '('
		// names the joint it points along.
		Assert.Equal(new string[] { "(leftMotor)", "(rightMotor)", "(clampMotor)" },
			Object.FindObjectsOfType<Transform>().Where(t => t.name.Contains(" Arrow(Clone) ")).Select(t => t.name.Substring(t.name.LastIndexOf('('))));
	}
}
