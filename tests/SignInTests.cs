/*
 * Drives the splash scene's sign-in and account screens through commands and checks the session
 * type left in Session.current and the scene reached. Account files are written into the test's
 * folder before commands.Start(): Accounts writes a local account with chosen badges, and CS2NUser
 * writes a user for the remote sign-in. SignInLocal writes that local account and logs straight
 * in, skipping the screens.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SignInTests : GameTest
{
	/// <summary>
	/// The badge slug used by the badge test, sent and then looked up per session.
	/// </summary>
	const string badge = "RVW-IQHR-1-BM1-1";

	// Ann Lee, user ann with password pw, an account of this computer that has earned those badges
	internal static void Accounts(string folder, params string[] slugs)
	{
		// Each slug becomes a badge element; with no slugs the user element is left empty.
		string badges = string.Concat(slugs.Select(s => "<badge slug=\"" + s + "\"/>"));
		File.WriteAllText(Path.Combine(folder, "accounts.xml"),
			"<accounts><user name=\"ann\" password=\"pw\" section=\"P3\" first=\"Ann\" last=\"Lee\">" + badges + "</user></accounts>");
	}

	internal static void SignInLocal(string folder, params string[] slugs)
	{
		Accounts(folder, slugs);
		Session.current = new LocalSession();
		Session.current.Login("ann", "pw", result => Assert.Equal(LoginResult.SUCCESS, result));
	}

	void CS2NUser()
	{
		File.WriteAllText(Path.Combine(folder, "cs2n.xml"),
			"<cs2n><user name=\"jdoe\" password=\"secret\" first=\"Jane\" last=\"Doe\"/></cs2n>");
	}

	// Types each text into the field of that name: field, text, field, text...
	void Fill(params string[] fieldsAndTexts)
	{
		// Steps two at a time, so the arguments must come in field and text pairs.
		for (int i = 0; i < fieldsAndTexts.Length; i += 2)
			Run("click " + fieldsAndTexts[i], "type " + fieldsAndTexts[i + 1]);
	}

	static string Scene()
	{
		return Scenes.Names[Application.loadedLevel];
	}

	[Fact]
	public void CS2NUserSignsInAndIsNamedOnTheSplash()
	{
		CS2NUser();
		commands.Start();
		Fill("textUsername", "jdoe", "textPassword", "secret");
		Run("click buttonSigninCS2N");
		Assert.IsType<CS2N>(Session.current);
		Assert.Equal("Menu", Scene());
		Run("click backButton");
		Assert.True(Shows("Currently logged in as:  Jane Doe"));
	}

	[Fact]
	public void RememberedLocalUserSignsInAgainAfterLoggingOut()
	{
		Accounts(folder);
		commands.Start();
		// The remember toggle is clicked by its index among the screen elements, the first toggle
		// found.
		Run("click tabLocal", "click #" + Engine.Screen.IndexOf(Find(s => s.kind == "toggle")));
		Fill("textUsername", "ann", "textPassword", "pw");
		Run("key Return");
		Assert.Equal("Menu", Scene());
		Run("click backButton", "click LOG OUT");
		Assert.IsType<NullSession>(Session.current);
		// After logging out the remembered name is back in the field, and Return alone signs the
		// user in again.
		Assert.Equal("ann", Find(s => s.name == "textUsername").text);
		Run("key Return");
		Assert.IsType<LocalSession>(Session.current);
		Assert.Equal("Ann Lee", Session.current.GetUserFullName());
	}

	[Fact]
	public void GuestSignsIn()
	{
		commands.Start();
		Run("click tabLocal", "click buttonSigninGuest");
		Assert.IsType<GuestSession>(Session.current);
		Assert.Equal("Menu", Scene());
	}

	[Theory]
	[InlineData("tabCS2N", "jdoe", "buttonSigninCS2N", "Could not log into CS2N.\nCheck your username and password")]
	[InlineData("tabLocal", "ann", "buttonSigninLocal", "Your username or password are incorrect")]
	public void WrongPasswordIsRefused(string tab, string user, string button, string message)
	{
		CS2NUser();
		Accounts(folder);
		commands.Start();
		Run("click " + tab);
		Fill("textUsername", user, "textPassword", "nope");
		Run("click " + button);
		Assert.True(Shows(message));
		Assert.IsType<NullSession>(Session.current);
		// A refused password leaves the user on the splash with no session.
		Assert.Equal("Splash", Scene());
	}

	[Fact]
	public void UnreachableCS2NIsSaidAndRefused()
	{
		commands.Start();
		// With no remote user file written here, the splash reports that it cannot connect and
		// disables the remote sign-in button; Return still tries it and logs the failure.
		Assert.True(Shows("Connecting to CS2N...\nMake sure you are connected to the Internet or use a local account"));
		Assert.False(Find(s => s.image == "buttonSigninCS2N").enabled);
		Fill("textUsername", "jdoe", "textPassword", "secret");
		Run("key Return");
		Assert.True(Printed("log: CS2N Unreachable"));
		Assert.IsType<NullSession>(Session.current);
	}

	[Fact]
	public void NewLocalAccountNeedsEveryFieldThenSignsIn()
	{
		commands.Start();
		// Creating with every field empty is refused with a message.
		Run("click tabLocal", "click buttonCreateLocal", "click buttonNewUser");
		Assert.True(Shows("Please fill out all information fields"));
		Fill("textFirstname", "Ann", "textLastname", "Lee", "textSection", "P3", "textUsername", "ann", "textPassword", "pw");
		Run("click buttonNewUser");
		Assert.IsType<LocalSession>(Session.current);
		Assert.Equal("Ann Lee", Session.current.GetUserFullName());
		Assert.Equal("Menu", Scene());
		// The account file does not hold the password as the quoted plain text.
		Assert.DoesNotContain("\"pw\"", File.ReadAllText(Path.Combine(folder, "accounts.xml")));
	}

	[Fact]
	public void TakenNameIsRefused()
	{
		Accounts(folder);
		commands.Start();
		Run("click tabLocal", "click buttonCreateLocal");
		Fill("textFirstname", "Al", "textLastname", "Bo", "textSection", "P4", "textUsername", "ann", "textPassword", "x");
		Run("click buttonNewUser");
		Assert.True(Shows("That username is already taken. Please choose a different one"));
		Assert.IsType<NullSession>(Session.current);
		// Starts at SUCCESS so the assert holds only if the callback changes it; ERROR_SEARCH
		// shows the refused create stored no second account for that name.
		LoginResult result = LoginResult.SUCCESS;
		new LocalSession().Login("ann", "x", r => result = r);
		Assert.Equal(LoginResult.ERROR_SEARCH, result);
	}

	[Fact]
	public void BadgesAreKeptPerUserButNotForGuests()
	{
		Accounts(folder);
		// A second user is added straight through NewUser, next to the written account.
		new LocalSession().NewUser("bo", "x", "P4", "Bo", "Ka");
		SignInLocal(folder);
		List<string> earned = new List<string>();
		Session.current.AchievementEarned += a => earned.Add(a.slug);
		// The same badge sent twice in one call is reported once.
		Session.current.SendAchievements(new AchievementRef[] { new AchievementRef(badge), new AchievementRef(badge) });
		Assert.Equal(new string[] { badge }, earned);

		// Fresh sessions logged in from the file show the badge kept for the first user only.
		LocalSession ann = new LocalSession();
		ann.Login("ann", "pw", result => { });
		LocalSession bo = new LocalSession();
		bo.Login("bo", "x", result => { });
		Assert.True(ann.GetAchievementInfo(badge).passed);
		Assert.False(bo.GetAchievementInfo(badge).passed);

		// A guest's badges stay in that session: a new guest session hasn't got them.
		GuestSession guest = new GuestSession();
		guest.SendAchievements(new AchievementRef[] { new AchievementRef(badge) });
		Assert.True(guest.GetAchievementInfo(badge).passed);
		Assert.False(new GuestSession().GetAchievementInfo(badge).passed);
	}
}
