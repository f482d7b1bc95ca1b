// Stand-in host doing the Unity player's part: builds the end-of-level window (SceneGameOverController
// with its win and lose windows, stars, confetti and buttons) as the Unity scene file would hold it.
using UnityEngine;
using B = SceneBuilder;

public static class EndWindow
{
	public static void Build(SceneRefs r)
	{
		GameObject end = r.EndWindow = Kit.Obj("8.SceneGameOver", null);
		SceneGameOverController c = end.AddComponent<SceneGameOverController>();

		AnimationClip show = Kit.Clip("windowShow", B.T_WINDOW, 0f, 1f);
		GameObject win = c._goWindowWin = Kit.Sprite("WindowWin", end, "window", 0f, 0f, -2f);
		Kit.Anim(win, show);
		c._goLevelNumWin = Kit.Label("WinLevelNum", win, "", 0f, 5f);
		c._goWindowWinTitle = Kit.Label("WinTitle", win, "", 0f, 4f);
		c._goWinScoreTitle = Kit.Label("WinScoreTitle", win, "", -1.5f, 0f);
		c._goWinScoreNumber = Kit.Label("WinScore", win, "", 1.5f, 0f);
		c._goWinScoreBestTitle = Kit.Label("WinBestTitle", win, "", -1.5f, -1f);
		c._goWinScoreBestNumber = Kit.Label("WinBest", win, "", 1.5f, -1f);
		c._goStar1 = Star("EndStar1", win, -1.5f);
		c._goStar2 = Star("EndStar2", win, 0f);
		c._goStar3 = Star("EndStar3", win, 1.5f);

		GameObject lose = c._goWindowLose = Kit.Sprite("WindowLose", end, "window", 0f, 0f, -2f);
		Kit.Anim(lose, show);
		c._goLevelNumLose = Kit.Label("LoseLevelNum", lose, "", 0f, 5f);
		c._goWindowLoseTitle = Kit.Label("LoseTitle", lose, "", 0f, 4f);
		c._goLoseScoreTitle = Kit.Label("LoseScoreTitle", lose, "", -1.5f, 0f);
		c._goLoseScoreNumber = Kit.Label("LoseScore", lose, "", 1.5f, 0f);
		c._goModeMoves = Kit.Obj("LoseModeMoves", lose, 0f, 2f);
		c._goModeMoveLbl = Kit.Label("LoseMovesText", c._goModeMoves, "");
		c._goModeTime = Kit.Obj("LoseModeTime", lose, 0f, 2f);
		c._goModeTimeLbl = Kit.Label("LoseTimeText", c._goModeTime, "");
		c._goModeBlocks = Kit.Obj("LoseModeBlocks", lose, 0f, 2f);
		c._goModeBlockLbl = Kit.Label("LoseBlocksText", c._goModeBlocks, "");
		c._goModeDownfall = Kit.Obj("LoseModeDownfall", lose, 0f, 2f);
		c._goModeDownfallLbl = Kit.Label("LoseDownfallText", c._goModeDownfall, "");
		c._goModeEscape = Kit.Obj("LoseModeEscape", lose, 0f, 2f);
		c._goModeEscapeLbl = Kit.Label("LoseEscapeText", c._goModeEscape, "");

		c._goConfets = Kit.Obj("Confetti", end, 0f, 6f, -3f);
		Kit.Particles(c._goConfets, B.PS_CONFETTI);
		c._sounds = new GameOverSound
		{
			_Win = Kit.Sound("win", 2f),
			_Lost = Kit.Sound("lost", 2f),
			_Star1 = Kit.Sound("star1", 0.5f),
			_Star2 = Kit.Sound("star2", 0.5f),
			_Star3 = Kit.Sound("star3", 0.5f),
		};

		Kit.Button("BtnEndLevels", end, r.Controller, "showLevelsFromEndLevel", -1.5f, -4f);
		Kit.Button("BtnEndRetry", end, r.Controller, "restartLevel", 1.5f, -4f);
	}

	/// <summary>A star grows in with its default clip; its first child holds the sparkle particles.</summary>
	static GameObject Star(string name, GameObject parent, float x)
	{
		GameObject star = Kit.Sprite(name, parent, "stars_big/0", x, 2.5f);
		Kit.Particles(Kit.Obj(name + "Sparkle", star), B.PS_STAR);
		Kit.Anim(star, Kit.Clip("starShow", B.T_STAR, 0f, 1f));
		return star;
	}
}
