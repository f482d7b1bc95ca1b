// The menu's jobs: the sound toggle, instructions (from the menu and from the pause menu), about,
// and quitting by the back key or the Quit button.
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The on/off state is read from the sprite shown in the sounds button's foreground, not from
	/// the saved setting.
	/// </summary>
	static string soundIcon()
	{
		ButtonController b = GameObject.Find("3.BtnSounds").GetComponent<ButtonController>();
		return b._goForeground.GetComponentInChildren<tk2dSprite>().CurrentSpriteName;
	}

	[Fact]
	public void SoundsButtonTurnsTheMusicOffSavedAcrossARestartAndOnAgain()
	{
		Play.start();
		Play.click("3.BtnSounds");
		// In what show prints, music=1 is off and music=0 is on.
		Assert.Contains("music: musicMenu (stopped); setting music=1 (off)", Host.show());
		Assert.Equal("bigbut_items/3", soundIcon());
		// The setting is saved: a restarted player keeps the music off and shows the off icon.
		Host.start();
		Host.wait(1f);
		Assert.Contains("(stopped); setting music=1 (off)", Host.show());
		Assert.Equal("bigbut_items/3", soundIcon());
		Play.click("3.BtnSounds");
		Assert.Contains("music: musicMenu (playing); setting music=0 (on)", Host.show());
		Assert.Equal("bigbut_items/2", soundIcon());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void InstructionsOpenFromTheMenuAndThePauseMenuAndGoBackWhereTheyCameFrom()
	{
		Play.start();
		Play.click("2.BtnInstructions");
		string s = Host.show();
		Assert.StartsWith("screens: instructions", s);
		Assert.Contains("InstTitle: Instructions", s);
		Assert.Contains("InstControls: Swipe a jewel to swap it with its neighbour.", s);
		// The text table joins a height to a text after a tilde, and none of those suffixes may
		// reach the screen.
		Assert.DoesNotContain("~", s);
		Play.click("BtnInstBack");
		Assert.Equal("screens: menu", Play.screen());
		Host.wait(1f);
		Play.click("2.BtnInstructions");
		Play.key("Escape");
		Assert.Equal("screens: menu", Play.screen());
		Host.wait(1f);

		// Play.level goes from the menu through the level list, the quick view and the goal
		// window, then waits until the board settles.
		Play.level(1);
		Play.click("BtnPause");
		Play.click("BtnPauseInstructions");
		Assert.Equal("screens: instructions", Play.screen());
		Play.click("BtnInstBack");
		// Instructions opened from the pause menu go back to the pause menu, not to the main menu.
		Assert.Equal("screens: pause", Play.screen());
		// Back in the pause menu, the back key resumes the level.
		Play.key("Escape");
		Assert.Equal("screens: game", Play.screen());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void AboutOpensAndBothBackWaysReturnToTheWholeMenu()
	{
		Play.start();
		Play.click("4.BtnAbout");
		Assert.StartsWith("screens: about\nbuttons: BtnAboutBack", Host.show());
		Play.click("BtnAboutBack");
		Host.wait(1f);
		// The whole button list is checked, so after about every menu button must be back, not
		// only the menu screen.
		Assert.StartsWith("screens: menu\nbuttons: 1.BtnPlay 2.BtnInstructions 3.BtnSounds 4.BtnAbout 5.BtnQuit", Host.show());
		Play.click("4.BtnAbout");
		Play.key("Escape");
		Host.wait(1f);
		Assert.StartsWith("screens: menu\nbuttons: 1.BtnPlay 2.BtnInstructions 3.BtnSounds 4.BtnAbout 5.BtnQuit", Host.show());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void BackKeyOnTheMenuAndTheQuitButtonQuit()
	{
		Play.start();
		// Application.quitRequested shows that a quit was asked for; it is false on a fresh start.
		Assert.False(Application.quitRequested);
		// Host.key is called directly, so no result is asserted and no half-second wait follows.
		Host.key("Escape");
		Assert.True(Application.quitRequested);
		// A second fresh start tests the Quit button apart from the back key.
		Play.start();
		Play.click("5.BtnQuit");
		Assert.True(Application.quitRequested);
		Assert.Equal("", Play.errors());
	}
}
