/*
 * Tests drive the splash screen with scripted clicks and check what it shows, which scene loads,
 * what gets printed and the session afterward. Each test sets up its session, download file or
 * platform before commands.Start opens the screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
	[Fact]
	public void SplashShowsVersionAndUserOpensGuideStartsAndLogsOut()
	{
		SignInTests.SignInLocal(folder);
		commands.Start();
		Run("click backButton");
		Assert.True(Shows("VERSION: 1.0.0"));
		Assert.True(Shows("Currently logged in as:  Ann Lee"));
		Run("click User Guide");
		Assert.True(Printed("open: " + Path.Combine(Path.GetDirectoryName(Application.dataPath), "Documents", "BeltwayUserGuide.pdf")));
		Run("click START");
		Assert.Equal("Menu", Scenes.Names[Application.loadedLevel]);
		// Logging out from the splash leaves a NullSession and brings back the textUsername
		// sign-in field.
		Run("click backButton", "click LOG OUT");
		Assert.IsType<NullSession>(Session.current);
		Assert.NotNull(Find(s => s.name == "textUsername"));
	}

	void Downloads(string version)
	{
		// The download entry's version is what the splash compares against its own 1.0.0.
		File.WriteAllText(Path.Combine(folder, "renmeren.xml"), "<renmeren><user name=\"ann\" password=\"pw\" first=\"Ann\" last=\"Lee\"/>" +
			"<download version=\"" + version + "\" url=\"http://downloads.example/rvw-" + version + ".exe\"/></renmeren>");
	}

	[Fact]
	public void RenmerenSessionIsOfferedOnlyANewerVersion()
	{
		Downloads("1.1.0");
		Session.current = new RENMEREN();
		Session.current.Login("ann", "pw", result => { });
		commands.Start();
		Run("click backButton");
		Assert.True(Shows("NEW VERSION: 1.1.0 AVAILABLE!"));
		Run("click DOWNLOAD NOW");
		Assert.True(Printed("open: http://downloads.example/rvw-1.1.0.exe"));

		// The file is rewritten before START and back reopen the splash, so the equal version
		// offers nothing.
		Downloads("1.0.0");
		Run("click START", "click backButton");
		Assert.False(Shows("NEW VERSION"));
	}

	/// <summary>
	/// With these cases, PC requests a quit and logs the wrong platform, while URAI_UNKNOWN does
	/// neither.
	/// </summary>
	[Theory]
	[InlineData(TPlatformType.URAI_UNKNOWN, false)]
	[InlineData(TPlatformType.PC, true)]
	public void SplashRunsOnTheDesktopOnly(TPlatformType platform, bool quits)
	{
		BinderData.PlatformType = platform;
		commands.Start();
		Assert.Equal(quits, Engine.QuitRequested);
		Assert.Equal(quits, Printed("log: Wrong platform"));
	}
}
