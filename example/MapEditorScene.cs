// The map-editor scene: the editable board, the collectable row and the formation block, the UI fields,
// the item palette and the Save / Load buttons, wired as a scene file would wire them.
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Layout (camera orthographic 10.24, so on the default 720 x 1280 screen one unit is 62.5 pixels):
/// board cell (x, y) at screen (80 + 80x, 440 + 80y); collectable cell i at (80 + 80i, 360);
/// formation cell (X, Y) at (80 + 60X, 50 + 60Y); a touch anywhere else lands on the touch area behind them.
/// Palette items are named "Item&lt;id&gt;" (press them; `scroll ScrollArea 1` brings the last ones into view);
/// text inputs, selectors and the two small maps show what they hold in a "Label" text under them.
/// </summary>
public static class MapEditorScene
{
	/// <summary>The layer of every touchable grid (the touch handler's mask).</summary>
	public const int GridLayer = 8;
	const float Cell = 1.28f;

	public static void Build()
	{
		Persistent.Ensure();
		Make.MainCamera().orthographicSize = 10.24f;

		// Leaves first: grids and tiles wake before the controller, whose Awake resets them.
		MapController board = Map("Board", new Vector3(0, 2.56f, 0), 1);
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 10; y++)
				Grid(board, x, y, new Vector3((x - 3.5f) * Cell, (y - 4.5f) * Cell, -0.1f), true);
		MapController collectables = Map("CollectableMap", new Vector3(0, -4.48f, 0), 1);
		for (int i = 0; i < 8; i++)
			Grid(collectables, i, 0, new Vector3((i - 3.5f) * Cell, 0, -0.1f), false);
		MapController formation = Map("FormationMap", new Vector3(-4.48f, -9.44f, 0), 0.75f);
		for (int i = 0; i < 25; i++)
			Grid(formation, i / 5, i % 5, new Vector3(i / 5 * Cell, i % 5 * Cell, -0.1f), false);

		TouchInputHandler input = Make.Add<TouchInputHandler>("Input");
		input.touchInputMask = 1 << GridLayer;
		// Behind the cells, on their layer, over the whole screen: a stroke that ends off the cells still ends (with END).
		GameObject touchArea = Make.Obj("TouchArea", null, new Vector3(0, 0, 1));
		touchArea.layer = GridLayer;
		touchArea.AddComponent<BoxCollider2D>().size = new Vector2(12, 21);

		MapEditorUI ui = UI(collectables, formation);
		Mirror.Add(ui.transform, new Vector3(0, -5.2f, 0), () => "collect " + Cells(collectables), "Collectables");
		Mirror.Add(ui.transform, new Vector3(-2.2f, -9.5f, 0), () => "formation " + Cells(formation), "Formation");

		MapEditorController editor = Make.Add<MapEditorController>("Editor");
		editor.mapController = board;
		editor.collectableColMap = collectables;
		editor.gemFormationMap = formation;
		editor.touchInputHandler = input;
		editor.mapEditorUI = ui;
		ui.mapEditorController = editor;
		Make.Button("Save", ui.transform, editor, "SaveMapData").transform.localPosition = new Vector3(3.5f, 9.5f, 0);
		Make.Button("Load", ui.transform, editor, "LoadMapData").transform.localPosition = new Vector3(4.7f, 9.5f, 0);
	}

	static MapController Map(string name, Vector3 position, float scale)
	{
		MapController map = Make.Add<MapController>(name);
		map.transform.position = position;
		map.transform.localScale = new Vector3(scale, scale, 1);
		return map;
	}

	/// <summary>A touchable grid with its three sprites, and on the board a tile.</summary>
	static void Grid(MapController map, int x, int y, Vector3 local, bool withTile)
	{
		GameObject go = Make.Obj("Grid_" + x + "_" + y, map.transform, local);
		go.layer = GridLayer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(Cell, Cell);
		Grid grid = go.AddComponent<Grid>();
		grid.mapController = map;
		grid.PositionX = x;
		grid.PositionY = y;
		grid.passiveModRender = Make.Sprite("PassiveMod", go.transform);
		grid.mainRender = Make.Sprite("Main", go.transform, "BaseGrid");
		grid.modRender = Make.Sprite("Mod", go.transform);
		grid.modRender.transform.localPosition = new Vector3(0, 0, -0.3f);
		if (withTile)
		{
			GameObject t = Make.Obj("Tile", go.transform, new Vector3(0, 0, -0.2f));
			Tile tile = t.AddComponent<Tile>();
			tile.mainRender = Make.Sprite("Main", t.transform);
			GameObject enh = Make.Obj("Enh", t.transform);
			enh.AddComponent<MeshRenderer>();
			tile.enhancementRender = enh.AddComponent<tk2dClippedSprite>();
			grid.SetTile(tile);
		}
		map.GridList.Add(grid);
	}

	/// <summary>A small map's cells as lit (X, sprite "BaseGridLightened") or plain (.); the 5 x 5 block in rows, top first.</summary>
	static string Cells(MapController map)
	{
		StringBuilder sb = new StringBuilder();
		int rows = map.GridList.Count == 25 ? 5 : 1, columns = map.GridList.Count / rows;
		for (int y = rows - 1; y >= 0; y--)
		{
			for (int x = 0; x < columns; x++)
				sb.Append(map.GridList[x * rows + y].mainRender.spriteName == "BaseGridLightened" ? 'X' : '.');
			if (y > 0)
				sb.Append('/');
		}
		return sb.ToString();
	}

	static MapEditorUI UI(MapController collectables, MapController formation)
	{
		MapEditorUI ui = Make.Add<MapEditorUI>("UI");
		Transform root = ui.transform;
		ui.collectableColMap = collectables;
		ui.gemFormationMap = formation;

		// Level information: top row of the screen.
		ui.textWorld = TextInput("TextWorld", root, new Vector3(-5, 9.6f, 0), "1");
		ui.textLevel = TextInput("TextLevel", root, new Vector3(-3.8f, 9.6f, 0), "1");
		ui.modeSelector = Selector("ModeSelector", root, new Vector3(-2.4f, 9.6f, 0), "Challenge", "Arcade");
		ui.limitSelector = Selector("LimitSelector", root, new Vector3(-0.6f, 9.6f, 0), "Time", "Moves");
		ui.textLimitCount = TextInput("TextLimitCount", root, new Vector3(0.9f, 9.6f, 0), "0");
		ui.textMaxGemType = TextInput("TextMaxGemType", root, new Vector3(2, 9.6f, 0), "6");
		ui.StarConfigure = new tk2dUITextInput[3];
		for (int i = 0; i < 3; i++)
			ui.StarConfigure[i] = TextInput("TextStar" + (i + 1), root, new Vector3(-5 + 1.2f * i, 8.8f, 0), "0");

		// The layer picks the palette; the objective shows its panel.
		ui.layerSelector = Selector("LayerSelector", root, new Vector3(-1, 8.8f, 0), "MapForm", "Obstacle", "Gem");
		ui.layerSelector.sendMessageTarget = ui.gameObject;
		ui.layerSelector.SendMessageOnChangeMethodName = "ResetItemList";
		ui.objectiveTypeSelector = Selector("ObjectiveSelector", root, new Vector3(1.5f, 8.8f, 0), "Backplane", "Treasure", "Formation");
		ui.objectiveTypeSelector.sendMessageTarget = ui.gameObject;
		ui.objectiveTypeSelector.SendMessageOnChangeMethodName = "SelectObjectiveType";

		ui.panelTreasure = Make.Obj("PanelTreasure", root, new Vector3(0.5f, -5.6f, 0));
		ui.textTreasures.Clear();
		for (int i = 0; i < 3; i++)
			ui.textTreasures.Add(TextInput("TextTreasure" + (i + 1), ui.panelTreasure.transform, new Vector3(1.2f * i, 0, 0), "0"));
		ui.panelTreasure.SetActive(false);
		ui.panelGemFormation = Make.Obj("PanelGemFormation", root, new Vector3(0.5f, -5.6f, 0));
		ui.textFormationCount = TextInput("TextFormationCount", ui.panelGemFormation.transform, Vector3.zero, "0");
		ui.panelGemFormation.SetActive(false);

		// The item picked last, and the palette: one row showing 20 items (and part of a 21st) of up to 30; it scrolls.
		ui.selectedItemImage = Item("SelectedItem", root, ui);
		ui.selectedItemImage.transform.localPosition = new Vector3(4.5f, -5.6f, 0);

		GameObject listGo = Make.Obj("ItemList", root, new Vector3(-5.4f, -6.6f, 0));
		listGo.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		tk2dUILayout bar = listGo.AddComponent<tk2dUILayout>();
		bar.bMax = new Vector3(20, 1, 0);
		MultiResolutionScalerUILayout scaler = listGo.AddComponent<MultiResolutionScalerUILayout>();
		scaler.minimumScale = 0.5f;	// narrower screens than 480:800 shrink the bar to fit
		QuickDynamicList list = listGo.AddComponent<QuickDynamicList>();
		tk2dUIScrollableArea area = Make.Add<tk2dUIScrollableArea>("ScrollArea", listGo.transform);
		area.contentContainer = Make.Obj("Content", area.transform);
		area.VisibleAreaLength = 20;	// stride 1: 21 pooled items, so the last gems come into view by scrolling
		list.scrollableArea = area;
		MapEditorItem template = Item("ItemTemplate", listGo.transform, ui);
		tk2dUILayout layout = template.gameObject.AddComponent<tk2dUILayout>();
		layout.bMax = new Vector3(1, 1, 0);
		template.gameObject.AddComponent<BoxCollider2D>();
		tk2dUIItem button = template.gameObject.AddComponent<tk2dUIItem>();
		button.sendMessageTarget = ui.gameObject;
		button.SendMessageOnClickMethodName = "SelectItemInList";
		template.gameObject.AddComponent<PaletteItemName>();
		list.prefabItem = layout;
		ui.usableItemList = list;

		MultilineTextMesh help = Make.Add<MultilineTextMesh>("Help", root);
		help.transform.localPosition = new Vector3(2.5f, -8, 0);
		help.textMesh = Make.UnityText("Text", help.transform);
		help.text = "Pick a layer and an item,\nthen tap or drag over cells.\nSave writes Outputs/, Load reads Resources/.";
		return ui;
	}

	static MapEditorItem Item(string name, Transform parent, MapEditorUI ui)
	{
		tk2dSprite sprite = Make.Sprite(name, parent);
		MapEditorItem item = sprite.gameObject.AddComponent<MapEditorItem>();
		item.render = sprite;
		item.mapEditorUI = ui;
		return item;
	}

	/// <summary>A text input showing its text in a Label below it, as tk2d's input shows its label.</summary>
	static tk2dUITextInput TextInput(string name, Transform parent, Vector3 local, string text)
	{
		tk2dUITextInput input = Make.Add<tk2dUITextInput>(name, parent);
		input.transform.localPosition = local;
		input.gameObject.AddComponent<BoxCollider2D>();
		input.Text = text;
		Mirror.Add(input.transform, Vector3.zero, () => name.Substring(4) + " " + input.Text);
		return input;
	}

	/// <summary>A toggle-button group; its Label shows the option selected.</summary>
	static tk2dUIToggleButtonGroup Selector(string name, Transform parent, Vector3 local, params string[] options)
	{
		tk2dUIToggleButtonGroup group = Make.Add<tk2dUIToggleButtonGroup>(name, parent);
		group.transform.localPosition = local;
		Mirror.Add(group.transform, Vector3.zero, () =>
			group.SelectedIndex >= 0 && group.SelectedIndex < options.Length ? options[group.SelectedIndex] : "#" + group.SelectedIndex);
		return group;
	}
}

/// <summary>Example-side: keeps a "Label" text showing what a UI part holds (the screen prints texts).</summary>
public class Mirror : MonoBehaviour
{
	public tk2dTextMesh label;
	public Func<string> read;

	public static void Add(Transform parent, Vector3 local, Func<string> read, string name = "Label")
	{
		Mirror m = Make.Add<Mirror>(name, parent);
		m.transform.localPosition = local;
		m.label = m.gameObject.AddComponent<tk2dTextMesh>();
		m.gameObject.AddComponent<MeshRenderer>();
		m.read = read;
	}

	void OnEnable()
	{
		LateUpdate();
	}

	void LateUpdate()
	{
		if (read != null)
			label.text = read();
	}
}

/// <summary>Example-side: names a palette item "Item&lt;id&gt;" after the id it shows, so `press Item7` picks item 7.</summary>
public class PaletteItemName : MonoBehaviour
{
	void OnEnable()
	{
		LateUpdate();
	}

	void LateUpdate()
	{
		gameObject.name = "Item" + GetComponent<MapEditorItem>().ID;
	}
}
