/*
 * Signs a user in, either by local sign-in with two achievement ids or as a guest who is then sent
 * one, and opens a menu scene. It clicks the badge button and checks the badges listed, then
 * clicks Create PDF and checks the file written into the test folder. The PDF is read as Latin-1
 * so that each byte becomes one character. Titles and descriptions are matched inside parentheses,
 * which delimit PDF literal strings.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class BadgeTests : GameTest
{
	// The badge window of each of the three menus lists the user's earned badges, and its "Create PDF" writes them
	[Theory]
	[InlineData("Menu", TPlatformType.desktop)]
	[InlineData("MenuClassic", TPlatformType.PC)]
	[InlineData("Menu2", TPlatformType.PC)]
	public void BadgeWindowShowsEarnedBadgesAndMakesTheirPDF(string scene, TPlatformType platform)
	{
		SignInTests.SignInLocal(folder, "RVW-IQHR-1-BM1-1", "RVW-IQHR-3-SAR-1");
		BinderData.PlatformType = platform;
		Load(scene);
		Run("click badgeButton");
		Assert.True(Shows("Ann Lee's Badges: "));
		Assert.True(Shows("Basic Movement 1: Checkpoint 1"));
		Assert.True(Shows("Search and Rescue: Master"));
		Assert.False(Shows("Basic Movement 1: Checkpoint 2"));

		Run("click Create PDF");
		string path = Path.Combine(folder, "Badges.pdf");
		Assert.True(Printed("open: " + path));
		string pdf = File.ReadAllText(path, Encoding.Latin1);
		Assert.Contains("(Ann Lee's Badges)", pdf);
		Assert.Contains("(Basic Movement 1: Checkpoint 1)", pdf);
		Assert.Contains("(Reached checkpoint 1 of Basic Movement 1.)", pdf);
		Assert.Contains("(Search and Rescue: Master)", pdf);
		Assert.Contains("(Completed the Search and Rescue mission.)", pdf);
		// Only the two signed-in achievements are earned, so the second checkpoint must be absent
		// from the PDF as well as from the window.
		Assert.DoesNotContain("Checkpoint 2", pdf);
	}

	[Fact]
	public void GuestsBadgeWindowIsNamedGuest()
	{
		Session.current = new GuestSession();
		Session.current.SendAchievements(new AchievementRef[] { new AchievementRef("RVW-IQHR-1-PSKILLS-1") });
		Desktop();
		Load("Menu");
		Run("click badgeButton");
		Assert.True(Shows("Guest's Badges: "));
		Assert.True(Shows("Programming Skills: 12 Points"));
		Run("click Create PDF");
		Assert.Contains("(Guest's Badges)", File.ReadAllText(Path.Combine(folder, "Badges.pdf"), Encoding.Latin1));
	}
}
