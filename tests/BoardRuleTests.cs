// The rules behind the jobs, called in the game's own code (reflection where private) on a loaded
// test level whose jewels are painted to the case (Board.paint: no line anywhere, 9s where given).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens a fresh level with Board.open and ends asserting Play.errors() is empty, so any
/// error the game logs fails it.
/// </summary>
public class BoardRuleTests
{
	/// <summary>
	/// The game's private destroy queue, read by reflection; Board.paint clears it, so right after
	/// a call its count is how many jewels that call queued.
	/// </summary>
	static ArrayList queue() { return (ArrayList)Play.field(Play.game(), "_alJewelToDestroy"); }

	static HashSet<(int, int)> at(IEnumerable jewels)
	{
		return jewels.Cast<Jewel>().Select(j => (j._iX, j._iY)).ToHashSet();
	}

	/// <summary>Runs finalGroupObject for the 9 at (x, y): how many jewels it queues, the bonus left at (x, y).</summary>
	static string classify(int x, int y, params (int, int)[] nines)
	{
		Jewel[,] j = Board.paint(nines);
		Play.call(Play.game(), "finalGroupObject", new ArrayList(), x, y, 9, false, false);
		// Count and bonus in one string keep each case to one Assert.Equal, e.g. "3 cleared, bonus
		// 0".
		return queue().Count + " cleared, bonus " + j[x, y]._iBonus;
	}

	[Fact]
	public void MatchShapeDecidesTheBomb()
	{
		Board.open(6);
		Assert.Equal("3 cleared, bonus 0", classify(1, 0, (0, 0), (1, 0), (2, 0)));
		// Four 9s, yet 3 queued: one stays on the board and (x, y) gets bonus 10; the next line
		// does the same in a column.
		Assert.Equal("3 cleared, bonus 10", classify(1, 0, (0, 0), (1, 0), (2, 0), (3, 0)));
		Assert.Equal("3 cleared, bonus 10", classify(0, 1, (0, 0), (0, 1), (0, 2), (0, 3)));
		// Five in a line give 4 and 40; the L, T and plus below also hold five 9s but give 20, so
		// shape, not count, picks the bonus.
		Assert.Equal("4 cleared, bonus 40", classify(2, 0, (0, 0), (1, 0), (2, 0), (3, 0), (4, 0)));
		Assert.Equal("4 cleared, bonus 20", classify(0, 0, (0, 0), (1, 0), (2, 0), (0, 1), (0, 2)));   // L
		Assert.Equal("4 cleared, bonus 20", classify(2, 0, (1, 0), (2, 0), (3, 0), (2, 1), (2, 2)));   // T
		Assert.Equal("4 cleared, bonus 20", classify(2, 2, (1, 2), (2, 2), (3, 2), (2, 1), (2, 3)));   // plus
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void LaterGroupsScoreHigherMultipliers()
	{
		Board.open(6);
		Game game = Play.game();
		// A swap whose two jewels both make a line: the selected one's group ×1, the other's ×2.
		Jewel[,] j = Board.paint((0, 0), (1, 0), (2, 0));
		// Rows 0 and 1 now each hold a finished line, 9s and 8s, under the two adjacent jewels
		// passed.
		foreach (int x in new[] { 0, 1, 2 }) j[x, 1]._iType = 8;
		Play.call(game, "destroyGroupedGameObject", j[0, 0], j[0, 1]);
		Assert.Equal(new[] { 1, 1, 1, 2, 2, 2 }, new[] { j[0, 0], j[1, 0], j[2, 0], j[0, 1], j[1, 1], j[2, 1] }.Select(k => k.getMultiplicator()));
		Assert.Equal(6, queue().Count);
		// A cascade after a one-group swap (multiplier at 2): each further group one step higher.
		j = Board.paint((0, 0), (0, 1), (0, 2), (4, 4), (4, 5), (4, 6));
		// 2 stands for the multiplier already reached; the column-0 line gets ×2 and the column-4
		// line ×3.
		game._iGlobalMultiplicator = 2;
		Play.call(game, "checkForCombo");
		Assert.Equal(new[] { 2, 2, 2, 3, 3, 3 }, new[] { j[0, 0], j[0, 1], j[0, 2], j[4, 4], j[4, 5], j[4, 6] }.Select(k => k.getMultiplicator()));
		Assert.Equal(6, queue().Count);
		Assert.True(game._bCheckForCombo);
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void BlockOfValueThreeTakesTwoHits()
	{
		Board.open(7);
		Block block = ((Block[,])Play.field(Play.game(), "_scrGameTile"))[1, 0];
		tk2dSprite sprite = block.GetComponentInChildren<tk2dSprite>();
		block.activeBlock(1, 0, 3);
		// Value 3 shows "#2" and sprite index 1: the count shows hits left, the sprite one less,
		// and each hit steps both down.
		Assert.Equal("0#2", Board.cell(1, 0));
		Assert.Equal("break_blocks/1", sprite.CurrentSpriteName);
		// destroyBlock gives false while the block survives and true when it breaks; BlocksLeft
		// drops from 1 to 0 only on the breaking hit.
		Assert.False(block.destroyBlock());
		Assert.Equal("0#1", Board.cell(1, 0));
		Assert.Equal("break_blocks/0", sprite.CurrentSpriteName);
		Assert.Equal("1", Play.label("BlocksLeft"));
		Assert.True(block.destroyBlock());
		Assert.Equal("0", Board.cell(1, 0));
		Assert.Equal("0", Play.label("BlocksLeft"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void StarThresholdsCountTheExactScoreInEveryMode()
	{
		Board.open(6);   // stars at 500/1000/1500
		SceneGameController c = Play.controller();
		Play.game().getAllJewels()[1, 6]._iBonus = 0;   // no bomb left, so no happy moment in moves mode
		// Resets the state to play, sets score and moves left, runs one check method and returns
		// state and stars, e.g. "win 2".
		string end(string check, int score, int moves)
		{
			Play.set(c, "_eGameState", SceneGameController.GameState.play);
			Play.set(c, "_iScore", score);
			Play.set(c, "_iMoves", moves);
			Play.call(c, check);
			return Play.field(c, "_eGameState") + " " + Play.field(c, "_iEarnedStars");
		}
		// 499 against 500 shows the thresholds count the exact score and are inclusive: exactly
		// 500 gives one star.
		Assert.Equal("lose 0", end("checkMoves", 499, 0));
		Assert.Equal("win 1", end("checkMoves", 500, 0));
		Assert.Equal("win 2", end("checkMoves", 1000, 0));
		Assert.Equal("win 3", end("checkMoves", 1500, 0));
		Assert.Equal("play", end("checkMoves", 1500, 1).Split(' ')[0]);
		Assert.Equal("lose 0", end("chcekTime", 499, 0));   // the clock is at 0
		Assert.Equal("win 1", end("chcekTime", 500, 0));
		// Blocks, downfall and escape, once the goal is met.
		Assert.Equal("lose 0", end("checkEarnedScore", 499, 0));
		Assert.Equal("win 1", end("checkEarnedScore", 500, 0));
		Assert.Equal("win 2", end("checkEarnedScore", 1000, 0));
		Assert.Equal("win 3", end("checkEarnedScore", 1500, 0));
		// Moves still left turn win into happy, with the same stars.
		Assert.Equal("happy 1", end("checkEarnedScore", 500, 3));
		Assert.Equal("happy 2", end("checkEarnedScore", 1000, 3));
		Assert.Equal("happy 3", end("checkEarnedScore", 1500, 3));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void RespawnFillsACellUnderAHoleFromAnyColumn()
	{
		Board.open(1);   // the top corners of level 1 are holes
		Jewel[,] j = Play.game().getAllJewels();
		j[0, 6].setEnable(false);
		Jewel piece = j[3, 3];
		// With (0, 6) emptied, the jewel from column 3 is moved into it, so the refill is not held
		// to the cell's own column.
		Assert.True(piece.prepareNewPositionWithoutWrap());
		Assert.Equal((0, 6), (piece._iX, piece._iY));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void StarBarFillsOnlyAtTheTopThreshold()
	{
		Board.open(6);   // stars at 500/1000/1500
		SceneGameController c = Play.controller();
		Play.game().getLevelProp()._iMidScore = 1400;   // the second band's scale is narrower
		float bar(int score)
		{
			Play.set(c, "_iScore", score);
			Host.frames(20);
			return (float)Play.field(c, "_fStarDimensionX");
		}
		// 498 and 500 both give 83, so passing 500 does not widen the bar; only 1500 gives the
		// full 240 and marks the third star.
		Assert.Equal(83f, bar(498));
		Assert.Equal(83f, bar(500));
		Assert.False((bool)Play.field(c, "_bStar3WasPlayed"));
		Assert.Equal(240f, bar(1500));
		Assert.True((bool)Play.field(c, "_bStar3WasPlayed"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void LevelConfigBlankTilesAndCentredGrid()
	{
		Board.open(6);   // 6 columns, 7 rows, tiles 1 unit
		LevelConfig level = Play.game().getLevelProp();
		foreach (int t in new[] { 0, 36, 20, 33, -40, -56 })
			Assert.True((bool)Play.call(level, "isBlankTile", t), t + " should be blank");
		foreach (int t in new[] { 1, 19, 34, -39, -57 })
			Assert.False((bool)Play.call(level, "isBlankTile", t), t + " should be a cell");
		// Positions are centred on 0: (index − (count − 1) / 2) × tile size; column 0 of 6 is 0 −
		// 2.5 = −2.5, row 6 of 7 is 6 − 3 = 3.
		Assert.Equal((-2.5f, 2.5f), (level.getPositionX(0), level.getPositionX(5)));
		Assert.Equal((-3f, 0f, 3f), (level.getPositionY(0), level.getPositionY(3), level.getPositionY(6)));
		level._iTOTAL_COLS = 5;
		level._iTOTAL_ROWS = 6;
		Assert.Equal((-2f, 0f, 2f), (level.getPositionX(0), level.getPositionX(2), level.getPositionX(4)));
		Assert.Equal((-2.5f, 2.5f), (level.getPositionY(0), level.getPositionY(5)));
		GameObject.Find("ConfigManager").GetComponent<GameConfig>()._v3Scale = new Vector3(2f, 2f, 1f);
		// GameConfig's scale multiplies the spacing: with 2, column 0 of 5 goes from −2 to −4 and
		// row 5 of 6 from 2.5 to 5.
		Assert.Equal((-4f, 4f), (level.getPositionX(0), level.getPositionX(4)));
		Assert.Equal((-5f, 5f), (level.getPositionY(0), level.getPositionY(5)));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void HintFindsRowColumnBombPairAndSpectrumMoves()
	{
		Board.open(6);
		HintController hint = Play.game().GetComponent<HintController>();
		Board.paint();
		Assert.Empty(hint.getHintConmbination());
		// Moving (3, 0) left into (2, 0) would make three 9s; the hint names the three jewels of
		// that line.
		Board.paint((0, 0), (1, 0), (3, 0));
		Assert.Equal(Board.cells((0, 0), (1, 0), (3, 0)), at(hint.getHintConmbination()));
		Board.paint((0, 0), (0, 1), (0, 3));
		Assert.Equal(Board.cells((0, 0), (0, 1), (0, 3)), at(hint.getHintConmbination()));
		Jewel[,] j = Board.paint();
		// Neighbouring bombs, bonus 10 and 20, are hinted as a pair on a board with no colour
		// move.
		j[2, 2]._iBonus = 10;
		j[3, 2]._iBonus = 20;
		Assert.Equal(Board.cells((2, 2), (3, 2)), at(hint.getHintConmbination()));
		j = Board.paint();
		j[2, 2]._iBonus = 40;
		Assert.Equal(Board.cells((2, 2)), at(hint.getHintConmbination()));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void PraiseComesAtThreeSixAndNineGroups()
	{
		Board.open(6);
		MessageController m = Play.game()._gameObjects._goMessageContainer.GetComponent<MessageController>();
		ArrayList queued = (ArrayList)Play.field(m, "_alMessList");
		string after(int groups)
		{
			// The counter adds up across calls: after(2) then after(1) reaches 3, which queues
			// entry 0.
			for (int i = 0; i < groups; i++) m.updateCounter();
			return string.Join(",", queued.Cast<int>());
		}
		Assert.Equal("", after(2));
		Assert.Equal("0", after(1));          // 3: excellent
		Assert.Equal("0", after(2));
		Assert.Equal("0,1", after(1));        // 6: great
		Assert.Equal("0,1", after(2));
		Assert.Equal("0,1,2", after(1));      // 9: perfect
		Assert.Equal("0,1,2", after(9));      // nothing more until the counter is reset (a new swipe)
		m.resetCounter();
		Assert.Equal("0", after(3));
		Host.frames(1);
		Assert.True(Board.shows("message: excellent"));
		// One queued while another shows waits for its two seconds.
		Assert.Equal("1", after(3));
		Host.frames(1);
		Assert.True(Board.shows("message: excellent"));
		Host.wait(2.1f);
		Assert.True(Board.shows("message: great"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void DownfallEveryStepOfMovesButNotOnTheLast()
	{
		Board.open(8);
		SceneGameController c = Play.controller();
		Game game = Play.game();
		LevelConfig level = game.getLevelProp();
		level._iMoves = 7;
		level._iDownfallObjCount = 2;
		Play.set(c, "_bDownfallObjWasDefined", false);
		Play.call(c, "setGameProperty");
		Assert.Equal(3, Play.field(c, "_iStepsPerDownfall"));   // 7 / 2
		Assert.False(game.isEnableAddDownfall());                // 7 is no multiple of 3
		var enabledAt = new List<int>();
		for (int left = 6; left >= 0; left--)
		{
			// The flag is cleared before each move, so a true reading comes from that updateMoves
			// alone; it rises with 6 and 3 moves left, multiples of 3, but not with 0, the last.
			game.setEnableDownfall(false);
			c.updateMoves();
			if (game.isEnableAddDownfall()) enabledAt.Add(left);
		}
		Assert.Equal(new[] { 6, 3 }, enabledAt);
		Assert.Equal("0", Play.label("DownfallMovesLeft"));
		Assert.Equal("", Play.errors());
	}
}
