// Stand-in host doing the Unity player's part: builds in code, between Engine.BeginScene and
// Engine.EndScene, everything the game's Unity scene file would hold. The inspector values are the
// constants below, each set in this one place.
using UnityEngine;

public static class SceneBuilder
{
	// ScoreSystem points (the level data's score thresholds were designed for these).
	public const int SCORE_JEWEL = 20;
	public const int SCORE_BLOCK = 50;
	public const int SCORE_ESCAPE = 100;
	public const int SCORE_DOWNFALL = 100;
	public const int SCORE_HAPPY = 50;

	// One board tile in world units: the jewel collider's size (GameConfig's tile width/height).
	public const float TILE = 1f;

	// The camera: orthographic, a 640x960 portrait screen showing 16 world units top to bottom,
	// in front of the board (jewels sit at z -3, the ray goes toward +z).
	public const int SCREEN_WIDTH = 640;
	public const int SCREEN_HEIGHT = 960;
	public const float CAMERA_SIZE = 8f;
	public const float CAMERA_Z = -10f;

	// The game's top bar: where it shows, and where the level start parks it (SceneGameController
	// sets local y 16), above the screen.
	public const float TOP_BAR_Y = 6.5f;
	public const float TOP_BAR_PARKED_Y = 16f;

	// Clip lengths in seconds.
	public const float T_SHOW = 0.25f;    // buttons, logo, top bar, pause button: grow in / shrink out
	public const float T_PRESS = 0.1f;    // press, release, counter and score pulses
	public const float T_PULSE = 1f;      // logo and play button pulse
	public const float T_WINDOW = 0.3f;   // windows grow in / shrink out
	public const float T_GAME = 0.4f;     // the board grows in / shrinks out
	public const float T_JEWEL = 0.2f;    // jewel touchdown, select, hide, create, fall, escaper steps
	public const float T_HINT = 1f;       // jewel hint
	public const float T_CROSS = 0.5f;    // cross explosion clips
	public const float T_SCORE = 0.6f;    // floating explosion score
	public const float T_BAG = 0.3f;      // reshuffle bag
	public const float T_STAR = 0.3f;     // end window star

	// Particle system durations in seconds.
	public const float PS_EXPLOSION = 0.4f;
	public const float PS_BLOCK = 0.4f;
	public const float PS_SWAP = 0.3f;
	public const float PS_EFFECT = 1f;
	public const float PS_STAR = 0.5f;
	public const float PS_CONFETTI = 2f;

	// Particle and score colour per jewel type.
	public static Color[] JewelColors()
	{
		return new[]
		{
			new Color(1f, 0.2f, 0.2f, 1f), new Color(0.2f, 0.8f, 0.2f, 1f), new Color(0.3f, 0.4f, 1f, 1f),
			new Color(1f, 0.9f, 0.2f, 1f), new Color(0.8f, 0.3f, 0.9f, 1f), new Color(1f, 0.6f, 0.1f, 1f),
			new Color(0.9f, 0.9f, 0.9f, 1f),
		};
	}

	/// <summary>Builds the scene; call between Engine.BeginScene() and Engine.EndScene().</summary>
	public static SceneRefs Build()
	{
		SceneRefs r = new SceneRefs();

		GameObject cam = Kit.Obj("Main Camera", null, 0f, 0f, CAMERA_Z);
		r.Camera = cam.AddComponent<Camera>();
		r.Camera.orthographicSize = CAMERA_SIZE;
		r.Camera.pixelWidth = SCREEN_WIDTH;
		r.Camera.pixelHeight = SCREEN_HEIGHT;
		cam.AddComponent<ShakeCamera>();

		r.ConfigManager = Kit.Obj("ConfigManager", null);
		r.ConfigManager.AddComponent<ConfigManager>();
		r.ConfigManager.AddComponent<AppConfig>();
		r.ConfigManager.AddComponent<GameConfig>();
		r.ConfigManager.AddComponent<LevelConfig>();
		r.ConfigManager.AddComponent<TextConfig>();

		// The root controller's behaviour comes first, so its Update (the back key) runs before the
		// board's each frame.
		r.Controller = Kit.Obj("SceneController", null);
		SceneMenuController smc = r.Controller.AddComponent<SceneMenuController>();
		r.Controller.AddComponent<AudioSource>();

		MenuScreens.BuildMenu(r);
		MenuScreens.BuildInstructions(r);
		MenuScreens.BuildAbout(r);
		MenuScreens.BuildLevels(r);
		MenuScreens.BuildQuickView(r);
		GameScreen.Build(r);
		MenuScreens.BuildPause(r);
		EndWindow.Build(r);

		smc._music = new MusicInfo
		{
			_acMusicMenu = Kit.Sound("musicMenu", 90f),
			_acMusicGame = Kit.Sound("musicGame", 120f),
			_acBtnPressed = Kit.Sound("btnPressed", 0.2f),
			_acBtnReleased = Kit.Sound("btnReleased", 0.2f),
		};
		smc._goMainCamera = cam;
		smc._goLogo = r.MenuLogo;
		smc._goConfigManager = r.ConfigManager;
		smc._goGameController = r.GameScene;
		smc._goSceneMenu = r.Menu;
		smc._goSceneGame = r.GameScene;
		smc._goSceneLevels = r.Levels;
		smc._goSceneQuickView = r.QuickView;
		smc._goSceneGameOver = r.EndWindow;
		smc._goSceneInstruction = r.Instructions;
		smc._goSceneAbout = r.About;
		smc._goScenePause = r.Pause;
		smc._goMenuBtns = r.MenuButtons;
		return r;
	}
}
