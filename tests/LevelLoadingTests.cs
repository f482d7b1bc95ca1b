// The level loading calls: from a level's JSON text, from its file, and a missing level path; the
// filled layer's random jewels.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelLoadingTests
{
	[Fact]
	public void LevelLoadsFromItsJsonTextAndItsFileAndAMissingPathGivesNull()
	{
		Play.start();
		GameObject manager = GameObject.Find("ConfigManager");
		LevelConfig level = manager.GetComponent<LevelConfig>();
		GameConfig game = manager.GetComponent<GameConfig>();
		// The level files are read from Resources/Levels/1 under the test binaries' folder, so the
		// JSON files must be copied there with the build.
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "1");

		// loadLevelFromJson takes the file's text and loadLevelFromFile takes a path; both fill
		// the same LevelConfig, so the second load must replace the moves, seconds and mode flags
		// of the first.
		Assert.True(level.loadLevelFromJson(File.ReadAllText(Path.Combine(dir, "levels3.json")), game));
		Assert.Equal((8, 8, 25, 10), (level._iTOTAL_ROWS, level._iTOTAL_COLS, level._iMoves, level._iBlocksCount));
		Assert.True(level._bModeBlocks && !level._bModeTimeDown);

		Assert.True(level.loadLevelFromFile(Path.Combine(dir, "levels2.json"), game));
		Assert.Equal((8, 8, 0, 60), (level._iTOTAL_ROWS, level._iTOTAL_COLS, level._iMoves, level._iSeconds));
		Assert.True(level._bModeTimeDown && !level._bModeBlocks);
		Assert.Equal((1000, 2000, 3000), (level._iMinScore, level._iMidScore, level._iMaxScore));

		// The path is stage/levelsN with no extension; a level that does not exist gives null
		// rather than an exception, and nothing is written to stderr.
		Assert.Null(manager.GetComponent<ConfigManager>().loadLevelWithPath("1/levels99"));
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void FilledLayerDrawsRandomJewelsFromTheLevelsColoursOnly()
	{
		Board.open(1);   // 5 colours; type 6 is random
		Game game = Play.game();
		LevelConfig level = game.getLevelProp();
		GameObject layer = new GameObject("FilledLayer");
		tk2dStaticSpriteBatcher batcher = layer.AddComponent<tk2dStaticSpriteBatcher>();
		// createFilledLayer puts its sprites into the batcher on the layer, and those batched
		// sprites are what the asserts read.
		level.createFilledLayer(layer, game._tk2dSpriteCollection);
		// Appending 5 to the configured name prefix gives the sixth jewel sprite, the one outside
		// level 1's five colours.
		int sixth = game._tk2dSpriteCollection.GetSpriteIdByName(GameObject.Find("ConfigManager").GetComponent<GameConfig>()._sGameObjectName + 5);
		Assert.Equal(64, batcher.batchedSprites.Length);
		Assert.DoesNotContain(batcher.batchedSprites, s => s.spriteId == sixth);
		Assert.Equal("", Play.errors());
	}
}
