// Test helpers: each test starts the Player's own scene with its own PlayerPrefs file, language
// and random seed, then drives it with the Player's commands (Host.*).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StringWriter _errors;

	/// <summary>A fresh scene: empty saved data, the language and culture of LANG, a fixed seed, one frame.</summary>
	public static void start(string lang = "en_US", int seed = 1)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "jewel-tests-prefs.json");
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("LANG", lang);
		CultureInfo.CurrentCulture = new CultureInfo(lang.Replace('_', '-'));
		_errors = new StringWriter();
		Console.SetError(_errors);
		UnityEngine.Random.InitState(seed);
		Host.start();
		Host.wait(1f);
	}

	/// <summary>What the engine wrote to stderr: script exceptions and warnings.</summary>
	public static string errors()
	{
		return _errors.ToString();
	}

	public static void click(string name)
	{
		Assert.True(Host.click(name), Host.LastError);
		Host.wait(0.5f);
	}

	/// <summary>Menu, level list, quick view, Play, then the goal window closed: the level runs.</summary>
	public static void level(int n)
	{
		click("1.BtnPlay");
		click("BtnLevel" + n);
		click("BtnQuickPlay");
		click("WindowGoal");
		settle();
	}

	public static T get<T>(string objectName) where T : Component
	{
		return GameObject.Find(objectName).GetComponent<T>();
	}

	public static Game game()
	{
		return Host.Scene.Board.GetComponent<Game>();
	}

	public static SceneGameController controller()
	{
		return Host.Scene.GameScene.GetComponentInChildren<SceneGameController>();
	}

	/// <summary>Runs frames until no jewel moves, explodes or waits to respawn (at most 30 s).</summary>
	public static void settle()
	{
		for (int i = 0; i < 1800; i++)
		{
			Host.frames(1);
			Game g = game();
			if (g._iTotalMovingJewels == 0 && g._iTotalRunningExplosion == 0
				&& g._iTotalJewelWaitingToRespawn == 0 && !g._bCheckForCombo && i > 30) return;
		}
		Assert.Fail("the board did not settle in 30 s");
	}

	public static string label(string objectName)
	{
		return get<EasyFontTextMesh>(objectName).Text;
	}

	/// <summary>The first line of show: which screens are active.</summary>
	public static string screen()
	{
		return Host.show().Split('\n')[0];
	}

	/// <summary>Presses a key, then waits half a second.</summary>
	public static void key(string name)
	{
		Assert.True(Host.key(name), Host.LastError);
		Host.wait(0.5f);
	}

	/// <summary>Sets a private field or property of the game's own code (rule tests).</summary>
	public static void set(object target, string name, object value)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = target.GetType().GetField(name, all);
		if (f != null) { f.SetValue(target, value); return; }
		target.GetType().GetProperty(name, all).SetValue(target, value);
	}

	/// <summary>A private field or property of the game's own code, for the rules' inner state.</summary>
	public static object field(object target, string name)
	{
		Type t = target.GetType();
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(name, all);
		if (f != null) return f.GetValue(target);
		return t.GetProperty(name, all).GetValue(target);
	}

	/// <summary>Calls a private method of the game's own code.</summary>
	public static object call(object target, string name, params object[] args)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (MethodInfo m in target.GetType().GetMethods(all))
			if (m.Name == name && m.GetParameters().Length == args.Length) return m.Invoke(target, args);
		throw new MissingMethodException(target.GetType().Name, name);
	}
}
