// Swaps on level 6 (moves mode, fixed types): a matching swap and a swap that matches nothing.
using Xunit;

public class SwapTests
{
	[Fact]
	public void MatchingSwapClearsTheThreeScoresAndUsesAMove()
	{
		Board.open(6);
		// Row 0 reads 4 4 2 4: the 4 at column 3 goes left into the gap.
		Assert.Equal(Board.cells((0, 0), (1, 0), (2, 0)), Board.swipeAndClear(3, 0, "left"));
		Play.settle();
		Assert.Equal("60", Play.label("Score"));
		Assert.Equal("19", Play.label("MovesLeft"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void NonMatchingSwapSwapsBack()
	{
		Board.open(6);
		string before = Board.text();
		Board.swipe(5, 5, "down");
		Assert.Equal("4", Board.cell(5, 4));     // the jewels trade places first …
		Play.settle();
		Assert.Equal(before, Board.text());      // … then go back
		Assert.Equal("20", Play.label("MovesLeft"));
		Assert.Equal("0", Play.label("Score"));
		Assert.Equal("", Play.errors());
	}
}
