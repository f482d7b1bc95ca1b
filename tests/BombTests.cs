// Bombs on level 6: each kind made by its match, then set off; a bomb moved into a new bomb's line
// goes off; the camera shakes on an explosion.
// Bomb pairs on level 11 (8×8): a classic pair top left, a cross pair bottom right, a classic above
// a cross in column 4, two spectrum jewels at the left of row 4; two bombs swapped go off together.
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class BombTests
{
	[Fact]
	public void FourInARowMakesAClassicBombThatClearsItsArea()
	{
		Board.open(6);
		Board.swipe(1, 4, "down");                  // row 3: 0 _ 0 0 → four 0s
		Play.settle();
		Assert.Equal("0C", Board.cell(1, 3));
		// A 0 brought under the bomb's column matches it again: its 3×3 area goes with the line.
		var cleared = Board.swipeAndClear(0, 2, "right");
		Assert.Equal(Board.cells((0, 2), (1, 2), (2, 2), (0, 3), (1, 3), (2, 3), (0, 4), (1, 4), (2, 4), (1, 1)), cleared);
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void LShapeMakesACrossBombThatClearsItsRowAndColumn()
	{
		Board.open(6, seed: 2);                    // its refill makes no further line
		Board.swipe(5, 2, "left");                  // corner of 1 1 _ across and 1 1 down
		Play.settle();
		Assert.Equal("1X", Board.cell(4, 0));     // the bomb fell into the cleared arm
		var cleared = Board.swipeAndClear(5, 1, "left");
		var rowAndColumn = Enumerable.Range(0, 6).Select(x => (x, 0))
			.Concat(Enumerable.Range(0, 7).Select(y => (4, y))).ToHashSet();
		Assert.Equal(rowAndColumn, cleared);
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void FiveInARowMakesASpectrumThatClearsEveryJewelOfTheSwappedColour()
	{
		Board.open(6);
		Board.swipe(2, 4, "up");                    // row 5: 2 2 _ 2 2
		Play.settle();
		Assert.Equal("*S", Board.cell(2, 5));
		Assert.Equal("3", Board.cell(2, 4));
		var threes = Board.ofType(3);
		Assert.True(threes.Count >= 5);
		// Swapped with the 3 below it, a fireball flies to every 3; the spectrum goes too.
		Board.swipe(2, 5, "down");
		UnityEngine.Transform fireballs = Play.game()._gameObjects._goFireballContainer.transform;
		int flying() { return Enumerable.Range(0, fireballs.childCount).Count(i => fireballs.GetChild(i).gameObject.activeSelf); }
		Assert.True(Board.until(() => flying() > 0, 60));
		Assert.Equal(threes.Count, flying());
		Assert.True(Board.until(() => Board.empties().Count > 0, 60));
		threes.Add((2, 5));
		Assert.Equal(threes, Board.empties());
		Assert.Empty(Board.ofType(3));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void ClassicBombMovedIntoFourInARowScoresItsBlast()
	{
		Board.open(6);
		Jewel[,] j = Board.paint((0, 0), (1, 0), (3, 0), (2, 1));
		j[2, 1]._iBonus = 10;
		Board.swipe(2, 1, "down");                  // row 0: 9 9 9C 9
		Play.settle();
		Assert.Equal("840", Play.label("Score"));   // the blast's 720 and the line's 120
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void CameraShakesWhileABombExplodesAndComesBack()
	{
		Board.open(6);
		UnityEngine.Transform camera = Host.Scene.Camera.transform;
		UnityEngine.Vector3 home = camera.position;
		Board.swipe(3, 6, "left");                  // row 6: 1 1C 1 → the classic bomb goes off
		bool moved = Board.until(() => camera.position != home, 60);
		Assert.True(moved, "the camera did not move");
		Assert.Equal("_", Board.cell(1, 6));      // while the bomb explodes
		Play.settle();
		Assert.Equal(home, camera.position);
		Assert.Equal("", Play.errors());
	}

	static HashSet<(int, int)> rect(int x0, int x1, int y0, int y1)
	{
		return Enumerable.Range(x0, x1 - x0 + 1).SelectMany(x => Enumerable.Range(y0, y1 - y0 + 1).Select(y => (x, y))).ToHashSet();
	}

	static HashSet<(int, int)> swapPair(int col, int row, string dir)
	{
		Board.open(11);
		return Board.swipeAndClear(col, row, dir);
	}

	[Fact]
	public void SwappedBombPairsClearTheirCombinedAreas()
	{
		// Two classic bombs: 5×5 around the moved one at (1,7), cut by the board's corner.
		Assert.Equal(rect(0, 3, 5, 7), swapPair(0, 7, "right"));
		// Two cross bombs: three rows and three columns through (6,0).
		Assert.Equal(rect(0, 7, 0, 1).Union(rect(5, 7, 0, 7)).ToHashSet(), swapPair(7, 0, "left"));
		// Classic with cross: the row and column through (4,3) and the 3×3 around it.
		Assert.Equal(rect(0, 7, 3, 3).Union(rect(4, 4, 0, 7)).Union(rect(3, 5, 2, 4)).ToHashSet(), swapPair(4, 4, "down"));
		// Two spectrum jewels: a fireball to every cell, all 64 clear at once.
		Assert.Equal(rect(0, 7, 0, 7), swapPair(0, 4, "right"));
		Assert.Equal("", Play.errors());
	}
}
