/*
 * Drives whole scenes through Host. Each test starts a scene with its own PlayerPrefs folder, then
 * sends text commands such as press, toggle, wait, mouse, touch, key, load, type, select and
 * scroll. It then checks scene objects, saved prefs, audio bus volumes, Engine.CurrentScene and
 * Engine.QuitRequested, and ends by asserting that Engine.Exceptions is empty. Host.Do returns the
 * log text a command produced, and some tests search it. Commands run one after another, so a wait
 * lets tweens, popups and scene changes finish before the next check. Small helpers find objects,
 * read sprite names, list the map editor palette, read mark maps, and turn a list of points into
 * one touch stroke.
 */
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using MadLevelManager;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuSceneTests
{
	/// <summary>A fresh PlayerPrefs folder, with what set stores in it.</summary>
	static string NewPrefs(Action set = null)
	{
		// Each call gets a unique folder under the temp m3tests folder, so prefs written by one
		// test never reach another; Reload follows the folder change before set runs.
		PlayerPrefs.Folder = Path.Combine(Path.GetTempPath(), "m3tests", Guid.NewGuid().ToString());
		PlayerPrefs.Reload();
		set?.Invoke();
		// The folder is returned so it can be passed to Host.Start, or kept and reused when a test
		// restarts a scene with the same prefs, as the world map test does.
		return PlayerPrefs.Folder;
	}

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static Camera Cam => Camera.main;

	[Fact]
	public void BootKeepsOneCopyAppliesSavedMuteAndQuitsOnTheBundleCheck()
	{
		// The saved bgm_mute must leave BGM at volume 0 and SFX at 1. Under this host, the boot
		// scene's bundle check requests quit.
		Host.Start("Boot", NewPrefs(() => Utilities.PlayerPrefs.SetBool("bgm_mute", true)));
		Assert.True(Engine.QuitRequested);
		Assert.Equal((1f, 0f), (MasterAudio.GrabBusByName("SFX").volume, MasterAudio.GrabBusByName("BGM").volume));
		Bootstraping first = Bootstraping.Instance;
		// Loading HomeScene and then Boot again must leave exactly one Bootstraping, and it must
		// be the first instance.
		Host.Do("load HomeScene");
		Host.Do("load Boot");
		Assert.Same(first, Assert.Single(Object.FindObjectsOfType<Bootstraping>()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LoadingBarFillsMovesItsIconPulsesItsTextThenActivatesHome()
	{
		Host.Start("Loading", NewPrefs());
		LoadingSceneController loading = Find<LoadingSceneController>();
		tk2dTextMesh text = loading.textLoading.GetComponent<tk2dTextMesh>();
		// After 0.25 s the bar's right clip is between 0.02 and 0.1 and the text alpha is partway
		// through its pulse. The icon tracks the fill as x = -2 + 4 * fill, so a fill of 0.05 puts
		// it at -1.8.
		Host.Do("wait 0.25");
		float bar = loading.loadingBar.clipTopRight.x, alpha = text.color.a;
		Assert.InRange(bar, 0.02f, 0.1f);
		Assert.InRange(alpha, 0.3f, 0.99f);
		Assert.Equal(-2 + 4 * bar, loading.loadingIcon.localPosition.x, 3);
		// At 3.75 s the bar is past half and the icon past x 0; by 7.25 s in total, HomeScene is
		// the active scene.
		Host.Do("wait 3.5");
		Assert.True(loading.loadingBar.clipTopRight.x > 0.5f && loading.loadingIcon.localPosition.x > 0);
		Host.Do("wait 3.5");
		Assert.Equal("HomeScene", Engine.CurrentScene);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HomePlaysMusicTogglesAndSavesMuteRunsSettingsPanelRatesAndEscapes()
	{
		// currentBGMName is static and outlives a test, so it is cleared before HomeScene starts;
		// the bgm_game check depends on this.
		AudioController.currentBGMName = "";
		Host.Start("HomeScene", NewPrefs());
		Assert.Contains(MasterAudio.Played, s => s.SoundGroup == "bgm_game" && s.Bus == "BGM" && s.IsPlaying);

		GameObject panel = Find<HomeSettingPanel>().background;
		Host.Do("press Settings");
		Host.Do("press Settings");	// ignored: the panel is still opening
		// 0.6 s lets the opening animation finish, leaving the background at scale one.
		Host.Do("wait 0.6");
		Assert.Equal(Vector3.one, panel.transform.localScale);
		HomeSceneController home = Find<HomeSceneController>();
		Assert.True(home.audioSFXToggle.IsOn && home.audioBGMToggle.IsOn);
		// Turning SFX off sets the SFX bus to 0, leaves BGM at 1 and stores sfx_mute. Reload
		// rereads the prefs folder, so the check sees the stored value.
		Host.Do("toggle SFXToggle");
		Assert.Equal((0f, 1f), (MasterAudio.GrabBusByName("SFX").volume, MasterAudio.GrabBusByName("BGM").volume));
		Assert.False(home.audioSFXToggle.IsOn);
		PlayerPrefs.Reload();
		Assert.True(Utilities.PlayerPrefs.GetBool("sfx_mute", false));
		// A third press closes the panel, back to scale zero after 0.6 s.
		Host.Do("press Settings");
		Host.Do("wait 0.6");
		Assert.Equal(Vector3.zero, panel.transform.localScale);

		Assert.Contains("AdManager: rate", Host.Do("press Rate"));
		Assert.False(home.moreAppView.activeSelf);	// the cross-promotion has not loaded
		// With no more-app view open, escape at Home requests quit.
		Host.Do("key escape");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnceTheCrossPromotionHasLoadedHomeOpensTheMoreAppViewOnceWhichEscapeClosesBeforeQuitting()
	{
		// isShowedMoreAppInHome is static, so it is reset before this test relies on Home showing
		// the view exactly once.
		HomeSceneController.isShowedMoreAppInHome = false;
		Host.Start("HomeScene", NewPrefs());
		// Once the cross-promotion reports loaded, level select shows its more-app button, and
		// pressing it opens the view.
		Host.Do("ads loaded");
		Host.Do("load LevelSelectChallenge");
		LevelSelectSceneController levelSelect = Find<LevelSelectSceneController>();
		Assert.True(levelSelect.moreAppButton.activeSelf);
		Assert.Contains("show smart more app", Host.Do("press MoreApp"));
		Assert.True(levelSelect.moreAppView.activeSelf);
		Host.Do("key escape");
		Host.Do("wait 0.3");
		Assert.False(levelSelect.moreAppView.activeSelf);
		Assert.Equal("LevelSelectChallenge", Engine.CurrentScene);
		// Escape with the view closed leaves level select for Home. Home then opens the more-app
		// view on arrival, and the 0.3 s wait's log records it.
		Host.Do("key escape");
		Assert.Contains("show smart more app", Host.Do("wait 0.3"));
		Assert.Equal("HomeScene", Engine.CurrentScene);
		GameObject moreApp = Find<HomeSceneController>().moreAppView;
		Assert.True(moreApp.activeSelf);
		// The first escape at Home closes the view instead of quitting. Reloading Home does not
		// show the view again, so the next escape quits.
		Host.Do("key escape");
		Assert.False(moreApp.activeSelf || Engine.QuitRequested);
		Assert.DoesNotContain("more app", Host.Do("load HomeScene"));
		Host.Do("key escape");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HomePlayButtonsOpenTheLevelSelectsAndEscapeReturnsHome()
	{
		Host.Start("HomeScene", NewPrefs());
		// Each scene change gets 0.3 s to complete before the scene name is checked.
		Host.Do("press PlayChallenge");
		Host.Do("wait 0.3");
		Assert.Equal("LevelSelectChallenge", Engine.CurrentScene);
		Host.Do("key escape");
		Host.Do("wait 0.3");
		Assert.Equal("HomeScene", Engine.CurrentScene);
		Host.Do("press PlayArcade");
		Host.Do("wait 0.3");
		Assert.Equal("LevelSelectArcade", Engine.CurrentScene);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Picks the level button with the given ID; First throws if no button matches.
	/// </summary>
	static LevelSelectButton LevelButton(int id) => Object.FindObjectsOfType<LevelSelectButton>().First(b => b.currentID == id);
	/// <summary>
	/// The button sprite, then the three star sprites, joined with spaces.
	/// </summary>
	static string Look(LevelSelectButton b) => string.Join(" ", b.buttonSprite.spriteName, b.star1.spriteName, b.star2.spriteName, b.star3.spriteName);

	[Fact]
	public void LevelSelectShowsTheProfileStartsAtTheLastOpenLevelAndStartsOnlyOpenOnes()
	{
		// Levels 2 to 5 are unlocked and level 1 has two stars, which makes level 5 the last open
		// level.
		Host.Start("Level Select Scene Challenge", NewPrefs(() =>
		{
			for (int id = 2; id <= 5; id++)
				MadLevelProfile.SetLocked("Challenge " + id, false);
			MadLevelProfile.SetLevelBoolean("Challenge 1", "star_1", true);
			MadLevelProfile.SetLevelBoolean("Challenge 1", "star_2", true);
		}));

		Assert.Equal(3, Cam.transform.position.y, 3);	// level 5 sits at y 8; the camera is half a screen below
		// Earned stars show as star-1 and missing ones as star-2: level 1 has two of three, level
		// 5 none, and level 6 is still locked.
		Assert.Equal("open star-1 star-1 star-2", Look(LevelButton(1)));
		Assert.Equal("open star-2 star-2 star-2", Look(LevelButton(5)));
		Assert.Equal("lock star-2 star-2 star-2", Look(LevelButton(6)));
		// Neither the locked level nor its info button may change the scene or open a popup.
		Host.Do("press Level 6");
		Host.Do("press Info 6");
		Host.Do("wait 0.2");
		Assert.Equal(("LevelSelectChallenge", false), (Engine.CurrentScene, GameMessageManager.Instance.IsShowingPopup()));
		// An open level loads GameScene directly and sets MadLevel.currentLevelName.
		Host.Do("press Level 5");
		Assert.Equal(("GameScene", "Challenge 5"), (Engine.CurrentScene, MadLevel.currentLevelName));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LevelSelectDragScrollsClampedWithAFlingButNotUnderTheLevelInfoPopupWhichPlaysItsLevel()
	{
		Host.Start("Level Select Scene Challenge", NewPrefs(() =>
		{
			MadLevelProfile.SetLevelInteger("Challenge 1", "HiScore", 1234);
			MadLevelProfile.SetLevelBoolean("Challenge 1", "star_1", true);
		}));

		// A second down at another point makes a drag. The camera moves 10 world units per
		// 1280-pixel screen height, against the finger: 1160 / 1280 * 10 = 9.0625.
		Host.Do("mouse 360 1200 down");
		Host.Do("mouse 360 40 down");	// the finger goes 1160 of 1280 pixels down: the camera 9.06 units up
		Assert.Equal(9.0625f, Cam.transform.position.y, 3);
		Host.Do("mouse 360 40 up");
		Host.Do("wait 1");
		// 12 is the cloud's 17 minus half the 10-unit screen height.
		Assert.Equal(12, Cam.transform.position.y, 3);	// flung on, stopped below the cloud (y 17)

		// After the 1.1 s opening, the info popup shows level 1's name, its hiscore and one
		// star-on.
		Host.Do("press Info 1");
		Host.Do("wait 1.1");
		PopupControllerSelectLevel popup = GameMessageManager.Instance.popupLevelSelect;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(("Level 1", "1234", "star-on star-off star-off"),
			(popup.textLevel.text, popup.textHiscore.text, string.Join(" ", popup.stars.Select(s => s.spriteName))));
		// A drag while the popup is open must leave the camera where it is.
		Host.Do("mouse 360 300 down");
		Host.Do("mouse 360 940 down");
		Host.Do("mouse 360 940 up");
		Assert.Equal(12, Cam.transform.position.y, 3);
		Host.Do("press Play");
		Host.Do("wait 1.2");
		Assert.Equal(("GameScene", "Challenge 1"), (Engine.CurrentScene, MadLevel.currentLevelName));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Keeps only the items under the palette's content container, which leaves out other
	/// MapEditorItem objects such as selectedItemImage, and returns their IDs sorted.
	/// </summary>
	static int[] Palette(MapEditorUI ui) => Object.FindObjectsOfType<MapEditorItem>()
		.Where(i => i.transform.parent == ui.usableItemList.scrollableArea.contentContainer.transform).Select(i => i.ID).OrderBy(i => i).ToArray();
	/// <summary>
	/// One character per cell, giving the 0/1 strings compared below.
	/// </summary>
	static string Marks(MapController map) => string.Concat(map.GridList.Select(g => g.miscData));
	/// <summary>
	/// The first point sends began and every later point sends moved, and a final ended goes to the
	/// last point; the result is all the log text together.
	/// </summary>
	static string Stroke(params string[] points) => string.Concat(points.Select((p, i) =>
		Host.Do("touch " + p + (i == 0 ? " began" : " moved")))) + Host.Do("touch " + points[^1] + " ended");

	[Fact]
	public void MapEditorLayersRefillThePaletteAndStrokesPaintEachCellOnce()
	{
		Host.Start("MapEditor", NewPrefs());
		MapEditorUI ui = Find<MapEditorUI>();
		MapController board = Find<MapEditorController>().mapController;
		// The ground layer palette holds items 0 and 1, and item 0 turns cells into NULL_GRID.
		Assert.Equal(new[] { 0, 1 }, Palette(ui));
		Host.Do("press Item0");
		Assert.Equal(0, ui.selectedItemImage.ID);
		// Cells are 80 pixels apart and indexed column * 10 + row: x 160 is column 1, so (1,0) is
		// 10, and y 520 one row up gives index 1 below.
		Stroke("80 440", "160 440");	// cells (0,0) and (1,0) deleted
		Assert.All(new[] { 0, 10 }, i => Assert.Equal(GridData.GridType.NULL_GRID, board.GridList[i].gridData.gridType));

		// Layer 1 has 9 items; item 5 sets FROSTED_GRID with data 2.
		Host.Do("select LayerSelector 1");
		Assert.Equal(9, Palette(ui).Length);
		Host.Do("press Item5");
		Stroke("80 520");
		Assert.Equal((GridData.GridModType.FROSTED_GRID, 2), (board.GridList[1].gridData.gridModType, board.GridList[1].gridData.gridModData));

		Host.Do("select LayerSelector 2");
		Assert.Equal(Enumerable.Range(0, 21), Palette(ui));	// the 21 in view of 30
		Host.Do("press Item3");
		// Item 3 paints cells 20 and 30. The bomb stroke keeps that colour, so both cells end as
		// blue bombs, and cell 20 is not turned back despite the second pass.
		Stroke("240 440", "320 440");
		Host.Do("press Item17");	// the bomb toggles: over a cell twice in one stroke, it turns once
		Stroke("240 440", "320 440", "240 440");
		Assert.All(new[] { 20, 30 }, i => Assert.Equal((TileData.TileType.BOMB_GEM, TileData.TileColor.BLUE),
			(board.GridList[i].GetTile().tileData.tileType, board.GridList[i].GetTile().tileData.tileColor)));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MapEditorScrollingThePaletteBringsItsLastItemsIntoViewToBePicked()
	{
		Host.Start("MapEditor", NewPrefs());
		Host.Do("select LayerSelector 2");
		// Screen() lists only items in view. Item29 is not among the 21 shown until the area is
		// scrolled to 1.
		Assert.DoesNotContain("<Item29>", Host.Screen());
		Host.Do("scroll ScrollArea 1");
		Assert.Contains("<Item29>[NoInitialGem]", Host.Screen());
		Host.Do("press Item29");
		Assert.Equal(29, Find<MapEditorUI>().selectedItemImage.ID);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MapEditorStrokeEndingOffTheCellsStillEndsSoTheNextStrokeTakesItsCells()
	{
		Host.Start("MapEditor", NewPrefs());
		Stroke("80 360", "160 360", "700 200");	// collectable cells 0 and 1, then off the cells
		Stroke("320 360", "160 360");	// cells 3 and 1 again
		// The first stroke marked cells 0 and 1, and the second marked 3 and toggled 1 off. That
		// only happens if the off-board end finished the first stroke.
		Assert.Equal("10010000", Marks(Find<MapEditorUI>().collectableColMap));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MapEditorObjectivePanelsAndTheCollectableAndFormationMapsToggle()
	{
		Host.Start("MapEditor", NewPrefs());
		MapEditorUI ui = Find<MapEditorUI>();
		Host.Do("select ObjectiveSelector 1");
		// Objective 1 shows only the treasure panel, objective 2 only the formation panel, and
		// objective 0 neither.
		Assert.Equal((true, false), (ui.panelTreasure.activeSelf, ui.panelGemFormation.activeSelf));
		// Cell 0 is passed twice in one stroke but toggles once; the next stroke toggles cell 1
		// off, leaving 10000000.
		Stroke("80 360", "160 360", "80 360");
		Stroke("160 360");
		Assert.Equal("10000000", Marks(ui.collectableColMap));
		Host.Do("select ObjectiveSelector 2");
		Assert.Equal((false, true), (ui.panelTreasure.activeSelf, ui.panelGemFormation.activeSelf));
		// The formation map has 25 marks, 5 by 5, so cell (1,1) is index 1 * 5 + 1 = 6.
		Host.Do("touch 140 110");	// formation cell (1,1)
		Assert.Equal("0000001000000000000000000", Marks(ui.gemFormationMap));
		Host.Do("select ObjectiveSelector 0");
		Assert.Equal((false, false), (ui.panelTreasure.activeSelf, ui.panelGemFormation.activeSelf));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MapEditorSavesTypedFieldsUnderOutputsAndLoadsAShippedMap()
	{
		MapFormatTests.InTempFolder(dir => {	// the prefs folder is the current one too
			Host.Start("MapEditor", dir);
			// World 2 and level 3 name the saved file map2-3.txt under Outputs/ChallengeMaps.
			foreach (string c in new[] { "type TextWorld 2", "type TextLevel 3", "select LimitSelector 1", "type TextLimitCount 40",
				"type TextMaxGemType 5", "type TextStar1 100", "type TextStar2 200", "type TextStar3 300",
				"select ObjectiveSelector 2", "type TextFormationCount 4", "touch 80 50", "press Save" })
				Host.Do(c);
			string[] lines = File.ReadAllLines("Outputs/ChallengeMaps/map2-3.txt");
			Assert.Equal(("0\t1\t40\t5\t100\t200\t300", "2,4,0,0"), (lines[0], lines[3]));
			Host.Do("type TextMaxGemType x");	// not a number: the default 6
			Host.Do("press Save");
			Assert.StartsWith("0\t1\t40\t6\t", File.ReadAllLines("Outputs/ChallengeMaps/map2-3.txt")[0]);

			Host.Do("type TextWorld 1");
			Host.Do("type TextLevel 3");
			Host.Do("press Load");	// map1-3: moves 30, stones on the bottom row, treasures 1 1 0 from columns 2 and 5
			MapEditorUI ui = Find<MapEditorUI>();
			// The selectors, treasure fields and cell tiles are all set from the loaded file.
			Assert.Equal((1, 1, true), (ui.limitSelector.SelectedIndex, ui.objectiveTypeSelector.SelectedIndex, ui.panelTreasure.activeSelf));
			Assert.Equal(new[] { 1, 2 }, new[] { 0, 30 }.Select(i => Find<MapEditorController>().mapController.GridList[i].GetTile().tileData.tileHealth));
			Assert.Equal(("30", "1 1 0", "00100100"), (ui.textLimitCount.Text, string.Join(" ", ui.textTreasures.Select(t => t.Text)), Marks(ui.collectableColMap)));
			Assert.Empty(Engine.Exceptions);
		});
	}

	[Fact]
	public void MapEditorLoadFillsTheStarFieldsFromTheLoadedMap()
	{
		Host.Start("Challenge 1", NewPrefs());	// a level played: GameManager holds 200 1200 1800
		Host.Do("wait 1");
		Host.Do("load MapEditor");
		Host.Do("type TextWorld 1");
		Host.Do("type TextLevel 1");
		Host.Do("press Load");	// map1-1 says 0 0 0
		// The star fields must come from the loaded file, not from the values GameManager kept
		// from the level just played.
		Assert.Equal(new[] { "0", "0", "0" }, Find<MapEditorUI>().StarConfigure.Select(t => t.Text));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Sprite names of the page dots, in order.
	/// </summary>
	static string Dots(MapMoveController move) => string.Join(" ", move.nuts.Select(n => n.spriteName));

	[Fact]
	public void WorldMapDragsSnapToPagesSavedPerWorldAndTapsWorkOnlyWhenStill()
	{
		string prefs = NewPrefs();
		Host.Start("WorldMap", prefs);
		Transform strip = MapMoveController.controller.ButtonParent;
		foreach (string c in new[] { "mouse 400 600 down", "mouse 300 600 down", "mouse 300 600 up", "wait 0.6" })
			Host.Do(c);	// 100 pixels: less than a unit, back to page 0
		Assert.Equal((0f, 0), (strip.localPosition.x, PlayerPrefs.GetInt("world0", 0)));
		foreach (string c in new[] { "mouse 400 600 down", "mouse 399 600 down", "mouse 398 600 down", "mouse 398 600 up", "wait 0.6" })
			Host.Do(c);	// a slow drag, under the per-frame threshold, snaps back too
		Assert.Equal(0f, strip.localPosition.x);

		// Here one unit is 128 pixels, so 256 pixels is two units. That moves one page, and world0
		// is stored as 1 at release, before the snap finishes.
		Host.Do("mouse 500 600 down");
		Host.Do("mouse 244 600 down");	// two units left
		Host.Do("press Map1");	// ignored while dragging
		Host.Do("mouse 244 600 up");
		Host.Do("press Map1");	// ignored while snapping
		Assert.Equal(("WorldMap", 1, "icpoint1 icpoint2"), (Engine.CurrentScene, PlayerPrefs.GetInt("world0", 0), Dots(MapMoveController.controller)));
		Host.Do("wait 0.6");
		// After 0.6 s the strip has snapped one page width to the left.
		Assert.Equal(-WorldMapScene.PageWidth, strip.localPosition.x, 3);

		MadLevelProfile.SetLevelBoolean("Challenge 5", "star_2", true);
		MadLevelProfile.SetLocked("Challenge 5", false);
		// Restarting with the same prefs folder opens on the page stored in world0.
		Host.Start("WorldMap", prefs);
		Assert.Equal(-WorldMapScene.PageWidth, MapMoveController.controller.ButtonParent.localPosition.x, 3);
		MapButton five = Object.FindObjectsOfType<MapButton>().First(b => b.mapId == 5);
		// Level 5, now unlocked with its second star, shows name 5 and icon2; level 6 shows icon4
		// and ignores presses.
		Assert.Equal(("5", "icon2"), (five.textLevelName.text, five.render.spriteName));
		Host.Do("press Map6");	// still locked
		Assert.Equal(("WorldMap", "icon4"), (Engine.CurrentScene, Object.FindObjectsOfType<MapButton>().First(b => b.mapId == 6).render.spriteName));
		Host.Do("press Map5");
		Assert.Equal(("GameScene", "Challenge 5"), (Engine.CurrentScene, MadLevel.currentLevelName));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LevelPositionsTouchMovesTheMarkerAndItsDataAndStepsAddDataWhenAutoAddIsOn()
	{
		Host.Start("LevelPositions", NewPrefs());
		MapSelectHelper helper = Find<MapSelectHelper>();
		Host.Do("mouse 360 640 down");
		// (400, 704) is 40 and 64 pixels from the centre (360, 640) of the 720 x 1280 screen. At
		// 128 pixels per unit that is 0.3125 and 0.5, and local y is 0.5 + 3 = 3.5.
		Host.Do("mouse 400 704 down");	// world (0.3125, 0.5); the markers' parent sits at y -3
		Assert.Equal(new Vector3(0.3125f, 3.5f, 0), helper.markerList[0].transform.localPosition);
		Assert.Equal(new Vector3(0.3125f, 3.5f, 0), helper.mapPositionDatabase.data[0].position);
		Host.Do("mouse 400 704 up");	// released on the area: the next marker
		Assert.Equal((helper.markerList[1].highlightedColor, helper.markerList[0].normalColor), (helper.markerList[1].sprite.color, helper.markerList[0].sprite.color));
		Host.Do("press Prev");
		Host.Do("press Prev");	// before the first: the last
		Host.Do("press Next");	// past the last, auto-add off: stays
		// The index goes 1 → 0 → 6 (the last of 7) → 6, with no entry added.
		Assert.Equal((6, 7), (helper.currentIndex, helper.mapPositionDatabase.data.Count));
		Host.Do("toggle AutoAdd");
		// With auto-add on, Next past the end adds an eighth entry with levelID 8 and a marker for
		// it, then selects index 7.
		Host.Do("press Next");
		Assert.Equal((7, 8, 8, 8), (helper.currentIndex, helper.mapPositionDatabase.data.Count, helper.mapPositionDatabase.data[7].levelID, helper.markerList.Count));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SmallBehavioursRotatePulseWrapReshapeAndTweenTheUIButton()
	{
		Host.Start("WorldMap", NewPrefs());
		Host.Do("wait 0.5");	// the sun turns 360 degrees in 8 s, clockwise; the hint shrinks to 0.8 in 0.5 s and back
		// 45 degrees per second is 360 / 8, and the angle counts down from 360 because the turn is
		// clockwise.
		Assert.Equal(360 - 45 * Time.time, Find<LeanRotator>().transform.localEulerAngles.z, 1);
		Assert.InRange(Find<LeanShrink>().transform.localScale.x, 0.8f, 0.82f);
		Host.Do("wait 0.5");
		Assert.InRange(Find<LeanShrink>().transform.localScale.x, 0.98f, 1f);

		Host.Start("MapEditor", NewPrefs());
		MultilineTextMesh help = Find<MultilineTextMesh>();
		// The tk2dTextMesh receives the component's text unchanged, and that text is three lines
		// long.
		Assert.Equal((help.text, 3), (help.textMesh.text, help.textMesh.text.Split('\n').Length));
		Assert.Equal(20 * 720 / 768f, Find<MultiResolutionScalerUILayout>().GetComponent<tk2dUILayout>().bMax.x, 3);	// 720 x 1280 is 720/768 of 480:800

		Host.Start("UIExample", NewPrefs());
		RectTransform button = Find<UIExampleCS>().button;
		Host.Do("wait 1");
		// At 1 s the button is at (200, 100) and green, at 3 s at (200, -100) turned 90 degrees,
		// and at 5 s scaled to 2.
		Assert.Equal("(200.00, 100.00) RGBA(0.000, 1.000, 0.000, 1.000)", button.anchoredPosition + " " + button.GetComponent<UnityEngine.UI.Image>().color);
		Host.Do("wait 2");
		Assert.Equal("(200.00, -100.00) 90", button.anchoredPosition + " " + Math.Round(button.localEulerAngles.z));
		Host.Do("wait 2");
		Assert.Equal("(2.00, 2.00, 2.00)", button.localScale.ToString());
		Assert.Empty(Engine.Exceptions);
	}
}
