// Helpers for the board tests: open a fixed-type test level (tests/Levels/levels<n>.json), read
// the board as a user sees it, run frames until something shows, make the first matching swap,
// and paint jewel types for the rule tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

static class Board
{
	/// <summary>A fresh scene with level n unlocked and running, the board idle.</summary>
	public static void open(int n, int seed = 1)
	{
		Play.start(seed: seed);
		PlayerPrefs.SetInt("level" + n, 1);
		Play.level(n);
	}

	/// <summary>The board's rows as `show` prints them, one line a row from the top.</summary>
	public static string text()
	{
		string s = Host.show();
		int i = s.IndexOf('\n', s.IndexOf("board (") + 1) + 1;
		return s.Substring(i, s.IndexOf("\nmusic:") - i);
	}

	/// <summary>What `show` prints for the cell (col, row): "3", "0C", "_", "1#2", …</summary>
	public static string cell(int col, int row)
	{
		string line = text().Split('\n').First(l => l.StartsWith(row.ToString().PadLeft(2) + " |"));
		return line.Substring(5).Split(' ', StringSplitOptions.RemoveEmptyEntries)[col];
	}

	public static int cols() { return Play.game().getAllJewels().GetLength(0); }
	public static int rows() { return Play.game().getAllJewels().GetLength(1); }

	/// <summary>Cells showing no jewel ("_").</summary>
	public static HashSet<(int, int)> empties()
	{
		var set = new HashSet<(int, int)>();
		for (int x = 0; x < cols(); x++)
			for (int y = 0; y < rows(); y++)
				if (Host.JewelAt(x, y) == null) set.Add((x, y));
		return set;
	}

	/// <summary>Cells holding a jewel of this colour.</summary>
	public static HashSet<(int, int)> ofType(int type)
	{
		var set = new HashSet<(int, int)>();
		for (int x = 0; x < cols(); x++)
			for (int y = 0; y < rows(); y++)
				if (Host.JewelAt(x, y) != null && Host.JewelAt(x, y)._iType == type) set.Add((x, y));
		return set;
	}

	/// <summary>Runs frames until the condition holds (at most maxFrames); false if it never did.</summary>
	public static bool until(Func<bool> done, int maxFrames = 900)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done()) return true;
			Host.frames(1);
		}
		return done();
	}

	/// <summary>Host.swipe, which must find the jewel.</summary>
	public static void swipe(int col, int row, string dir)
	{
		Assert.True(Host.swipe(col, row, dir), Host.LastError);
	}

	/// <summary>Swipes, then runs frames until the first cleared cells show empty; returns them.</summary>
	public static HashSet<(int, int)> swipeAndClear(int col, int row, string dir)
	{
		swipe(col, row, dir);
		Assert.True(until(() => empties().Count > 0, 120), "nothing cleared");
		return empties();
	}

	public static HashSet<(int, int)> cells(params (int, int)[] c) { return new HashSet<(int, int)>(c); }

	public static bool shows(string what) { return Host.show().Contains(what); }

	/// <summary>
	/// Rule tests: every jewel gets colour (x + 2y) % 5 (no line and no possible move on any
	/// board size), no bonus, no multiplier; then the given cells get colour 9.
	/// </summary>
	public static Jewel[,] paint(params (int, int)[] nines)
	{
		Jewel[,] j = Play.game().getAllJewels();
		for (int x = 0; x < j.GetLength(0); x++)
			for (int y = 0; y < j.GetLength(1); y++)
			{
				j[x, y]._iType = (x + 2 * y) % 5;
				j[x, y]._iBonus = 0;
				j[x, y]._bIsProtected = false;
				j[x, y].setMultiplicator(0);
			}
		foreach (var (x, y) in nines) j[x, y]._iType = 9;
		((System.Collections.ArrayList)Play.field(Play.game(), "_alJewelToDestroy")).Clear();
		return j;
	}

	/// <summary>The jewel types on the board; holes and empty cells get distinct negative numbers.</summary>
	public static int[,] types()
	{
		Game g = Play.game();
		Jewel[,] j = g.getAllJewels();
		int w = j.GetLength(0), h = j.GetLength(1);
		var t = new int[w, h];
		for (int x = 0; x < w; x++)
			for (int y = 0; y < h; y++)
				t[x, y] = g.isPossibleGamePosition(x, y) && j[x, y] != null && j[x, y].isEnable() && j[x, y]._iType < 100
					? j[x, y]._iType : -1 - x - y * w;
		return t;
	}

	/// <summary>Whether three equal types stand in a row or a column.</summary>
	public static bool hasRun(int[,] t)
	{
		int w = t.GetLength(0), h = t.GetLength(1);
		for (int x = 0; x < w; x++)
			for (int y = 0; y < h; y++)
				if ((x + 2 < w && t[x + 1, y] == t[x, y] && t[x + 2, y] == t[x, y])
					|| (y + 2 < h && t[x, y + 1] == t[x, y] && t[x, y + 2] == t[x, y])) return true;
		return false;
	}

	/// <summary>Swipes the first jewel whose swap with its right or upper neighbour makes a match.</summary>
	public static bool swipeAMatch()
	{
		int[,] t = types();
		for (int y = 0; y < t.GetLength(1); y++)
			for (int x = 0; x < t.GetLength(0); x++)
				for (int up = 0; up < 2; up++)
				{
					int x2 = x + 1 - up, y2 = y + up;
					if (x2 >= t.GetLength(0) || y2 >= t.GetLength(1) || t[x, y] < 0 || t[x2, y2] < 0) continue;
					(t[x, y], t[x2, y2]) = (t[x2, y2], t[x, y]);
					bool match = hasRun(t);
					(t[x, y], t[x2, y2]) = (t[x2, y2], t[x, y]);
					if (!match) continue;
					Assert.True(Host.swipe(x, y, up == 1 ? "up" : "right"), Host.LastError);
					Play.settle();
					return true;
				}
		return false;
	}
}
