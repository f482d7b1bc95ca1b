// The rules the screens rest on, called directly on the game's own code: stars from scores, the
// end window's score format and roll-up, the text table, and the stage part of a level path.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static ButtonLevelController levelButton()
	{
		// The first child under Levels serves only as a target for the rule calls; the tests
		// overwrite its level and score fields before each call.
		return Host.Scene.Levels.transform.GetChild(0).GetComponent<ButtonLevelController>();
	}

	[Fact]
	public void StarsFollowTheThresholdsAndLevelOneBelowTheMinimumIsSavedAsUnlocked()
	{
		Play.start();
		ButtonLevelController button = levelButton();
		// For level 2 prepareLevelStars only sets the stars: the score stays and the saved level2
		// is not written.
		Play.set(button, "_iLevel", 2);
		// A score equal to a threshold earns that star, so with 100/200/300 the score 99 gives 0,
		// 100 gives 1, 299 gives 2 and 300 gives 3.
		foreach (var (score, stars) in new[] { (99, 0), (100, 1), (199, 1), (200, 2), (299, 2), (300, 3) })
		{
			Play.set(button, "_iScore", score);
			Play.call(button, "prepareLevelStars", 100, 200, 300);
			Assert.Equal(stars, Play.field(button, "_iEarnedStar"));
			Assert.Equal(score, Play.field(button, "_iScore"));
		}
		// level2 was never written, so GetInt gives its default of 0.
		Assert.Equal(0, PlayerPrefs.GetInt("level2"));
		Play.set(button, "_iLevel", 1);
		Play.set(button, "_iScore", 99);
		// For level 1 a score under the minimum becomes 1 and is saved as level1=1, the value the
		// level list shows as unlocked with no stars.
		Play.call(button, "prepareLevelStars", 100, 200, 300);
		Assert.Equal((0, 1, 1), ((int)Play.field(button, "_iEarnedStar"), (int)Play.field(button, "_iScore"), PlayerPrefs.GetInt("level1")));
		// At the minimum the score keeps its value of 100, but the saved level1 stays 1: the save
		// happens only in the below-minimum case.
		Play.set(button, "_iScore", 100);
		Play.call(button, "prepareLevelStars", 100, 200, 300);
		Assert.Equal((1, 100, 1), ((int)Play.field(button, "_iEarnedStar"), (int)Play.field(button, "_iScore"), PlayerPrefs.GetInt("level1")));

		SceneGameController game = Host.Scene.GameScene.GetComponent<SceneGameController>();
		// getEarnedStar reads its thresholds from the level config, so level 1's config
		// (1500/3000/4500) goes into the private field first.
		Play.set(game, "_configLevel", GameObject.Find("ConfigManager").GetComponent<ConfigManager>().loadLevelWithPath("1/levels1"));
		foreach (var (score, stars) in new[] { (1499, 0), (1500, 1), (2999, 1), (3000, 2), (4499, 2), (4500, 3) })
		{
			Play.set(game, "_iScore", score);
			Assert.Equal(stars, game.getEarnedStar());
		}
	}

	[Fact]
	public void EndWindowScoreGetsCommasAndRollsUpToTheExactScore()
	{
		Play.start();
		SceneGameOverController end = Host.Scene.EndWindow.GetComponent<SceneGameOverController>();
		// prepareScore puts a comma between groups of three digits: 12345 gives 12,345 and 1234567
		// gives 1,234,567.
		foreach (var (value, text) in new[] { (999, "999"), (1000, "1,000"), (12345, "12,345"), (123456, "123,456"), (1234567, "1,234,567") })
			Assert.Equal(text, Play.call(end, "prepareScore", value));

		// An even remainder moves half, an odd one moves one: 100 shows 50, 75, 76, 88, 94, 97, 98, 99, 100.
		Play.set(end, "_bWinLvl", false);
		// _iScoreTmp holds what is still to add and _iScore what is shown; each updateScore call
		// moves part of the remainder across, so 100 left moves 50, then 25, then 1 (25 is odd),
		// then 12.
		Play.set(end, "_iScore", 0);
		Play.set(end, "_iScoreTmp", 100);
		var shown = new List<int>();
		for (int i = 0; i < 12; i++)
		{
			Play.call(end, "updateScore");
			// A value is recorded only when it changes, so calls after the roll-up reaches 100 add
			// nothing; 12 calls cover the nine steps.
			if (shown.Count == 0 || shown[shown.Count - 1] != (int)Play.field(end, "_iScore")) shown.Add((int)Play.field(end, "_iScore"));
		}
		Assert.Equal(new[] { 50, 75, 76, 88, 94, 97, 98, 99, 100 }, shown);
		Play.set(end, "_iScore", 0);
		Play.set(end, "_iScoreTmp", 1234567);
		// The remainder at least halves within two calls, so 100 calls are enough to move all of
		// 1234567.
		for (int i = 0; i < 100; i++) Play.call(end, "updateScore");
		Assert.Equal((1234567, 0), ((int)Play.field(end, "_iScore"), (int)Play.field(end, "_iScoreTmp")));
		// With _bWinLvl false, the roll-up writes to the lose window's score label, in comma form.
		Assert.Equal("1,234,567", ((EasyFontTextMesh)Play.field(end, "_fntWindowLoseScoreNumber")).Text);
	}

	[Fact]
	public void TextsGiveNaNForUnknownIdsAndSplitOffTheirHeight()
	{
		Play.start();
		TextConfig texts = GameObject.Find("ConfigManager").GetComponent<TextConfig>();
		// An id past _TEXT_TOTAL gives "NaN" from both string getters and a height of 0.
		Assert.Equal("NaN", texts.getString(TextConfig._TEXT_TOTAL + 1));
		Assert.Equal("NaN", texts.getFullString(TextConfig._TEXT_TOTAL + 1));
		Assert.Equal(0f, texts.getTextHeight(TextConfig._TEXT_TOTAL + 1));
		Assert.Equal("Time's up!", texts.getString(TextConfig._TEXT_TIMES_UP));
		// getFullString keeps the "~height" suffix, getString drops it and getTextHeight parses
		// it; a text with no suffix, such as _TEXT_LEVEL, has height 0.
		Assert.Equal("Time's up!~1.0", texts.getFullString(TextConfig._TEXT_TIMES_UP));
		Assert.Equal(1.0f, texts.getTextHeight(TextConfig._TEXT_TIMES_UP));
		Assert.Equal("Level", texts.getFullString(TextConfig._TEXT_LEVEL));
		Assert.Equal(0f, texts.getTextHeight(TextConfig._TEXT_LEVEL));
	}

	[Fact]
	public void LevelPathStageChangesAfterEveryTwentyLevels()
	{
		Play.start();
		ButtonLevelController button = levelButton();
		// Each stage holds twenty levels: 20 is in stage 1, 21 starts stage 2 and 41 starts stage
		// 3, and the path joins them, so level 21 gives "2/levels21".
		foreach (var (level, stage) in new[] { (20, "1"), (21, "2"), (40, "2"), (41, "3") })
		{
			Play.set(button, "_iLevel", level);
			Assert.Equal(stage, Play.call(button, "getStage"));
			Assert.Equal(stage + "/levels" + level, Play.call(button, "getSelectedLevel"));
		}
	}
}
