/*
 * Tests the main menu before any level. It covers choosing Start or Quit by keyboard and mouse,
 * the counts, scrolling transmissions, arrow and logo the menu draws, and how Program.Main saves
 * the death and victory counts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static MainMenu menu { get { return Game.master.GetComponent<MainMenu>(); } }

	[Fact]
	public void forwardTogglesTheChoiceAndFireConfirmsIt()
	{
		Game.start("choice", 1);
		Program.step("Forward");
		Assert.Equal(MainMenu.MainMenuSelection.Quit, menu.currentMenuSelection);
		Assert.Equal("blip", Game.master.audio.lastPlayed.name);
		Program.step("ForwardBackwardAxis");
		Assert.Equal(MainMenu.MainMenuSelection.Start, menu.currentMenuSelection);
		// Backward toggles back to Quit, so Fire then quits.
		Program.step("Backward");
		Program.step("Fire");
		Assert.True(Host.quit);
	}

	[Fact]
	public void theMenuShowsTheCountsTheTransmissionsTheArrowAndTheLogo()
	{
		Game.start("screen", 1);
		PlayerPrefs.SetInt("deaths", 1);
		PlayerPrefs.SetInt("victories", 2);
		Host.runFrame(0.01f);
		Assert.True(Game.drew("1 Unlawful Death"));
		Assert.True(Game.drew("2 Lawful Victories"));
		Assert.True(Game.drew("menuStart"));
		Assert.True(Game.drew("logo"));
		// The draws are two counts, seven transmission lines, the arrow and the logo.
		Assert.Equal(2 + 7 + 2, Host.drawn.Count);

		// the first message has scrolled past its end and the roll drops it: the one that slides
		// into slot 0 is still drawn
		MainMenu.ScrollingText first = menu.scrollingTextList[0];
		// Moving the loop time 100 seconds back marks the first message as scrolled past, and the
		// fixed seed fixes what the roll does next.
		first.lastLoopTime = -100f;
		menu.scrollingTextList[0] = first;
		UnityEngine.Random.seed = 3;
		Host.runFrame(0.01f);
		Assert.Equal(6, menu.scrollingTextList.Count);
		Assert.True(Game.drew("QUARANTINE LOCKDOWN ENGAGED. DISTRESS SIGNAL SENT"));

		bool lost = false;
		// The 800 half-second frames run 400 seconds. The lost message shows at some point, and by
		// the end only the two counts, the arrow and the logo are drawn.
		for (int i = 0; i < 800; i++) {
			Host.runFrame(0.5f);
			lost |= Game.drew("Transmissions lost...");
		}
		Assert.True(lost);
		Assert.Equal(2 + 2, Host.drawn.Count);
	}

	[Fact]
	public void pointingSelectsAButtonAndAClickStartsOrQuits()
	{
		Game.start("mouse", 1);
		Program.step("point QuitButton");
		Assert.Equal(MainMenu.MainMenuSelection.Quit, menu.currentMenuSelection);
		Program.step("point StartButton");
		Assert.Equal(MainMenu.MainMenuSelection.Start, menu.currentMenuSelection);
		Assert.Equal(Screen.height / 2f - 26, Assert.Single(Host.drawn, d => d.Key == "menuArrow").Value.y);
		Program.step("click");
		Assert.Equal(1, Application.loadedLevel);

		// Game.start deletes the prefs file and starts again, so the second half begins from a
		// fresh menu.
		Game.start("mouse", 1);
		Program.step("point QuitButton");
		Program.step("click");
		Assert.True(Host.quit);
	}

	[Fact]
	public void quittingCountsADeathOnlyWhileALevelRunsAndKeepsOnlyTheCounts()
	{
		Directory.SetCurrentDirectory(Path.GetTempPath());
		File.Delete("playerprefs.txt");
		Host.setPrefsFile("playerprefs.txt");
		PlayerPrefs.SetInt("level", 3);
		Console.SetIn(new StringReader("Return\n"));
		// Main reads its inputs from Console.In. Return enters level 3 and the input then ends,
		// which counts a death and leaves only the two count lines in the file.
		Program.Main();
		Assert.Equal(new string[] {"deaths 1", "victories 0"}, File.ReadAllLines("playerprefs.txt"));

		Console.SetIn(new StringReader("Forward\nReturn\n"));
		// This run ends at the menu with Quit chosen and no level entered, so the count stays at
		// 1.
		Program.Main();
		Assert.Equal(1, PlayerPrefs.GetInt("deaths", 0));
	}
}
