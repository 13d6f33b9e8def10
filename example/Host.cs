// The start's command interpreter and frame loop: what Unity's player and a finger would do, driven by text commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using DarkTonic.MasterAudio;
using MadLevelManager;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Commands, one per line ('#' starts a comment):
/// wait s | tap x y | swipe x y left|right|up|down | touch sx sy [began|moved|stationary|ended|canceled]
/// | mouse sx sy down|up | key escape | press name | toggle name | select name i | type name text...
/// | scroll name value | show | load scene-or-level | quit (ends the run; Program handles it)
/// | ads rate | ads loaded (the ad service's part: it shows the rate popup; the cross-promotion reports loaded).
/// Board cells are x 0..7 left to right, y 0..9 bottom to top; screen points are pixels from the bottom left.
/// </summary>
public static class Host
{
	const float AfterInput = 0.1f;
	static int exceptionsShown;

	/// <summary>A fresh run: nothing left from before, prefs from the folder, a fixed seed, then the scene or level and one frame.</summary>
	public static string Start(string sceneOrLevel, string prefsFolder = null, int seed = 1)
	{
		return Capture(() =>
		{
			Engine.Reset();
			Engine.FrameTime = 1f / 30;
			exceptionsShown = 0;
			TextScreen.legendShown = false;
			PlayerPrefs.Folder = prefsFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs");
			PlayerPrefs.Reload();
			MadLevel.Reset();
			MasterAudio.Reset();
			PelleTecMoreAppController.instance.isLoaded = false;
			UnityEngine.Random.InitState(seed);
			Scenes.RegisterAll();
			Console.WriteLine("== start " + sceneOrLevel + " (seed " + seed + ")");
			Load(sceneOrLevel);
		});
	}

	/// <summary>Runs one command line; returns what it printed (game log lines too), then any new exceptions.</summary>
	public static string Do(string commandLine)
	{
		return Capture(() => Run(commandLine.Trim()));
	}

	/// <summary>The screen as the renderer stand-in holds it (see TextScreen).</summary>
	public static string Screen()
	{
		return TextScreen.Show();
	}

	static string Capture(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try
		{
			try
			{
				action();
			}
			catch (HostError e)
			{
				Console.WriteLine("! " + e.Message);
			}
			catch (Exception e)
			{
				Engine.Exceptions.Add(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
			for (; exceptionsShown < Engine.Exceptions.Count; exceptionsShown++)
				Console.WriteLine("! exception: " + Describe(Engine.Exceptions[exceptionsShown]));
		}
		finally
		{
			Console.SetOut(old);
		}
		// The engine logs whole stack traces; the "! exception" line keeps the top frame.
		List<string> lines = new List<string>();
		foreach (string l in sw.ToString().Split('\n'))
			if (!l.StartsWith("   at ") && !l.StartsWith("--- End of"))
				lines.Add(l.TrimEnd('\r'));
		return string.Join("\n", lines);
	}

	static string Describe(Exception e)
	{
		string where = "";
		foreach (string frame in (e.StackTrace ?? "").Split('\n'))
			if (frame.Trim().StartsWith("at ") && !frame.Trim().StartsWith("at System.") && !frame.Trim().StartsWith("at UnityEngine."))
			{
				where = " (" + frame.Trim() + ")";
				break;
			}
		return e.GetType().Name + ": " + e.Message + where;
	}

	static void Run(string line)
	{
		if (!line.StartsWith("type ") && line.Contains('#'))
			line = line.Substring(0, line.IndexOf('#')).Trim();
		if (line.Length == 0)
			return;
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = w.Length > 1 ? line.Substring(line.IndexOf(w[1], w[0].Length, StringComparison.Ordinal)) : "";
		switch (w[0])
		{
			case "wait":
				Engine.Run(Float(w, 1));
				break;
			case "tap":
				Tap(CellPoint(Int(w, 1), Int(w, 2)));
				break;
			case "swipe":
				Swipe(Int(w, 1), Int(w, 2), Arg(w, 3));
				break;
			case "touch":
				Vector2 p = new Vector2(Float(w, 1), Float(w, 2));
				if (w.Length > 3)
					Touch(p, Enum.TryParse(w[3], true, out TouchPhase phase) ? phase : throw new HostError("unknown touch phase " + w[3]));
				else
					Tap(p);
				break;
			case "mouse":
				Input.SetMouse(new Vector3(Float(w, 1), Float(w, 2), 0), Arg(w, 3) == "down" || (w[3] == "up" ? false : throw new HostError("mouse takes down or up")));
				Engine.Frame();
				break;
			case "key":
				if (Arg(w, 1).ToLowerInvariant() != "escape")
					throw new HostError("only 'key escape' is known");
				Input.PressKey(KeyCode.Escape);
				Engine.Frame();
				break;
			case "press":
				Act<tk2dUIItem>(rest, b => b.SimulateClick());
				break;
			case "toggle":
				Act<tk2dUIToggleButton>(rest, t => t.Toggle());
				break;
			case "select":
				Act<tk2dUIToggleButtonGroup>(string.Join(" ", w, 1, Math.Max(0, w.Length - 2)), g => g.SelectedIndex = Int(w, w.Length - 1));
				break;
			case "type":
				Act<tk2dUITextInput>(Arg(w, 1), t => t.Text = rest.Substring(w[1].Length).Trim());
				break;
			case "scroll":
				Act<tk2dUIScrollableArea>(Arg(w, 1), a => a.Scroll(Float(w, 2)));
				break;
			case "show":
				Console.Write(Screen());
				break;
			case "load":
				if (Board() != null)
					ObjectManager.CollectEverything();
				Load(rest);
				break;
			case "ads":
				if (Arg(w, 1) == "loaded")
					PelleTecMoreAppController.instance.isLoaded = true;	// for the scenes that start after it
				else if (w[1] != "rate")
					throw new HostError("ads takes rate or loaded");
				else if (GameMessageManager.Instance == null)
					throw new HostError("no GameMessageManager in this scene");
				else
					GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupRate);
				Engine.Frame();
				break;
			case "quit":
				break;
			default:
				throw new HostError("unknown command: " + w[0]);
		}
	}

	static string Arg(string[] w, int i)
	{
		if (i >= w.Length)
			throw new HostError("missing argument " + i + " of '" + w[0] + "'");
		return w[i];
	}

	static int Int(string[] w, int i) => int.TryParse(Arg(w, i), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : throw new HostError("not a whole number: " + w[i]);
	static float Float(string[] w, int i) => float.TryParse(Arg(w, i), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : throw new HostError("not a number: " + w[i]);

	/// <summary>A level of the Mad Level list loads as the game would; any other name is a scene, loaded at once.</summary>
	static void Load(string name)
	{
		if (MadLevel.Find(name) != null)
			MadLevel.LoadLevelByName(name);
		else
			Engine.LoadScene(name);
		Engine.Frame();
	}

	// ---- touches ----
	static void Touch(Vector2 p, TouchPhase phase)
	{
		Input.SetTouches(new Touch(p, phase));
		Engine.Frame();
	}

	static void Tap(Vector2 p)
	{
		Touch(p, TouchPhase.Began);
		Touch(p, TouchPhase.Ended);
		Engine.Run(AfterInput);
	}

	static void Swipe(int x, int y, string dir)
	{
		int dx = dir == "left" ? -1 : dir == "right" ? 1 : 0, dy = dir == "down" ? -1 : dir == "up" ? 1 : 0;
		if (dx == 0 && dy == 0)
			throw new HostError("swipe direction must be left, right, up or down");
		Vector2 a = CellPoint(x, y), b = CellPoint(x + dx, y + dy);
		Touch(a, TouchPhase.Began);
		Touch(b, TouchPhase.Moved);
		Touch(b, TouchPhase.Ended);
		Engine.Run(AfterInput);
	}

	/// <summary>The game board: the active MapController with 80 grids (the gem-formation HUD holds a 5 x 5 one).</summary>
	public static MapController Board()
	{
		foreach (MapController m in Object.FindObjectsOfType<MapController>())
			if (m.GridList != null && m.GridList.Count == 80)
				return m;
		return null;
	}

	/// <summary>The screen point of a board cell (its grid's centre as the main camera sees it).</summary>
	static Vector2 CellPoint(int x, int y)
	{
		MapController board = Board();
		if (board == null)
			throw new HostError("no game board in this scene");
		if (x < 0 || x > 7 || y < 0 || y > 9)
			throw new HostError("cell (" + x + "," + y + ") is off the board");
		if (Camera.main == null)
			throw new HostError("no main camera");
		return Camera.main.WorldToScreenPoint(board.GridList[x * 10 + y].transform.position);
	}

	// ---- UI items ----
	/// <summary>"Root/Parent/Child" of an object.</summary>
	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	/// <summary>Acts on the first active, enabled T whose object name or path suffix is name; else lists the ones there are.</summary>
	static void Act<T>(string name, Action<T> action) where T : MonoBehaviour
	{
		List<string> names = new List<string>();
		foreach (T item in Object.FindObjectsOfType<T>())
		{
			if (!item.enabled)
				continue;
			string path = PathOf(item.transform);
			if (path == name || path.EndsWith("/" + name))
			{
				action(item);
				Engine.Frame();
				return;
			}
			names.Add(item.name);
		}
		throw new HostError("no active " + typeof(T).Name + " '" + name + "'; there are: " + (names.Count > 0 ? string.Join(", ", names) : "none"));
	}

	/// <summary>A command the host cannot carry out (printed as "! message", not counted as a game exception).</summary>
	class HostError : Exception
	{
		public HostError(string message) : base(message) { }
	}
}
