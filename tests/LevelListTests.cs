// The level list and the quick view: locks and stars from the saved scores, opening a level's
// quick view, and the ways back.
using UnityEngine;
using Xunit;

public class LevelListTests
{
	[Fact]
	public void LevelListShowsLocksAndStarsFromSavedScoresAndGoesBackToTheMenu()
	{
		Play.start();
		PlayerPrefs.SetInt("level1", 4500); // level 1: 1500/3000/4500
		PlayerPrefs.SetInt("level2", 1);    // unlocked, no score
		PlayerPrefs.SetInt("level3", 1500); // level 3: 500/1500/2500
		PlayerPrefs.SetInt("level4", 300);  // level 4: 300/1200/2400
		Play.click("1.BtnPlay");
		Assert.Contains("levels: 1 stars 3, 2 stars 0, 3 stars 2, 4 stars 1, 5 locked", Host.show());
		Play.click("BtnLevelsBack");
		Assert.Equal("screens: menu", Play.screen());
		Host.wait(1f);
		Play.click("1.BtnPlay");
		Play.key("Escape");
		Assert.Equal("screens: menu", Play.screen());
		// A label changed since Start: its stars follow the level it names now (3: 500/1500/2500).
		PlayerPrefs.SetInt("level3", 1300);
		Host.Scene.Levels.transform.GetChild(3).GetComponent<ButtonLevelController>()._goLevelNum.GetComponent<EasyFontTextMesh>().Text = "3";
		Play.click("1.BtnPlay");
		Assert.Contains("levels: 1 stars 3, 2 stars 0, 3 stars 1, 3 stars 1, 5 locked", Host.show());
		Assert.Equal("", Play.errors());
	}

	[Fact]
	public void QuickViewOpensOnlyUnlockedLevelsAndBackReturnsOneScreen()
	{
		Play.start();
		PlayerPrefs.SetInt("level1", 3000);
		Play.click("1.BtnPlay");
		Play.click("BtnLevel1");
		string s = Host.show();
		Assert.StartsWith("screens: quick view", s);
		Assert.Contains("QuickLevelNum: Level 1", s);
		Assert.Contains("stars: 2", s);
		Play.key("Escape");
		Assert.Equal("screens: level list", Play.screen());
		Play.click("BtnLevel1");
		Play.click("BtnQuickClose");
		Assert.Equal("screens: level list", Play.screen());
		// A locked level does not open, and the back key still leaves the list in one press.
		Play.click("BtnLevel2");
		Assert.Equal("screens: level list", Play.screen());
		Play.key("Escape");
		Assert.Equal("screens: menu", Play.screen());
		Assert.Equal("", Play.errors());
	}
}
