// How the goal modes end, on small fixed-type levels: 7 blocks, 8 downfall, 9 escape.
using Xunit;

public class ModeEndTests
{
	static bool endWindow(string line) { return Board.until(() => Board.shows("screens: end window") && Board.shows(line)); }

	[Fact]
	public void BreakingTheLastBlockOnTheLastMoveWins()
	{
		Board.open(7);
		Assert.Equal("0#1", Board.cell(1, 0));
		Board.swipe(3, 0, "left");                  // row 0: 0 0 1 0 → three 0s over the block
		Assert.True(Board.until(() => Play.label("BlocksLeft") == "0"));
		Assert.Equal("0", Play.label("BlocksMovesLeft"));
		Assert.True(endWindow("WinTitle: You win!"));
		Assert.True(Board.until(() => Board.shows("WinScore: 110")));   // 3 jewels × 20 + the block's 50
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void DownfallReachingTheBottomRowIsCollectedAndTheLastWins()
	{
		Board.open(8);
		Assert.Equal("*D", Board.cell(1, 1));
		Board.swipe(3, 0, "left");                  // clears row 0 under the downfall piece
		Assert.True(Board.until(() => Board.cell(1, 0) == "*D"));
		Assert.True(Board.until(() => Play.label("DownfallsLeft") == "0"));
		Assert.True(endWindow("WinTitle: You win!"));
		Assert.True(Board.until(() => Board.shows("WinScore: 160")));   // 3 jewels × 20 + the downfall's 100
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void CatchingTheLastEscaperWithMovesLeftPlaysTheHappyMomentThenWins()
	{
		Board.open(9);
		Assert.Equal("4E", Board.cell(2, 4));
		Board.swipe(4, 3, "up");                    // row 4: 4E 4 _ → the escaper is caught
		Assert.True(Board.until(() => Play.label("EscapersLeft") == "0"));
		Assert.Equal("2", Play.label("EscapeMovesLeft"));
		// The happy moment: its message, a fireball a move left making a cross bomb, moves down to 0,
		// then the bombs go off and the end window opens.
		Assert.True(Board.until(() => Board.shows("message: happymoment")));
		Assert.True(Board.until(() => Play.label("EscapeMovesLeft") == "1"));
		Assert.True(Board.until(() => Play.label("EscapeMovesLeft") == "0"));
		Assert.True(Board.until(() => Board.text().Split('X').Length - 1 == 2), "a fireball made no cross bomb");
		Assert.True(Board.until(() => Play.label("Score") == "240"));   // 140 + 50 a fireball
		Assert.True(endWindow("WinTitle: You win!"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void EscaperLeavingTheTopLoses()
	{
		Board.open(9);
		Board.swipe(1, 2, "left");                  // a match in column 0; the escaper on the top row rises out
		Assert.True(endWindow("LoseTitle: Try again"));
		Assert.Contains("LoseEscapeText: 0/1", Host.show());
		Assert.Equal(2, Host.Scene.GameScene.GetComponent<SceneGameController>().getRemainingMoves());   // moves were left
		Assert.Equal("", Play.errors());
	}
}
