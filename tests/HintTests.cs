// Help for a stuck player: the hint after the delay, and the reshuffle (no move left, or key A).
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class HintTests
{
	static HashSet<(int, int)> hinted()
	{
		var set = new HashSet<(int, int)>();
		for (int x = 0; x < Board.cols(); x++)
			for (int y = 0; y < Board.rows(); y++)
				if (Host.JewelAt(x, y) != null && Host.JewelAt(x, y).isPlaying("jewelHint")) set.Add((x, y));
		return set;
	}

	static ReshuffleController bagOf()
	{
		return Play.game()._gameObjects._goReshuffleContainer.GetComponent<ReshuffleController>();
	}

	[Fact]
	public void HintPlaysOnAPossibleMoveAfterTheDelay()
	{
		Board.open(6);
		Host.wait(3.5f);                           // the level opened about 0.6 s ago
		Assert.Empty(hinted());
		Assert.True(Board.until(() => hinted().Count > 0, 120));
		// Row 0 reads 4 4 2 4: moving the last 4 left makes a line.
		Assert.Equal(Board.cells((0, 0), (1, 0), (3, 0)), hinted());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void NoMoveLeftShowsTheMessageAndReshufflesIntoAMove()
	{
		Play.start();
		UnityEngine.PlayerPrefs.SetInt("level10", 1);
		Play.click("1.BtnPlay");
		Play.click("BtnLevel10");
		Play.click("BtnQuickPlay");
		HintController hint = Play.game().GetComponent<HintController>();
		Assert.False(hint.isPossibleMove());      // level 10: colour (x + y) % 4, no move anywhere
		string stuck = Board.text();
		Play.click("WindowGoal");
		Assert.True(Board.shows("message: nomoremoves"));
		ReshuffleController bag = bagOf();
		Assert.True(bag.isProgress());
		// Restarted while the bag closes on the jewels, the level reshuffles again.
		Host.frames(40);
		Assert.Equal("close", Play.field(bag, "_eActualState").ToString());
		Play.click("BtnPause");
		Play.click("BtnRestart");
		Play.click("WindowGoal");
		Assert.True(bag.isProgress());
		Assert.True(Board.until(() => !bag.isProgress()));
		Play.settle();
		Assert.NotEqual(stuck, Board.text());
		Assert.True(hint.isPossibleMove());
		Assert.Equal("20", Play.label("MovesLeft"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void KeyAAsksForAReshuffle()
	{
		Board.open(6);
		string before = Board.text();
		Host.key("A");
		Host.frames(2);
		Assert.True(Board.shows("message: nomoremoves"));
		Assert.True(bagOf().isProgress());
		Assert.True(Board.until(() => !bagOf().isProgress()));
		Play.settle();
		Assert.NotEqual(before, Board.text());
		Assert.Equal("20", Play.label("MovesLeft"));
		Assert.Equal("", Play.errors());
	}
}
