// The level loading calls: from a level's JSON text, from its file, and a missing level path.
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
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "1");

		Assert.True(level.loadLevelFromJson(File.ReadAllText(Path.Combine(dir, "levels3.json")), game));
		Assert.Equal((8, 8, 25, 10), (level._iTOTAL_ROWS, level._iTOTAL_COLS, level._iMoves, level._iBlocksCount));
		Assert.True(level._bModeBlocks && !level._bModeTimeDown);

		Assert.True(level.loadLevelFromFile(Path.Combine(dir, "levels2.json"), game));
		Assert.Equal((8, 8, 0, 60), (level._iTOTAL_ROWS, level._iTOTAL_COLS, level._iMoves, level._iSeconds));
		Assert.True(level._bModeTimeDown && !level._bModeBlocks);
		Assert.Equal((1000, 2000, 3000), (level._iMinScore, level._iMidScore, level._iMaxScore));

		Assert.Null(manager.GetComponent<ConfigManager>().loadLevelWithPath("1/levels99"));
		Assert.Equal("", Play.errors());
	}
}
