// Stand-in host doing the Unity player's part: builds the game scene (SceneGameController, its top
// bar and mode labels, the board with Game and its containers, the goal and rules windows) as the
// Unity scene file would hold it.
using UnityEngine;
using B = SceneBuilder;

public static class GameScreen
{
	public static void Build(SceneRefs r)
	{
		GameObject ctl = r.Controller;
		GameObject scene = r.GameScene = Kit.Obj("6.SceneGame", null);
		SceneGameController sgc = scene.AddComponent<SceneGameController>();
		GameObjectsGameUI ui = sgc._gameObjets = new GameObjectsGameUI();
		sgc._sounds = new SoundGameInfo();
		ui._goScene = scene;

		// Top bar: score, star bar, level mode indicator, and one label group per mode.
		// The level start parks the bar above the screen (local y 16); its clips slide it in and out.
		GameObject top = ui._goGameTopBar = Kit.Obj("TopBar", scene, 0f, B.TOP_BAR_Y);
		Kit.Anim(top, null, Kit.SlideClip("sceneGameTopShow", B.T_SHOW, B.TOP_BAR_PARKED_Y, B.TOP_BAR_Y),
			Kit.SlideClip("sceneGameTopHide", B.T_SHOW, B.TOP_BAR_Y, B.TOP_BAR_PARKED_Y));
		GameObject scorePanel = Kit.Obj("ScorePanel", top, -3f, 0f);
		Kit.Anim(scorePanel, Kit.Clip("scorePulse", B.T_PRESS));
		ui._goScore = Kit.Label("Score", scorePanel, "0");
		ui._goLevelIndicator = Kit.Sprite("LevelIndicator", top, "mode_indicator/0", 3.5f, 0f);
		ui._goStarBar = Kit.Obj("StarBar", top, 0f, -1f);
		ui._goStarBar.AddComponent<MeshRenderer>();
		ui._goStarBar.AddComponent<tk2dTiledSprite>();
		ui._goStarEffect1 = Effect("StarEffect1", top, B.PS_EFFECT);
		ui._goStarEffect2 = Effect("StarEffect2", top, B.PS_EFFECT);
		ui._goStarEffect3 = Effect("StarEffect3", top, B.PS_EFFECT);

		ui._goRulesMoves = Kit.Obj("RulesMoves", top);
		ui._goModeLblMoves = Counter("MovesLeft", ui._goRulesMoves, 0f);
		ui._goRulesTime = Kit.Obj("RulesTime", top);
		ui._goModeLblTime = Counter("TimeLeft", ui._goRulesTime, 0f);
		ui._goTimeBg = Kit.Sprite("TimeBg", ui._goRulesTime, "clock/0", 1f, 0f);
		ui._goTimeFg = Kit.Sprite("TimeFg", ui._goRulesTime, "clock/1", 1f, 0f);
		ui._goRulesBlocks = Kit.Obj("RulesBlocks", top);
		ui._goModeLblBlocksMoves = Counter("BlocksMovesLeft", ui._goRulesBlocks, 0f);
		ui._goModeLblBlocksBlocks = Counter("BlocksLeft", ui._goRulesBlocks, 1.5f);
		ui._goRulesDownfall = Kit.Obj("RulesDownfall", top);
		ui._goModeLblDownfallMoves = Counter("DownfallMovesLeft", ui._goRulesDownfall, 0f);
		ui._goModeLblDownfallFalls = Counter("DownfallsLeft", ui._goRulesDownfall, 1.5f);
		ui._goRulesEscape = Kit.Obj("RulesEscape", top);
		ui._goModeLblEscapelMoves = Counter("EscapeMovesLeft", ui._goRulesEscape, 0f);
		ui._goModeLblEscapeEscp = Counter("EscapersLeft", ui._goRulesEscape, 1.5f);
		ui._goMoveLess = Effect("FewMovesEffect", top, B.PS_EFFECT);

		ui._goPauseBtn = Kit.Button("BtnPause", scene, ctl, "showPauseMenu", 4.3f, 7.3f);
		Kit.Anim(ui._goPauseBtn, null, Kit.Clip("menuBtnShow", B.T_SHOW, 0f, 1f), Kit.Clip("menuBtnHide", B.T_SHOW, 1f, 0f));
		// The rules button rides on the top bar, so it leaves the screen with it.
		GameObject rules = Kit.Button("BtnRules", top, ctl, "showWindowTutorial", -4.3f, 0.8f, "pressButtonTutorial", "releaseButtonTutorial");
		Kit.Anim(rules, null, Kit.Clip("menuBtnPress", B.T_PRESS), Kit.Clip("menuBtnRelease", B.T_PRESS));
		ui._goHappyMoment = Kit.Obj("HappyMoment", scene, 0f, 7f);
		ui._goDowngfallTarget = Kit.Obj("DownfallTarget", scene, 0f, -7.5f);

		ui._goGame = r.Board = BuildBoard(r);
		ui._goWinGoal = r.GoalWindow = BuildGoalWindow(r);
		ui._goWinRules = r.RulesWindow = BuildRulesWindow(r);
	}

	static GameObject Effect(string name, GameObject parent, float duration)
	{
		GameObject go = Kit.Obj(name, parent);
		Kit.Particles(go, duration);
		return go;
	}

	/// <summary>A mode counter label, pulsing (its default clip) when it changes.</summary>
	static GameObject Counter(string name, GameObject parent, float x)
	{
		GameObject go = Kit.Label(name, parent, "", x, -0.5f);
		Kit.Anim(go, Kit.Clip("labelPulse", B.T_PRESS));
		return go;
	}

	static GameObject BuildBoard(SceneRefs r)
	{
		GameObject board = Kit.Obj("Game", r.GameScene);
		Game game = board.AddComponent<Game>();
		Kit.Anim(board, Kit.Clip("gameShow", B.T_GAME, 0f, 1f), Kit.Clip("gameHide", B.T_GAME, 1f, 0f));
		board.AddComponent<AudioSource>();
		board.AddComponent<HintController>();
		game._acSwap = Kit.Sound("swap", 0.3f);
		game._acSwapBack = Kit.Sound("swapBack", 0.3f);
		// Fixed SceneBuilder constants fill the points per event here, where the game would read
		// values entered in the Unity inspector.
		game._scoreSystem = new ScoreSystem
		{
			_iScoreJewel = B.SCORE_JEWEL,
			_iScoreBlock = B.SCORE_BLOCK,
			_iScoreEscape = B.SCORE_ESCAPE,
			_iScoreDownFall = B.SCORE_DOWNFALL,
			_iScoreHappyMmnt = B.SCORE_HAPPY,
		};
		game._tk2dSpriteCollection = board.AddComponent<tk2dSpriteCollectionData>();

		GameObjects go = game._gameObjects = new GameObjects();
		go._goMainCamera = r.Camera.gameObject;
		go._goGameBoard = board;
		go._goSceneController = r.Controller;
		go._goGameStaticContainer = Kit.Obj("StaticContainer", board);
		go._goGameWorldDynamic = Kit.Obj("WorldDynamic", board);
		go._goTileObjContainer = Kit.Obj("TileContainer", board);
		go._goGameObjContainer = Kit.Obj("JewelContainer", board);
		go._goGameObjExplosionContainer = Kit.Obj("ExplosionContainer", board);
		go._goUniversalContainer = Kit.Obj("UniversalContainer", board);

		go._goFireballContainer = Kit.Obj("FireballContainer", board);
		go._goFireballContainer.AddComponent<FireballController>()._goPrefFireball = GamePrefabs.Fireball();

		go._goMessageContainer = Kit.Obj("MessageContainer", board);
		MessageController mc = go._goMessageContainer.AddComponent<MessageController>();
		mc._sound = new MessagesSound
		{
			_acExcellent = Kit.Sound("excellent", 1f),
			_acGreat = Kit.Sound("great", 1f),
			_acPerfect = Kit.Sound("perfect", 1f),
			_acHappyMoment = Kit.Sound("happyMoment", 1.5f),
		};
		Kit.Sprite("Message", go._goMessageContainer, "excellent", 0f, 0f, -6f);

		go._goReshuffleContainer = Kit.Obj("ReshuffleContainer", board);
		ReshuffleController rc = go._goReshuffleContainer.AddComponent<ReshuffleController>();
		rc._goBag = Kit.Sprite("Bag", go._goReshuffleContainer, "mestek/0", 0f, 0f, -5f);
		Kit.Anim(rc._goBag, null, Kit.Clip("bagScaleUp", B.T_BAG, 0f, 1f), Kit.Clip("bagScaleDown", B.T_BAG, 1f, 0f), Kit.Clip("bagShake", B.T_BAG));
		rc._goBag.transform.localScale = Vector3.zero;
		rc._goTarget = Kit.Obj("BagTarget", go._goReshuffleContainer, 0f, 0f, -5f);
		rc._goMessage = Kit.Sprite("ReshuffleMessage", go._goReshuffleContainer, "nomoremoves", 0f, 0f, -6f);

		go._goPrefGameObj = GamePrefabs.Jewel();
		go._goPrefGameExplosion = GamePrefabs.Explosion();
		go._goPrefTileObj = GamePrefabs.Block();
		go._goPrefSwapEffect = GamePrefabs.SwapEffect();
		go._goPrefEscapeGenerator = GamePrefabs.EscapeGenerator();
		go._goPrefDownfallArrow = GamePrefabs.DownfallArrow();
		return board;
	}

	static GameObject BuildGoalWindow(SceneRefs r)
	{
		GameObject win = Kit.Sprite("WindowGoal", r.GameScene, "window", 0f, 0f, -6f);
		WindowGoalController wg = win.AddComponent<WindowGoalController>();
		wg._show = Kit.Clip("windowGoalShow", B.T_WINDOW, 0f, 1f);
		wg._hide = Kit.Clip("windowGoalHide", B.T_WINDOW, 1f, 0f);
		Kit.Anim(win, wg._show, wg._hide);
		wg._goTitle = Kit.Label("GoalTitle", win, "", 0f, 3f);
		wg._goGoals = Kit.Label("GoalText", win, "", 0f, 0f);
		wg._goIconBlock = Kit.Sprite("GoalIconBlock", win, "mode_indicator/4", 0f, 1.5f);
		wg._goIconEscape = Kit.Sprite("GoalIconEscape", win, "mode_indicator/3", 0f, 1.5f);
		wg._goIconDownfall = Kit.Sprite("GoalIconDownfall", win, "mode_indicator/2", 0f, 1.5f);
		wg._goIconTime = Kit.Sprite("GoalIconTime", win, "mode_indicator/1", 0f, 1.5f);
		wg._goIconMoves = Kit.Sprite("GoalIconMoves", win, "mode_indicator/0", 0f, 1.5f);
		// The whole window is the button: a tap anywhere closes it.
		Kit.Item(win, r.Controller, "hideLevelGolas", null, null, 10f, 14f);
		return win;
	}

	static GameObject BuildRulesWindow(SceneRefs r)
	{
		GameObject win = Kit.Sprite("WindowRules", r.GameScene, "window", 0f, 0f, -6f);
		WindowTutorialController wt = win.AddComponent<WindowTutorialController>();
		wt._show = Kit.Clip("windowShow", B.T_WINDOW, 0f, 1f);
		wt._hide = Kit.Clip("windowHide", B.T_WINDOW, 1f, 0f);
		Kit.Anim(win, null, wt._show, wt._hide);
		wt._goRulesTitle = Kit.Label("RulesTitle", win, "", 0f, 3f);
		wt._goRulesTxt = Kit.Label("RulesText", win, "", 0f, 0f);
		Kit.Item(win, r.Controller, "hideWindowTutorial", null, null, 10f, 14f);
		return win;
	}
}
