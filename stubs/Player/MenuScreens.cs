// Stand-in host doing the Unity player's part: builds the menu, level list, quick view,
// instructions, about and pause screens as the Unity scene file would hold them.
using System.IO;
using UnityEngine;
using B = SceneBuilder;

/// <summary>
/// Builds the menu-side screens as object trees under their own top-level roots and stores each
/// root, the menu logo and the menu buttons in the shared SceneRefs. Every button sends its
/// messages to r.Controller, so r.Controller must be set before any builder runs, and BuildLevels
/// also needs r.ConfigManager. The level grid has four columns and one button per consecutive level
/// file found.
/// </summary>
public static class MenuScreens
{
	static readonly string[] MenuButtonNames = { "1.BtnPlay", "2.BtnInstructions", "3.BtnSounds", "4.BtnAbout", "5.BtnQuit" };
	static readonly string[] MenuButtonClicks = { "showLevelsFromMenu", "showInstructions", "setMusic", "showAbout", "quitApplication" };

	public static void BuildMenu(SceneRefs r)
	{
		GameObject ctl = r.Controller;
		r.Menu = Kit.Obj("1.SceneMenu", null);

		r.MenuLogo = Kit.Sprite("Logo", r.Menu, "logo", 0f, 5f, -1f);
		Kit.Anim(r.MenuLogo, Kit.Clip("logoShow", B.T_SHOW, 0f, 1f), Kit.Clip("logoPulse", B.T_PULSE), Kit.Clip("logoQuit", B.T_SHOW, 1f, 0f));
		r.MenuLogo.transform.localScale = Vector3.zero;

		r.MenuButtons = new GameObject[MenuButtonNames.Length];
		for (int i = 0; i < MenuButtonNames.Length; i++)
		{
			GameObject btn = Kit.Sprite(MenuButtonNames[i], r.Menu, "bigbut/0", 0f, 2f - i * 1.8f, -1f);
			ButtonController bc = btn.AddComponent<ButtonController>();
			bc._goForeground = Kit.Sprite("Icon", btn, "bigbut_items/" + i);
			bc._goOutline = Kit.Sprite("Outline", btn, "bigbut_outline");
			bc._goOutline.GetComponent<MeshRenderer>().enabled = false;
			Kit.Anim(btn, Kit.Clip("menuBtnShow", B.T_SHOW, 0f, 1f),
				Kit.Clip("menuBtnHide", B.T_SHOW, 1f, 0f), Kit.Clip("menuBtnPress", B.T_PRESS),
				Kit.Clip("menuBtnRelease", B.T_PRESS), Kit.Clip("menuBtnPulse", B.T_PULSE));
			Kit.Item(btn, ctl, MenuButtonClicks[i], "pressItem", "releaseItem", 3f, 1.5f);
			// The menu's show sequence grows each button in from nothing.
			btn.transform.localScale = Vector3.zero;
			r.MenuButtons[i] = btn;
		}
	}

	public static void BuildLevels(SceneRefs r)
	{
		r.Levels = Kit.Obj("4.SceneLevel", null);
		r.Levels.AddComponent<SceneLevelController>();

		int count = ShippedLevels();
		for (int n = 1; n <= count; n++)
		{
			int i = n - 1;
			// With four per row, level 6 gives i = 5, so x = -3 + 1 * 2 = -1 and y = 5 - 1 * 2.2 =
			// 2.8.
			GameObject btn = Kit.Sprite("BtnLevel" + n, r.Levels, "level_complete/1", -3f + (i % 4) * 2f, 5f - (i / 4) * 2.2f, -1f);
			ButtonLevelController bl = btn.AddComponent<ButtonLevelController>();
			bl._goConfigManager = r.ConfigManager;
			bl._goSceneController = r.Levels;
			bl._goButton = btn;
			bl._goLevelNum = Kit.Label("LevelNum" + n, btn, "" + n);
			bl._goLock = Kit.Sprite("Lock" + n, btn, "lock");
			bl._goStar1 = Kit.Sprite("Star" + n + "_1", btn, "stars_level/1", -0.5f, -0.7f);
			bl._goStar2 = Kit.Sprite("Star" + n + "_2", btn, "stars_level/1", 0f, -0.7f);
			bl._goStar3 = Kit.Sprite("Star" + n + "_3", btn, "stars_level/1", 0.5f, -0.7f);
			Kit.Anim(btn, null, Kit.Clip("buttonLvlScaleUp", B.T_PRESS), Kit.Clip("buttonLvlScaleDown", B.T_PRESS));
			Kit.Item(btn, r.Controller, "clickLevelItem", "pressLevelItem", "releaseLevelItem", 1.8f, 1.8f);
		}
		Kit.Button("BtnLevelsBack", r.Levels, r.Controller, "showMapFromLevel", -4f, -7f);
	}

	/// <summary>Levels ship as Resources/Levels/1/levels1.json, levels2.json, … beside the program.</summary>
	public static int ShippedLevels()
	{
		int n = 0;
		while (File.Exists(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Levels", "1", "levels" + (n + 1) + ".json"))) n++;
		return n;
	}

	public static void BuildQuickView(SceneRefs r)
	{
		r.QuickView = Kit.Obj("5.SceneQuickView", null);
		QuickViewController qv = r.QuickView.AddComponent<QuickViewController>();
		qv._goLevelNum = Kit.Label("QuickLevelNum", r.QuickView, "", 0f, 3f);
		qv._goStar1 = Kit.Sprite("QuickStar1", r.QuickView, "stars_level/1", -1.2f, 1.5f);
		qv._goStar2 = Kit.Sprite("QuickStar2", r.QuickView, "stars_level/1", 0f, 1.5f);
		qv._goStar3 = Kit.Sprite("QuickStar3", r.QuickView, "stars_level/1", 1.2f, 1.5f);
		Kit.Button("BtnQuickPlay", r.QuickView, r.Controller, "playLevel", 1.5f, -2f);
		Kit.Button("BtnQuickClose", r.QuickView, r.Controller, "closeQuickView", -1.5f, -2f);
	}

	public static void BuildInstructions(SceneRefs r)
	{
		r.Instructions = Kit.Obj("2.SceneInstruction", null);
		SceneInstructionController ic = r.Instructions.AddComponent<SceneInstructionController>();
		ic._goTitle = Kit.Label("InstTitle", r.Instructions, "", 0f, 6f);
		ic._goControls = Kit.Label("InstControls", r.Instructions, "", 0f, 1f);
		Kit.Button("BtnInstBack", r.Instructions, r.Controller, "hideInstructions", -4f, -7f);
	}

	public static void BuildAbout(SceneRefs r)
	{
		r.About = Kit.Obj("3.SceneAbout", null);
		r.About.AddComponent<ScebeAboutController>();
		Kit.Sprite("AboutPanel", r.About, "about");
		Kit.Button("BtnAboutBack", r.About, r.Controller, "hideAbout", -4f, -7f);
	}

	public static void BuildPause(SceneRefs r)
	{
		r.Pause = Kit.Obj("7.ScenePause", null);
		r.Pause.AddComponent<SceneGamePauseController>();
		Kit.Button("BtnResume", r.Pause, r.Controller, "hidePauseMenu", 0f, 3f);
		Kit.Button("BtnRestart", r.Pause, r.Controller, "restartLevel", 0f, 1.5f);
		Kit.Button("BtnMenu", r.Pause, r.Controller, "showMenuFromGame", 0f, 0f);
		Kit.Button("BtnPauseInstructions", r.Pause, r.Controller, "showGameInstructions", 0f, -1.5f);
	}
}
