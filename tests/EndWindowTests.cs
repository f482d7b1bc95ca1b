// The end window: a won level saves its best score, unlocks the next level and shows its stars; a
// time level whose clock runs out shows the lose window, and Retry starts it afresh.
using System.Globalization;
using UnityEngine;
using Xunit;

public class EndWindowTests
{
	[Fact]
	public void WonLevelSavesTheBestScoreUnlocksTheNextAndShowsItsStars()
	{
		Play.start(seed: 1);
		Play.level(1);
		SceneGameController game = Play.controller();
		while (game.getRemainingMoves() > 0) Assert.True(Board.swipeAMatch(), "no swap makes a match");
		for (int i = 0; i < 60 && Play.screen() != "screens: end window"; i++) Host.wait(0.5f);
		Host.wait(3f); // the score rolls up and the stars come in one by one
		int score = game.getScore();
		string shown = score.ToString("#,0", CultureInfo.InvariantCulture);
		string s = Host.show();
		Assert.StartsWith("screens: end window", s);
		Assert.Contains("WinLevelNum: Level 1", s);
		Assert.Contains("WinTitle: You win!", s);
		Assert.Contains("WinScore: " + shown, s);
		Assert.Contains("WinBest: " + shown, s);
		Assert.True(score >= 4500, "score " + score);
		Assert.Contains("stars: 3", s);
		Assert.Equal(score, PlayerPrefs.GetInt("level1"));
		Assert.Equal(1, PlayerPrefs.GetInt("level2"));
		Play.click("BtnEndLevels");
		Assert.Contains("levels: 1 stars 3, 2 stars 0, 3 locked", Host.show());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void TimeLevelEndsWhenTheTimeIsUpWithTheLoseWindowAndRetryStartsAfresh()
	{
		Play.start();
		PlayerPrefs.SetInt("level2", 1);
		Play.level(2);
		Host.wait(57f);
		Assert.Equal("screens: game", Play.screen());
		Assert.Equal("2", Play.label("TimeLeft"));
		Host.wait(2f);
		string s = Host.show();
		Assert.StartsWith("screens: end window", s);
		Assert.Contains("LoseLevelNum: Level 2", s);
		Assert.Contains("LoseTitle: Try again", s);
		Assert.Contains("LoseScore: 0", s);
		Assert.Contains("LoseTimeText: Time's up!", s);
		Assert.Contains("stars: 0", s);
		Assert.Equal(1, PlayerPrefs.GetInt("level2"));
		Assert.Equal(0, PlayerPrefs.GetInt("level3"));
		Play.click("BtnEndRetry");
		Host.wait(2f); // the clock waits behind the goal window
		Assert.Contains("level 2 (time): score 0, time 60;", Host.show());
		Play.click("WindowGoal");
		Play.settle();
		Assert.Equal("screens: game", Play.screen());
		Assert.Equal("", Play.errors());
	}
}
