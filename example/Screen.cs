// The start's text screen: what the renderer stand-ins hold (texts, sprite names, the board) printed as lines.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DarkTonic.MasterAudio;
using MadLevelManager;
using UnityEngine;

/// <summary>
/// The screen for the `show` command: the scene line; the sound (the music playing, each bus on or muted); per root
/// object, its visible texts (Name="...") and sprites (Name=[sprite], a clipped one with the part shown; "alpha a"
/// after one partly faded), buttons and inputs as &lt;Name&gt; (toggles with on/off, groups with the selected index);
/// the popup on top with its contents; the board drawn from its sprites.
/// Visible means active, renderer enabled, not scaled to 0 or faded out, and inside the main camera's view
/// (a popup: inside the popups' own camera's view).
/// </summary>
public static class TextScreen
{
	internal static bool legendShown;

	const string Legend = "legend: R G B O Y P W gem colour (red green blue orange yellow purple wildcard); | - lightning vertical/horizontal;"
		+ " * bomb; + time gem; iN ice bomb N turns; MG magic; SN stone N hits; mud; XN monster N health; TN treasure; A* arcade star;"
		+ " fN frost; lN lock; bN backplane; pt portal; . empty cell; blank: no cell; > selected; ~ tile away from its cell's centre";

	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		string level = MadLevel.Find(MadLevel.currentLevelName)?.scene == Engine.CurrentScene ? " (level " + MadLevel.currentLevelName + ")" : "";
		sb.AppendLine("== scene " + Engine.CurrentScene + level + " t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		sb.AppendLine(Sound());
		if (Camera.main == null)
			sb.AppendLine("  (no main camera: everything active is listed)");
		GameMessageManager messages = GameMessageManager.Instance;
		foreach (GameObject root in Engine.RootObjects)
			if (root.activeInHierarchy && root.name != "~LeanTween" && root.name != "~Templates" && (messages == null || root != messages.gameObject))
				Group(root, sb, Camera.main);
		if (messages != null && messages.gameObject.activeInHierarchy)
			Popup(messages, sb);
		MapController board = Host.Board();
		if (board != null)
			Board(board, sb);
		return sb.ToString();
	}

	/// <summary>The music still playing on the BGM bus and each routed bus, muted at volume 0, as the Master Audio stand-in holds them.</summary>
	static string Sound()
	{
		string music = "no music";
		foreach (PlayedSound s in MasterAudio.Played)
			if (s.Bus == "BGM" && s.IsPlaying)
				music = s.SoundGroup + " playing";
		List<string> buses = new List<string>();
		foreach (string bus in new SortedSet<string>(MasterAudio.GroupBuses.Values))
			buses.Add(bus + (MasterAudio.GrabBusByName(bus).volume == 0 ? " muted" : " on"));
		return "-- sound: " + music + (buses.Count > 0 ? "; " + string.Join(", ", buses) : "");
	}

	static void Popup(GameMessageManager messages, StringBuilder sb)
	{
		StringBuilder items = new StringBuilder();
		foreach (Transform popup in messages.transform)
			if (popup.gameObject != messages.blackScreen)
				Group(popup.gameObject, items, messages.GetComponentInChildren<Camera>());
		MonoBehaviour top = messages.IsShowingPopup() ? messages.popupStack[messages.popupStack.Count - 1] as MonoBehaviour : null;
		if (top == null && items.Length == 0)
			return;
		string state = top == null ? "none" : top.name + (top.gameObject.activeInHierarchy ? "" : " (not shown yet)");
		if (messages.popupStack.Count > 1)
			state += " (" + messages.popupStack.Count + " stacked)";
		sb.AppendLine("-- popup " + state + (messages.blackScreen != null && messages.blackScreen.activeInHierarchy ? ", screen dimmed" : ""));
		sb.Append(items);
	}

	// ---- texts and sprites ----
	/// <summary>Appends the root's visible items, Name="text" or Name=[sprite], wrapped; nothing if none shows.</summary>
	static void Group(GameObject root, StringBuilder sb, Camera cam)
	{
		List<string> items = new List<string>();
		Walk(root.transform, items, cam);
		StringBuilder line = new StringBuilder("  " + root.name + ":");
		int onLine = 0;
		for (int i = 0; i < items.Count; i++)
		{
			int n = 1;
			while (i + 1 < items.Count && items[i + 1] == items[i])
			{
				n++;
				i++;
			}
			string item = items[i] + (n > 1 ? " x" + n : "");
			if (line.Length + item.Length > 118 && onLine > 0)
			{
				sb.AppendLine(line.ToString());
				line.Clear().Append("     ");
				onLine = 0;
			}
			line.Append(" " + item);
			onLine++;
		}
		if (items.Count > 0)
			sb.AppendLine(line.ToString());
	}

	static void Walk(Transform t, List<string> items, Camera cam)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy || go.GetComponent<Grid>() != null || go.GetComponent<MapBorder>() != null)
			return;
		MapController map = go.GetComponent<MapController>();
		bool formation = map != null && map.GridList != null && map.GridList.Count == 25;
		string art = null;
		if (formation)
			art = Formation(map);
		else if (go.GetComponent<tk2dTextMesh>() is tk2dTextMesh tm && tm.text != "" && tm.color.a > 0.01f)
			art = "\"" + tm.text.Replace("\n", "\\n") + "\"" + Faded(tm.color);
		else if (go.GetComponent<TextMesh>() is TextMesh text && text.text != "")
			art = "\"" + text.text.Replace("\n", "\\n") + "\"";
		else if (go.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite s && s.spriteName != "" && s.color.a > 0.01f)
			art = "[" + s.spriteName + (s is tk2dClippedSprite c ? " " + System.Math.Round(c.clipTopRight.x * 100) + "%" : "") + "]" + Faded(s.color);
		string control = Control(go);
		if ((art != null || control != null) && Visible(go, cam))
			items.Add((control ?? go.name + "=") + art);
		if (!formation)
			foreach (Transform child in t)
				Walk(child, items, cam);
	}

	/// <summary>The alpha of a text or sprite partly faded out.</summary>
	static string Faded(Color c) => c.a < 0.99f ? " alpha " + c.a.ToString("0.00", CultureInfo.InvariantCulture) : "";

	/// <summary>What the host can act on: &lt;name&gt; for a button or text input, with the state of a toggle or group.</summary>
	static string Control(GameObject go)
	{
		if (go.GetComponent<tk2dUIToggleButton>() is tk2dUIToggleButton t && t.enabled)
			return "<" + go.name + (t.IsOn ? " on>" : " off>");
		if (go.GetComponent<tk2dUIToggleButtonGroup>() is tk2dUIToggleButtonGroup g && g.enabled)
			return "<" + go.name + " " + g.SelectedIndex + ">";
		if ((go.GetComponent<tk2dUIItem>() is tk2dUIItem b && b.enabled) || (go.GetComponent<tk2dUITextInput>() is tk2dUITextInput i && i.enabled))
			return "<" + go.name + ">";
		return null;
	}

	/// <summary>Renderer on (if it has one), not scaled to nothing, and inside the camera's view (if there is one).</summary>
	static bool Visible(GameObject go, Camera cam)
	{
		MeshRenderer r = go.GetComponent<MeshRenderer>();
		if (r != null && !r.enabled)
			return false;
		Vector3 scale = go.transform.lossyScale;
		if (Mathf.Abs(scale.x) < 1e-4f || Mathf.Abs(scale.y) < 1e-4f)
			return false;
		return OnScreen(go.transform.position, cam);
	}

	static bool OnScreen(Vector3 world, Camera cam)
	{
		if (cam == null)
			return true;
		Vector3 p = cam.WorldToScreenPoint(world);
		return p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height;
	}

	/// <summary>A 5 x 5 map (the gem-formation counter): rows top to bottom, X where a tile shows.</summary>
	static string Formation(MapController map)
	{
		List<string> rows = new List<string>();
		for (int y = 4; y >= 0; y--)
		{
			string row = "";
			for (int x = 0; x < 5; x++)
				row += Shown(map.GridList[x * 5 + y]?.GetTile()?.mainRender) ? "X" : ".";
			rows.Add(row);
		}
		return "{" + string.Join("/", rows) + "}";
	}

	// ---- the board ----
	static void Board(MapController board, StringBuilder sb)
	{
		sb.AppendLine("-- board" + (OnScreen(board.transform.position, Camera.main) ? "" : " (off-screen)"));
		Grid selected = null;
		if (board.gridSelector != null && board.gridSelector.gameObject.activeInHierarchy)
			foreach (Grid g in board.GridList)
				if (g != null && (Vector2)g.transform.position == (Vector2)board.gridSelector.position)
					selected = g;
		string[] cells = new string[80];
		int width = 1;
		for (int i = 0; i < 80; i++)
		{
			cells[i] = (board.GridList[i] != null && board.GridList[i] == selected ? ">" : "") + Cell(board.GridList[i]);
			width = System.Math.Max(width, cells[i].Length);
		}
		for (int y = 9; y >= 0; y--)
		{
			StringBuilder row = new StringBuilder(y + " ");
			for (int x = 0; x < 8; x++)
				row.Append(" " + (cells[x * 10 + y].StartsWith(">") ? cells[x * 10 + y] : " " + cells[x * 10 + y]).PadRight(width + 1));
			sb.AppendLine(row.ToString().TrimEnd());
		}
		StringBuilder foot = new StringBuilder("  ");
		for (int x = 0; x < 8; x++)
			foot.Append("  " + x.ToString().PadRight(width));
		sb.AppendLine(foot.ToString().TrimEnd());
		if (!legendShown)
			sb.AppendLine(Legend);
		legendShown = true;
	}

	/// <summary>A cell from its sprites: the tile, then frost or lock, then backplane or portal; ~ if the tile is off the cell's centre.</summary>
	static string Cell(Grid g)
	{
		if (g == null || !g.gameObject.activeInHierarchy)
			return "";
		string tile = Tile(g.GetTile(), g);
		string mods = Shown(g.modRender) ? Mod(g.modRender.spriteName) : "";
		mods += Shown(g.passiveModRender) ? Mod(g.passiveModRender.spriteName) : "";
		if (tile == "" && mods == "")
			return Shown(g.mainRender) ? "." : "";
		return (tile == "" ? "." : tile) + mods + (tile != "" && (Vector2)g.GetTile().transform.position != (Vector2)g.transform.position ? "~" : "");
	}

	static string Mod(string name)
	{
		Match m = Regex.Match(name, @"^(Frosted|Lock|Backplane)(\d+)$");
		if (m.Success)
			return char.ToLowerInvariant(m.Groups[1].Value[0]) + m.Groups[2].Value;
		return name == "Delete" ? "pt" : Short(name);
	}

	static string Tile(Tile t, Grid g)
	{
		// A tile that left a board in view (the tiles fall away when a level is lost) is not drawn.
		if (t == null || !t.gameObject.activeInHierarchy || !Shown(t.mainRender) || (!OnScreen(t.transform.position, Camera.main) && OnScreen(g.transform.position, Camera.main)))
			return "";
		string effect = t.tileEffect != null ? t.tileEffect.name : "";
		if (t.mainAnimator != null && t.mainAnimator.enabled && t.mainAnimator.CurrentClip?.name == "Arcade")
			return "A*";
		string name = t.mainRender.spriteName;
		Match m = Regex.Match(name, @"^Gem(\d)(-[VHB])?$");
		if (m.Success)
			return Colour(m.Groups[1].Value) + (m.Groups[2].Value == "-V" ? "|" : m.Groups[2].Value == "-H" ? "-" : m.Groups[2].Value == "-B" ? "*" : effect == "gemClock" ? "+" : "");
		if ((m = Regex.Match(name, @"^IceBombGem(\d)$")).Success)
			return Colour(m.Groups[1].Value) + "i" + t.tileEffect?.GetComponentInChildren<tk2dTextMesh>()?.text;
		if ((m = Regex.Match(name, @"^Stone(\d+)$")).Success)
			return "S" + m.Groups[1].Value;
		if ((m = Regex.Match(name, @"^Treasure (\d)$")).Success)
			return "T" + m.Groups[1].Value;
		if (name == "Monster")
			return "X" + (Shown(t.enhancementRender) ? ((int)System.Math.Round(t.enhancementRender.clipTopRight.x * 3)).ToString() : "");
		return name == "MagicGem" ? "MG" : name == "Mud" ? "mud" : Short(name);
	}

	static string Colour(string digit) => "?RGBOYPW?"[int.Parse(digit) % 9].ToString();

	static string Short(string name) => name.Length > 3 ? name.Substring(0, 3) : name;

	/// <summary>A sprite shows: active, its renderer on, not scaled to nothing, not faded out.</summary>
	static bool Shown(tk2dBaseSprite s)
	{
		if (s == null || !s.gameObject.activeInHierarchy || s.color.a < 0.01f)
			return false;
		MeshRenderer r = s.GetComponent<MeshRenderer>();
		Vector3 scale = s.transform.lossyScale;
		return (r == null || r.enabled) && Mathf.Abs(scale.x) > 1e-4f && Mathf.Abs(scale.y) > 1e-4f;
	}
}
