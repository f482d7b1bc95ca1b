// Stand-in host doing the Unity player's part: shows the screen as text (what `show` prints):
// the active screens, the visible labels and buttons, in a level the board and its counters, and
// the music. Private game state is read by reflection only where no public member gives it.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the text that `show` prints from a SceneRefs: the visible screens, every visible label
/// and touchable button found by walking each screen root depth first, star counts for the level
/// list, quick view and end window, the board whenever the game root is active, and the music
/// state. Shown is the one visibility test behind all of these, so changing it changes every part
/// of the output.
/// </summary>
public static class ScreenText
{
	/// <summary>
	/// On screen: active in the hierarchy, not shrunk to nothing (the stand-in transform does not
	/// pass scale down, so every ancestor's own scale is checked) and inside the camera's view.
	/// </summary>
	public static bool Shown(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (Mathf.Abs(t.localScale.x) < 1e-4f || Mathf.Abs(t.localScale.y) < 1e-4f) return false;
		Camera cam = Camera.main;
		if (cam == null) return true;
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return p.x >= 0f && p.x <= cam.pixelWidth && p.y >= 0f && p.y <= cam.pixelHeight;
	}

	public static string Show(SceneRefs r)
	{
		StringBuilder sb = new StringBuilder();
		if (r == null) return "nothing: the player has not started";

		var screens = new List<string>();
		void Screen(string name, GameObject go) { if (Shown(go)) screens.Add(name); }
		Screen("menu", r.Menu);
		Screen("level list", r.Levels);
		Screen("quick view", r.QuickView);
		Screen("instructions", r.Instructions);
		Screen("about", r.About);
		Screen("game", r.GameScene);
		Screen("goal window", r.GoalWindow);
		Screen("rules window", r.RulesWindow);
		Screen("pause", r.Pause);
		Screen("end window", r.EndWindow);
		sb.AppendLine("screens: " + (screens.Count > 0 ? string.Join(", ", screens) : "none"));

		GameObject[] roots = { r.Menu, r.Instructions, r.About, r.Levels, r.QuickView, r.GameScene, r.Pause, r.EndWindow };
		var labels = new List<string>();
		var buttons = new List<string>();
		foreach (GameObject root in roots) Collect(root.transform, labels, buttons);
		foreach (string l in labels) sb.AppendLine("  " + l);
		if (buttons.Count > 0) sb.AppendLine("buttons: " + string.Join(" ", buttons));

		if (Shown(r.Levels)) sb.AppendLine("levels: " + LevelButtons(r));
		if (Shown(r.QuickView))
		{
			QuickViewController q = r.QuickView.GetComponent<QuickViewController>();
			sb.AppendLine("stars: " + Earned(q._goStar1, q._goStar2, q._goStar3));
		}
		if (Shown(r.EndWindow)) sb.AppendLine("stars: " + EndStars(r));
		if (r.GameScene.activeInHierarchy) Board(r, sb);

		AudioSource music = r.Controller.GetComponent<AudioSource>();
		string clip = music.clip != null ? music.clip.name : "none";
		int setting = PlayerPrefs.GetInt("music");
		sb.AppendLine("music: " + clip + (music.isPlaying ? " (playing)" : " (stopped)")
			+ "; setting music=" + setting + (setting == 0 ? " (on)" : " (off)"));
		return sb.ToString().TrimEnd('\n');
	}

	static void Collect(Transform t, List<string> labels, List<string> buttons)
	{
		GameObject go = t.gameObject;
		// The explosions' floating scores are passing effects, not screen text.
		if (!Shown(go) || go.name == "ExplosionContainer") return;
		EasyFontTextMesh text = go.GetComponent<EasyFontTextMesh>();
		MeshRenderer mr = go.GetComponent<MeshRenderer>();
		if (text != null && !string.IsNullOrEmpty(text.Text) && (mr == null || mr.enabled))
			labels.Add(go.name + ": " + text.Text.Replace("\n", " / "));
		tk2dUIItem item = go.GetComponent<tk2dUIItem>();
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (item != null && (box == null || box.enabled)) buttons.Add(go.name);
		for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), labels, buttons);
	}

	static int EndStars(SceneRefs r)
	{
		SceneGameOverController c = r.EndWindow.GetComponent<SceneGameOverController>();
		int n = 0;
		foreach (GameObject s in new[] { c._goStar1, c._goStar2, c._goStar3 }) if (Shown(s)) n++;
		return n;
	}

	/// <summary>Each level button: locked (its lock shows) or open with its stars.</summary>
	static string LevelButtons(SceneRefs r)
	{
		var parts = new List<string>();
		foreach (ButtonLevelController b in AllLevelButtons(r))
		{
			string n = b._goLevelNum.GetComponent<EasyFontTextMesh>().Text;
			bool locked = b._goLock.GetComponent<MeshRenderer>().enabled;
			parts.Add(n + (locked ? " locked" : " stars " + Earned(b._goStar1, b._goStar2, b._goStar3)));
		}
		return string.Join(", ", parts);
	}

	static IEnumerable<ButtonLevelController> AllLevelButtons(SceneRefs r)
	{
		for (int i = 0; i < r.Levels.transform.childCount; i++)
		{
			ButtonLevelController b = r.Levels.transform.GetChild(i).GetComponent<ButtonLevelController>();
			if (b != null) yield return b;
		}
	}

	/// <summary>Stars drawn earned (sprite stars_level/0).</summary>
	static int Earned(params GameObject[] stars)
	{
		int n = 0;
		foreach (GameObject s in stars) if (s.GetComponent<tk2dSprite>().CurrentSpriteName == "stars_level/0") n++;
		return n;
	}

	static readonly FieldInfo BlocksField = typeof(Game).GetField("_scrGameTile", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>The level line (mode, score, counters) and the board, one line a row from the top.</summary>
	static void Board(SceneRefs r, StringBuilder sb)
	{
		Game game = r.Board.GetComponent<Game>();
		SceneGameController sgc = r.GameScene.GetComponent<SceneGameController>();
		Jewel[,] jewels = game.getAllJewels();
		LevelConfig level = game.getLevelProp();
		if (jewels == null || level == null) return;

		string counters;
		if (sgc.isModeTime()) counters = "time " + Text(sgc._gameObjets._goModeLblTime);
		else if (sgc.isModeBlock()) counters = "moves " + sgc.getRemainingMoves() + ", blocks left " + Text(sgc._gameObjets._goModeLblBlocksBlocks);
		else if (sgc.isModeDownfall()) counters = "moves " + sgc.getRemainingMoves() + ", downfalls left " + sgc.getDownfalls();
		else if (sgc.isModeEscape()) counters = "moves " + sgc.getRemainingMoves() + ", escapers left " + sgc.getEscapers();
		else counters = "moves " + sgc.getRemainingMoves();
		string mode = sgc.isModeTime() ? "time" : sgc.isModeBlock() ? "blocks" : sgc.isModeDownfall() ? "downfall"
			: sgc.isModeEscape() ? "escape" : "moves";
		sb.AppendLine("level " + TmpData._iLevelId + " (" + mode + "): score " + sgc.getScore() + ", " + counters
			+ "; stars at " + level._iMinScore + "/" + level._iMidScore + "/" + level._iMaxScore);

		// The praise / "no more moves" / "happy moment" message, a sprite over the board.
		Transform messages = game._gameObjects._goMessageContainer.transform;
		if (messages.childCount > 0 && Shown(messages.GetChild(0).gameObject))
			sb.AppendLine("message: " + messages.GetChild(0).GetComponent<tk2dSprite>().CurrentSpriteName);

		Block[,] blocks = BlocksField.GetValue(game) as Block[,];
		int cols = jewels.GetLength(0), rows = jewels.GetLength(1);
		StringBuilder head = new StringBuilder("     ");
		for (int x = 0; x < cols; x++) head.Append(x.ToString().PadRight(5));
		sb.AppendLine("board (row numbers at left, column numbers on top)" + (Shown(r.Board) ? ":" : ", hidden now:"));
		sb.AppendLine(head.ToString().TrimEnd());
		// Rows run from the highest y down, so row 0 prints last, at the bottom.
		for (int y = rows - 1; y >= 0; y--)
		{
			StringBuilder line = new StringBuilder(y.ToString().PadLeft(2) + " | ");
			for (int x = 0; x < cols; x++)
			{
				string cell = Cell(game, jewels[x, y], x, y);
				Block b = blocks != null ? blocks[x, y] : null;
				// A block's type is printed less one and only when that is above zero, so an
				// active block of type 3 adds "#2" and type 1 adds nothing.
				if (b != null && b._bIsActive && b._iType - 1 > 0) cell += "#" + (b._iType - 1);
				line.Append(cell.PadRight(5));
			}
			sb.AppendLine(line.ToString().TrimEnd());
		}
	}

	static string Cell(Game game, Jewel j, int x, int y)
	{
		if (!game.isPossibleGamePosition(x, y)) return ".";
		if (j == null || !j.isEnable()) return "_";
		string type = j._iType < 100 ? j._iType.ToString() : "*";
		switch (j._iBonus)
		{
			case 10: return type + "C";
			case 20: case 30: return type + "X";
			case 40: return type + "S";
			case 50: return type + "E";
			case 60: case 70: return type + "D";
			default: return type;
		}
	}

	static string Text(GameObject go)
	{
		EasyFontTextMesh t = go.GetComponent<EasyFontTextMesh>();
		return t != null ? t.Text : "";
	}
}
