using System.Linq;
using UnityEngine;
using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void GuestSignsIn()
	{
		commands.Start();
		Run("click tabLocal", "click buttonSigninGuest");
		Assert.IsType<GuestSession>(Session.current);
		Assert.Equal("Menu", Scenes.Names[Application.loadedLevel]);
	}

	[Fact]
	public void GuestSignsInAgain()
	{
		commands.Start();
		Run("click tabLocal", "click buttonSigninGuest");
		Assert.IsType<GuestSession>(Session.current);
		Assert.Equal("Menu", Scenes.Names[Application.loadedLevel]);
	}
}
