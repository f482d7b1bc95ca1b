// Stand-in host doing the Unity player's part: starts the scene, runs frames and turns the typed
// commands (the public static methods below, which tests call directly) into the input a user
// would give the Unity player.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	public const int DefaultHoldFrames = 3;

	/// <summary>The scene built by the last start().</summary>
	public static SceneRefs Scene { get; private set; }

	/// <summary>The message of the last command that could not be carried out.</summary>
	public static string LastError { get; private set; }

	/// <summary>Starts the player: a new scene, its Awake calls, and one frame.</summary>
	public static void start()
	{
		Engine.Reset();
		Engine.BeginScene();
		Scene = SceneBuilder.Build();
		Engine.EndScene();
		Engine.Step();
	}

	public static void frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Step();
	}

	public static void wait(float seconds)
	{
		frames((int)Math.Ceiling(seconds / Time.deltaTime - 1e-3));
	}

	/// <summary>
	/// Presses, releases and clicks the button NAME as a finger would: down, a frame, up and click,
	/// a frame. The button must be an active object on screen whose collider takes touches.
	/// </summary>
	public static bool click(string name)
	{
		GameObject go = GameObject.Find(name);
		tk2dUIItem item = go != null ? go.GetComponent<tk2dUIItem>() : null;
		if (item == null) return Fail("click: no active button named '" + name + "'");
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null && !box.enabled) return Fail("click: '" + name + "' takes no touches now");
		if (!ScreenText.Shown(go)) return Fail("click: '" + name + "' is not on screen (scale 0); let the screen finish showing");
		item.SimulateDown();
		Engine.Step();
		item.SimulateUp();
		item.SimulateClick();
		Engine.Step();
		return true;
	}

	/// <summary>Presses a key for one frame (Escape is the back key; A asks for a reshuffle).</summary>
	public static bool key(string name)
	{
		KeyCode code;
		if (!Enum.TryParse(name, true, out code)) return Fail("key: unknown key '" + name + "'");
		Input.PressKey(code);
		Engine.Step();
		return true;
	}

	/// <summary>
	/// Drags the mouse from the jewel at (col, row) one tile toward dir (left, right, up, down; up
	/// goes to the higher row), as a user does: press on the jewel for a frame, hold the moved
	/// mouse for holdFrames frames, release and run one more frame.
	/// </summary>
	public static bool swipe(int col, int row, string dir, int holdFrames = DefaultHoldFrames)
	{
		Vector3 step;
		switch ((dir ?? "").ToLowerInvariant())
		{
			case "left": step = Vector3.left; break;
			case "right": step = Vector3.right; break;
			case "up": step = Vector3.up; break;
			case "down": step = Vector3.down; break;
			default: return Fail("swipe: direction must be left, right, up or down");
		}
		Jewel jewel = JewelAt(col, row);
		if (jewel == null) return LastError != null ? false : Fail("swipe: no jewel at " + col + "," + row);
		Camera cam = Scene.Camera;
		Vector3 from = jewel.transform.position;
		Vector3 to = from + Vector3.Scale(step, new Vector3(SceneBuilder.TILE, SceneBuilder.TILE, 0f));
		Vector3 p0 = cam.WorldToScreenPoint(from);
		Vector3 p1 = cam.WorldToScreenPoint(to);
		Input.SetMouse(true, p0);
		Engine.Step();
		for (int i = 0; i < Math.Max(1, holdFrames); i++)
		{
			Input.SetMouse(true, p1);
			Engine.Step();
		}
		Input.SetMouse(false, p1);
		Engine.Step();
		return true;
	}

	/// <summary>The enabled jewel at (col, row) of the level being played, or null.</summary>
	public static Jewel JewelAt(int col, int row)
	{
		LastError = null;
		Game game = Scene != null ? Scene.Board.GetComponent<Game>() : null;
		if (game == null || !Scene.GameScene.activeInHierarchy || game.getAllJewels() == null)
		{
			Fail("swipe: no level is being played");
			return null;
		}
		Jewel[,] all = game.getAllJewels();
		if (col < 0 || row < 0 || col >= all.GetLength(0) || row >= all.GetLength(1))
		{
			Fail("swipe: " + col + "," + row + " is off the board");
			return null;
		}
		if (!game.isPossibleGamePosition(col, row))
		{
			Fail("swipe: " + col + "," + row + " is a hole");
			return null;
		}
		Jewel j = all[col, row];
		return j != null && j.isEnable() ? j : null;
	}

	/// <summary>The app goes to the background (the player sends OnApplicationPause(true)).</summary>
	public static void pause()
	{
		Engine.SendApplicationPause(true);
		Engine.Step();
	}

	/// <summary>The app comes back to the foreground.</summary>
	public static void resume()
	{
		Engine.SendApplicationPause(false);
		Engine.Step();
	}

	public static string show()
	{
		return ScreenText.Show(Scene);
	}

	/// <summary>
	/// Runs one command line ('#' starts a comment, blank lines do nothing) and returns what it
	/// prints: show's text, an error message, or nothing.
	/// </summary>
	public static string execute(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0) line = line.Substring(0, hash);
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		LastError = null;
		string cmd = w[0].ToLowerInvariant();
		try
		{
			switch (cmd)
			{
				case "start": start(); return "";
				case "frames": frames(Int(w, 1)); return "";
				case "wait": wait(float.Parse(Arg(w, 1), CultureInfo.InvariantCulture)); return "";
				case "click": return click(string.Join(" ", w, 1, w.Length - 1)) ? "" : LastError;
				case "key": return key(Arg(w, 1)) ? "" : LastError;
				case "swipe":
					return swipe(Int(w, 1), Int(w, 2), Arg(w, 3), w.Length > 4 ? Int(w, 4) : DefaultHoldFrames) ? "" : LastError;
				case "pause": pause(); return "";
				case "resume": resume(); return "";
				case "show": return show();
				case "quit": Application.Quit(); return "";
				default:
					return "error: unknown command '" + w[0] + "' (frames N, wait S, click NAME, key NAME, "
						+ "swipe COL ROW left|right|up|down [HOLD], pause, resume, show, start, quit)";
			}
		}
		catch (FormatException)
		{
			return "error: bad argument in '" + line.Trim() + "'";
		}
		catch (IndexOutOfRangeException)
		{
			return "error: missing argument in '" + line.Trim() + "'";
		}
	}

	static string Arg(string[] w, int i)
	{
		if (i >= w.Length) throw new IndexOutOfRangeException();
		return w[i];
	}

	static int Int(string[] w, int i)
	{
		return int.Parse(Arg(w, i), CultureInfo.InvariantCulture);
	}

	static bool Fail(string message)
	{
		LastError = message;
		return false;
	}
}
