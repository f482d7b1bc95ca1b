// The texts follow the device language (LANG): each language's own row, English for any other.
using Xunit;

public class TextsTests
{
	[Theory]
	[InlineData("de_DE", "Level 1", "Erreiche 1500 Punkte", "Regeln")]
	[InlineData("fr_FR", "Niveau 1", "Obtiens 1500 points", "Règles")]
	[InlineData("es_ES", "Nivel 1", "Consigue 1500 puntos", "Reglas")]
	[InlineData("ja_JP", "Level 1", "Get 1500 points", "Rules")]
	public void ScreensShowTheTextsOfTheDeviceLanguage(string lang, string level, string goal, string rules)
	{
		Play.start(lang);
		Play.click("1.BtnPlay");
		Play.click("BtnLevel1");
		Assert.Equal(level, Play.label("QuickLevelNum"));
		Play.click("BtnQuickPlay");
		Assert.Equal(goal, Play.label("GoalText"));
		Play.click("WindowGoal");
		Play.settle();
		Play.click("BtnRules");
		Assert.Equal(rules, Play.label("RulesTitle"));
		Assert.Equal(1.2f, Play.get<EasyFontTextMesh>("RulesTitle").Size);   // "~1.2", whatever the device's decimal mark
		Assert.Equal("", Play.errors());
	}
}
