/*
 * Drives the splash, main menu and end screens through fixed numbers of run steps and checks the
 * fade alpha and the loaded scene name at chosen points. The splash and end screens fade in, hold,
 * fade out and then load the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Every fade check below goes through this one value, the alpha of the shared screen colour.
	/// </summary>
	static float Alpha() { return Scenes.screen.color.a; }

	[Fact]
	public void TheSplashFadesInAndOutThenTheMainMenuLoads()
	{
		Game.Load("Splash");
		// The alpha is 0.5 after 25 steps and at least 1 after 100 more. It is back at 0.5 after
		// 50 more, and the main menu has loaded 30 steps after that.
		Game.Run(25);
		Assert.Equal(0.5f, Alpha(), 2);
		Game.Run(100);
		Assert.True(Alpha() >= 1);
		Game.Run(50);
		Assert.Equal(0.5f, Alpha(), 2);
		Game.Run(30);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SubmitGrowsTheLoadingBarWithTheProgressUntilTheLevelLoads()
	{
		Game.Load("MainMenu");
		Game.Run(1, "Submit");
		Assert.True(levelSwitchLoadingbar.instance.GetComponent<UnityEngine.UI.Image>().enabled);

		List<float> heights = new List<float>();
		// Sampling stops when the scene changes or after ten samples. At least three samples must
		// each be strictly taller than the one before.
		while (Application.loadedLevelName == "MainMenu" && heights.Count < 10)
		{
			heights.Add(((RectTransform)Scenes.loadingBar.transform).sizeDelta.y);
			EngineHost.Run(1);
		}
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.True(heights.Count > 2);
		for (int i = 1; i < heights.Count; i++) { Assert.True(heights[i] > heights[i - 1]); }
	}

	[Fact]
	public void EscapeInTheMainMenuFadesToBlackAndQuits()
	{
		Game.Load("MainMenu");
		Game.Press(KeyCode.Escape);
		// After 75 steps the fade is about halfway, checked to one decimal, and quitting must wait
		// until the fade is nearly complete.
		Game.Run(75);
		Assert.Equal(0.5f, Alpha(), 1);
		Assert.False(EngineHost.hasQuit);
		Game.Run(30);
		Assert.True(Alpha() > 0.95f);
		Assert.True(EngineHost.hasQuit);
	}

	[Theory]
	[InlineData("WinScreen")]
	[InlineData("LoseScreen")]
	public void TheEndScreensFadeInThenAfterTheDisplayTimeFadeOutToTheMainMenu(string scene)
	{
		Game.Load(scene);
		Game.Run(25);
		Assert.Equal(0.5f, Alpha(), 2);
		// After 250 more steps the end screen is still shown with a partial alpha, so the fade out
		// has begun but not finished.
		Game.Run(250);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.InRange(Alpha(), 0.3f, 0.7f);
		Game.Run(30);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
