/*
 * Builds the game scene in code: Build makes the camera, sized so the board's width fits the
 * screen, then a GameplayController whose touch handler, objective manager, board and HUD it fills
 * in, and a debug UI whose buttons reach that UI by message. MakeBoard creates the 80 grids
 * through MakeGrid, which appends each one to the map's GridList. It then links every grid to its
 * neighbours by list index, so the grids must already exist in x-then-y order. The board's
 * banners, selector and dim screen, and the HUD's middle group, start hidden or at scale zero for
 * the game code to show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene: camera, GameplayController (input, objectives, debug buttons), the 8 x 10 board with its
/// messages and bottle, and the HUD. The level comes from MadLevel.arguments ("mode world level").
/// </summary>
public static class GameScene
{
	/// <summary>The layer of the board grids, the only colliders the touch handler tests.</summary>
	public const int BoardLayer = 8;
	public const float Cell = 1.28f;

	public static void Build()
	{
		Persistent.Ensure();

		Camera camera = Make.Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		// The board's width (8 cells and a margin) fits the screen: 9.6 on a 720 x 1280 screen.
		camera.orthographicSize = (8 * Cell + 0.56f) / 2 / camera.aspect;

		GameplayController gc = Make.Add<GameplayController>("GameplayController");
		gc.touchInputHandler = Make.Add<TouchInputHandler>("TouchInputHandler", gc.transform);
		// The mask is 1 << 8 = 256, so only colliders on the board layer are tested; MakeGrid puts
		// board cells on that layer.
		gc.touchInputHandler.touchInputMask = 1 << BoardLayer;
		gc.objectiveManager = Make.Add<ObjectiveManager>("ObjectiveManager", gc.transform);
		gc.mapController = MakeBoard();
		gc.hudController = MakeHUD(gc);

		GameplayUIController ui = Make.Add<GameplayUIController>("GameplayUI", gc.transform);
		ui.gameplayController = gc;
		// Each button sends "Button_" plus its name to the UI controller, e.g. "Button_Pause", so
		// every name here must match a method there.
		foreach (string b in new[] { "Pause", "NoMoreMove", "ResetMap", "LoadMap", "Cascade" })
			Make.Button(b, ui.transform, ui, "Button_" + b);
		// These three buttons carry fixed arguments, so they call a ButtonCall closure instead of
		// sending a method name.
		Make.Button("SpawnGem", ui.transform, () => ui.Button_SpawnGem((int)Grid.Direction.BOTTOM));
		Make.Button("ShrinkGem", ui.transform, () => ui.Button_ShrinkGem(false));
		Make.Button("ShrinkGemDiagonal", ui.transform, () => ui.Button_ShrinkGem(true));
	}

	static MapController MakeBoard()
	{
		MapController map = Make.Add<MapController>("MapController");
		Transform t = map.transform;
		t.position = new Vector3(-16, 0, 0);
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 10; y++)
				MakeGrid(map, x, y, new Vector3((x - 3.5f) * Cell, (y - 4.5f) * Cell, -0.1f), true);
		// MakeGrid appends in x-then-y order, so grid (x, y) is GridList[x * 10 + y]; this loop
		// and Host's cell lookup both rely on that order.
		for (int i = 0; i < 80; i++)
		{
			int x = i / 10, y = i % 10;
			List<Grid> links = map.GridList[i].ConnectedList;
			// Clearing first leaves exactly ten entries, one per slot number.
			links.Clear();
			for (int d = 0; d < 10; d++)
			{
				// The slots form a keypad layout: 1..3 are the row below (left, middle, right), 4
				// and 6 are left and right, and 7..9 are the row above. Slots 0 and 5 get dx 99,
				// which is always off the board, so they stay null. Example: for cell (0, 0), slot
				// 6 gives (1, 0) at index 10, slot 8 gives (0, 1) at index 1, slot 9 gives index
				// 11, and every other slot is null.
				int dx = d == 0 || d == 5 ? 99 : (d - 1) % 3 - 1, dy = (d - 1) / 3 - 1;
				int nx = x + dx, ny = y + dy;
				links.Add(nx >= 0 && nx < 8 && ny >= 0 && ny < 10 ? map.GridList[nx * 10 + ny] : null);
			}
		}

		map.mapBorder = Make.Add<MapBorder>("MapBorder", t);
		map.mapBorder.mapController = map;
		map.gridSelector = Hidden(Make.Sprite("GridSelector", t, "GridSelector").transform);
		map.dimScreen = Hidden(Make.Sprite("DimScreen", t, "dim").transform).gameObject;
		// The animator gets one non-looping clip, "bonus_time_click", of 6 frames at 30 fps, which
		// lasts 0.2 s.
		map.bonusSpawnPos = Make.Animator(Make.Sprite("BonusSpawnPos", t, "bonus_clock").gameObject, 6, "bonus_time_click");
		map.bonusSpawnPos.transform.localPosition = new Vector3(0, -7.5f, -1);
		map.bonusSpawnMessage = Shrunk(Make.Text("BonusSpawnMessage", t, "Bonus!").transform);
		map.lastTryMessage = Shrunk(Make.Text("LastTryMessage", t, "Last try!").transform);
		map.warningMessage = Shrunk(Make.Text("WarningMessage", t, "Hurry up!").transform);
		// The image is a child of the warning message, so it appears and scales with it.
		map.warningImage = Make.Sprite("WarningImage", map.warningMessage, "warning");
		map.victoryMessage = Shrunk(Make.Text("VictoryMessage", t, "Victory!").transform);
		map.failedMessage = Shrunk(Make.Text("FailedMessage", t, "Failed!").transform);

		NoMoreMoveBottle bottle = Make.Add<NoMoreMoveBottle>("NoMoreMoveBottle", t);
		bottle.originPoint = Make.Obj("OriginPoint", bottle.transform, new Vector3(0, -14, -1)).transform;
		bottle.showupPoint = Make.Obj("ShowupPoint", bottle.transform, new Vector3(0, -3, -1)).transform;
		bottle.bottleBase = Make.Sprite("BottleBase", bottle.transform, "bottle").transform;
		// The bottle base starts at the origin point, 11 units below the show-up point.
		bottle.bottleBase.localPosition = bottle.originPoint.localPosition;
		map.noMoreMoveBottle = bottle;
		return map;
	}

	/// <summary>A grid of map at local position p: the three sprites and, on the board, a collider on the board layer.</summary>
	public static Grid MakeGrid(MapController map, int x, int y, Vector3 p, bool collider)
	{
		GameObject go = Make.Obj("Grid_" + x + "_" + y, map.transform, p);
		Grid grid = go.AddComponent<Grid>();
		grid.mapController = map;
		grid.PositionX = x;
		grid.PositionY = y;
		grid.mainRender = Make.Sprite("Main", go.transform);
		grid.modRender = Make.Sprite("Mod", go.transform);
		grid.passiveModRender = Make.Sprite("PassiveMod", go.transform);
		// Without the flag the grid gets neither the board layer nor a collider, so touches never
		// hit it. Each box is one cell wide, so neighbouring colliders meet edge to edge.
		if (collider)
		{
			go.layer = BoardLayer;
			go.AddComponent<BoxCollider2D>().size = new Vector2(Cell, Cell);
		}
		map.GridList.Add(grid);
		return grid;
	}

	static HUDController MakeHUD(GameplayController gc)
	{
		HUDController hud = Make.Add<HUDController>("HUD");
		hud.gameplayController = gc;
		hud.objectiveCounterPrefabs = Persistent.Counters;

		Transform top = Make.Obj("Top", hud.transform, new Vector3(0, 12, 0)).transform;
		hud.topAttacher = top.gameObject;
		hud.textLevelArcade = Make.Text("TextLevelArcade", top);
		hud.limitObject = Make.Obj("LimitObject", top, new Vector3(-4, 0, 0));
		hud.textLevelChallenge = Make.Text("TextLevelChallenge", hud.limitObject.transform);	// shown with the limit, in challenge only
		hud.limitTypeDisplay = Make.Sprite("LimitType", hud.limitObject.transform, "move-text");
		hud.textLimit = Make.Text("TextLimit", hud.limitObject.transform);
		hud.textPoint = Make.Text("TextPoint", top, "0");
		hud.objectiveCounterMountPosition = Make.Obj("CounterMount", top, new Vector3(2, 0, 0)).transform;

		hud.midAttacher = Make.Obj("Mid", hud.transform);
		// Scale (0, 0, 1) keeps the middle group invisible until it is scaled up.
		hud.midAttacher.transform.localScale = new Vector3(0, 0, 1);

		Transform bottom = Make.Obj("Bottom", hud.transform, new Vector3(0, -12, 0)).transform;
		hud.botAttacher = bottom.gameObject;
		hud.bottomChallenge = Make.Obj("BottomChallenge", bottom);
		hud.starBar = ClippedBar("StarBar", hud.bottomChallenge.transform);
		hud.imageStarsBase = new Transform[3];
		hud.imageStars = new tk2dSprite[3];
		// Each of the three stars sits under its own base, placed at the bar's origin.
		for (int i = 0; i < 3; i++)
		{
			hud.imageStarsBase[i] = Make.Obj("StarBase" + i, hud.starBar.transform).transform;
			hud.imageStars[i] = Make.Sprite("Star", hud.imageStarsBase[i], "star-time-1");
		}
		hud.bottomArcade = Make.Obj("BottomArcade", bottom);
		hud.timeBar = ClippedBar("TimeBar", hud.bottomArcade.transform);
		return hud;
	}

	/// <summary>A 6-unit-wide bar whose origin is its left edge.</summary>
	static tk2dClippedSprite ClippedBar(string name, Transform parent)
	{
		GameObject go = Make.Obj(name, parent, new Vector3(-3, 0, 0));
		go.AddComponent<MeshRenderer>();
		tk2dClippedSprite bar = go.AddComponent<tk2dClippedSprite>();
		// Only the name "StarBar" gets the star art; any other name, such as "TimeBar", gets
		// "time-bar".
		bar.SetSprite(name == "StarBar" ? "star-bar" : "time-bar");
		bar.scale = new Vector3(6, 1, 1);
		return bar;
	}

	static Transform Hidden(Transform t)
	{
		// The method returns the same transform so that it can wrap a field assignment.
		t.gameObject.SetActive(false);
		return t;
	}

	/// <summary>A banner the board grows from scale 0 when it shows it.</summary>
	static Transform Shrunk(Transform t)
	{
		// The banner starts both at zero size and inactive.
		t.localScale = new Vector3(0, 0, 1);
		return Hidden(t);
	}
}
