// The level screen: the goal and rules windows of each mode, the board at start, and the pause menu.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the app with Play.start and ends asserting Play.errors() is empty.
/// </summary>
public class GameScreenTests
{
	[Fact]
	public void EachModeShowsItsGoalAndRulesAndStartsWithoutAMatch()
	{
		// One row per level, 1 to 5 in order: the goal text, then the start of the rules text.
		string[,] texts = {
			{ "Get 1500 points", "Score as many points as you can before you run out of moves." },
			{ "Get 1000 points", "Score as many points as you can before the time runs out." },
			{ "Break all the blocks", "Make matches on the blocks to break them." },
			{ "Bring down 2 steel cubes", "Clear the jewels under the steel cubes" },
			{ "Catch 3 colour cubes", "Colour cubes rise one row with every move." } };
		for (int n = 1; n <= 5; n++)
		{
			Play.start();
			// Setting the level's key to 1 unlocks it so BtnLevel n can be clicked from the level
			// list.
			PlayerPrefs.SetInt("level" + n, 1);
			Play.click("1.BtnPlay");
			Play.click("BtnLevel" + n);
			Play.click("BtnQuickPlay");
			Assert.Equal("screens: game, goal window", Play.screen());
			Assert.Equal(texts[n - 1, 0], Play.label("GoalText"));
			// Checked while the goal window still covers the board: the dealt board holds no three
			// in a row or column.
			Assert.False(Board.hasRun(Board.types()));
			Play.click("WindowGoal");
			// Settled after the goal window closes so BtnRules is clicked on an idle board.
			Play.settle();
			Play.click("BtnRules");
			Assert.StartsWith(texts[n - 1, 1], Play.label("RulesText"));
			Assert.Equal("", Play.errors());
		}
	}

	[Fact]
	public void RulesWindowHidesTheBoardAndClosesBackToPlay()
	{
		Play.start();
		Play.level(1);
		Play.click("BtnRules");
		string s = Host.show();
		Assert.StartsWith("screens: game, rules window", s);
		Assert.Contains("RulesTitle: Rules", s);
		// While the rules window is open it is the only button, and the board is listed as hidden.
		Assert.Contains("buttons: WindowRules\n", s);
		Assert.Contains("board (row numbers at left, column numbers on top), hidden now:", s);
		Play.click("WindowRules");
		s = Host.show();
		Assert.StartsWith("screens: game\n", s);
		Assert.Contains("buttons: BtnRules BtnPause\n", s);
		Assert.Contains("board (row numbers at left, column numbers on top):", s);
		// Play goes on: the back key now opens the pause menu.
		Play.key("Escape");
		Assert.Equal("screens: pause", Play.screen());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void PauseByBackKeyButtonOrBackgroundStopsTheClockUntilResumed()
	{
		Play.start();
		PlayerPrefs.SetInt("level2", 1);
		Play.level(2);
		// The clock is read before any pause so the final check can compare against it.
		int time = int.Parse(Play.label("TimeLeft"));
		Play.key("Escape");
		Assert.Equal("screens: pause", Play.screen());
		Host.wait(5f);
		Play.key("Escape");
		Assert.Equal("screens: game", Play.screen());
		Play.click("BtnPause");
		Assert.Equal("screens: pause", Play.screen());
		Host.wait(5f);
		Play.click("BtnResume");
		Assert.Equal("screens: game", Play.screen());
		Host.pause();
		Host.wait(5f);
		Host.resume();
		Host.wait(0.5f);
		// Coming back from the background lands on the pause menu rather than on the game.
		Assert.Equal("screens: pause", Play.screen());
		Play.click("BtnResume");
		// 15 s paused, about 2 s played.
		Assert.InRange(time - int.Parse(Play.label("TimeLeft")), 0, 2);
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void RestartFromPauseShowsTheGoalAgainWithFullMovesAndNoScore()
	{
		Play.start();
		Play.level(1);
		// Seed 1's board: row 4 holds 4 2 0 0 3 0 4 0; swapping columns 4 and 5 lines up three 0s.
		Assert.True(Host.swipe(4, 4, "right"));
		Host.frames(12);   // paused while the match explodes
		// One swap has used one of the 20 moves.
		Assert.Equal(19, Play.controller().getRemainingMoves());
		Assert.True(Play.controller().getScore() > 0);
		Play.click("BtnPause");
		Play.click("BtnRestart");
		string s = Host.show();
		Assert.StartsWith("screens: game, goal window", s);
		// The goal window already shows the reset values, score 0 and 20 moves, before it is
		// closed.
		Assert.Contains("level 1 (moves): score 0, moves 20;", s);
		Play.click("WindowGoal");
		Play.settle();
		Assert.Equal("0", Play.label("Score"));
		Assert.Equal("20", Play.label("MovesLeft"));
		Assert.False(Board.hasRun(Board.types()));
		Assert.True(Board.swipeAMatch());   // the new board plays on
		Assert.Equal(19, Play.controller().getRemainingMoves());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void MenuFromPauseReturnsToTheMenuMusicAndALevelPlaysAgain()
	{
		Play.start();
		Play.level(1);
		Assert.Contains("music: musicGame (playing)", Host.show());
		Play.click("BtnPause");
		Play.click("BtnMenu");
		// A second passes before reading, and the menu's music is by then playing.
		Host.wait(1f);
		string s = Host.show();
		Assert.StartsWith("screens: menu\nbuttons: 1.BtnPlay 2.BtnInstructions 3.BtnSounds 4.BtnAbout 5.BtnQuit", s);
		Assert.Contains("music: musicMenu (playing)", s);
		Play.level(1);
		s = Host.show();
		Assert.StartsWith("screens: game", s);
		Assert.Contains("level 1 (moves): score 0, moves 20;", s);
		// No "_" after the board heading: every cell of the new board holds a jewel, with no gap
		// left from the level that was quit.
		Assert.DoesNotContain("_", s.Substring(s.IndexOf("board")));
		Assert.Equal("", Play.errors());
	}
}
