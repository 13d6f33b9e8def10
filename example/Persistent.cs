/*
 * Builds the game's long-lived managers and the templates they hand out. Ensure routes every sound
 * name to its bus, then, through Engine.Build, makes the GameMessageManager with its popups and
 * the ObjectManager with its prefabs, each only while its static reference is null. The objective
 * counters are built lazily by the Counters property. The first reader is Summary, which
 * MakeMessages calls, so the counters, and the gem collection cached in MakeTile, already exist
 * when MakeObjects runs. All tile templates share that one collection.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The persistent managers, made once by the first scene that needs them and kept through scene loads:
/// the GameMessageManager with every popup (hidden), the ObjectManager with its pooled prefabs and the
/// ParticleSpitter, the objective counter prefabs and the sound routes. Prefabs are templates under Make.Templates.
/// </summary>
public static class Persistent
{
	/// <summary>Every sound the game plays, routed to its Master Audio bus.</summary>
	static readonly string[] Sfx =
	{
		"sfx_blitz", "sfx_bomb", "sfx_boxmove", "sfx_click", "sfx_clr", "sfx_combo", "sfx_count", "sfx_dash", "sfx_elec",
		"sfx_fail", "sfx_finaltry", "sfx_hurt", "sfx_ice", "sfx_lock", "sfx_makeprop", "sfx_mucusa", "sfx_mucusb", "sfx_noclr",
		"sfx_pass", "sfx_prompt", "sfx_starout", "sfx_stone", "sfx_throw", "sfx_unswap", "sfx_warningtimea",
	};

	/// <summary>
	/// Each name is both the template's object name and its sprite name; its position here is its
	/// index in the ObjectManager's bundleEffectPrefabs, and four of the names get extra parts in
	/// MakeObjects.
	/// </summary>
	static readonly string[] BundleEffects =
	{
		"gem_break_bloom", "bomb_break_bloom", "stripe", "magicBullet", "bonusBullet", "blackhole", "shiny_border", "gemClock",
		"magicShine", "ice_text",
	};

	/// <summary>
	/// These static references are how Ensure and the Counters property tell whether something must
	/// be built; each stays null until its builder runs.
	/// </summary>
	static GameMessageManager messages;
	static ObjectManager objects;
	static GameObject[] counters;
	static tk2dSpriteCollectionData gems;	// the tiles' default collection: sprite 0 is "blank"

	/// <summary>The objective counter prefabs in HUD order: backplane, treasure, gem formation, arcade.</summary>
	public static GameObject[] Counters
	{
		get
		{
			// Only the first counter is checked. If it is null or destroyed (Unity's == reports a
			// destroyed object as null), all four templates are built again as a new array.
			if (counters == null || counters[0] == null)
				counters = new[] { MakeCounter("CounterBackplane", "Backplane1"), MakeTreasureCounter(), MakeFormationCounter(), MakeCounter("CounterArcade", "ArcadeStar") };
			return counters;
		}
	}

	public static void Ensure()
	{
		// Routes are set by key, so calling Ensure again writes the same routes again.
		foreach (string s in Sfx)
			MasterAudio.GroupBuses[s] = "SFX";
		MasterAudio.GroupBuses["bgm_game"] = "BGM";
		Engine.Build(() =>
		{
			// A manager is made only while its reference is null, so a second Ensure leaves the
			// existing managers in place.
			if (messages == null)
				messages = MakeMessages();
			if (objects == null)
				objects = MakeObjects();
		});
	}

	// ---- GameMessageManager and the popups ----
	static GameMessageManager MakeMessages()
	{
		GameMessageManager m = Make.Add<GameMessageManager>("GameMessageManager");
		Transform root = m.transform;
		root.position = new Vector3(0, 0, -5);
		// The popups' own camera (untagged, so not Camera.main): they show wherever the scene's main camera goes.
		Make.Obj("PopupCamera", root, new Vector3(0, 0, -5)).AddComponent<Camera>();
		// The black screen starts hidden.
		m.blackScreen = Make.Sprite("BlackScreen", root, "black").gameObject;
		m.blackScreen.SetActive(false);

		PopupControllerComplete complete = Make.Add<PopupControllerComplete>("Complete", root, false);
		Transform t = complete.transform;
		complete.summaryPanel = Make.Obj("SummaryPanel", t).transform;
		complete.sharingPanel = Make.Obj("SharingPanel", t).transform;
		complete.textLevel = Make.Text("TextLevel", complete.summaryPanel);
		complete.textBestScore = Make.Text("TextBestScore", complete.summaryPanel);
		complete.textScore = Make.Text("TextScore", complete.summaryPanel);
		complete.stars = new Transform[3];
		for (int i = 0; i < 3; i++)
			complete.stars[i] = Make.Sprite("Star" + (i + 1), complete.summaryPanel, "star-on").transform;
		// Each button is named after the handler it calls, here the popup's Replay, NextLevel and
		// Home methods.
		Buttons(complete, "Replay", "NextLevel", "Home");
		m.popupComplete = complete;

		PopupControllerFailedArcade failedArcade = Make.Add<PopupControllerFailedArcade>("FailedArcade", root, false);
		failedArcade.summaryPanel = Make.Obj("SummaryPanel", failedArcade.transform).transform;
		failedArcade.sharingPanel = Make.Obj("SharingPanel", failedArcade.transform).transform;
		Make.Text("TextFailed", failedArcade.summaryPanel, "Time's up!");
		Buttons(failedArcade, "Replay", "Home");
		m.popupFailedArcade = failedArcade;

		PopupControllerFailedChallenge failed = Make.Add<PopupControllerFailedChallenge>("FailedChallenge", root, false);
		failed.summaryPanel = Make.Obj("SummaryPanel", failed.transform).transform;
		failed.sharingPanel = Make.Obj("SharingPanel", failed.transform).transform;
		failed.textLevel = Make.Text("TextLevel", failed.summaryPanel);
		// The failed-challenge summary passes false for isInGoalPopup; the goals popup below
		// passes true.
		failed.objectiveSummary = Summary(failed.summaryPanel, false);
		Buttons(failed, "Replay", "Home");
		m.popupFailedChallenge = failed;

		PopupControllerGoals goals = Make.Add<PopupControllerGoals>("Goals", root, false);
		goals.textLevel = Make.UnityText("TextLevel", goals.transform);
		goals.objectiveSummary = Summary(goals.transform, true);
		Make.Button("Play", goals.transform, goals, "OnClick");
		m.popupGoals = goals;

		PopupControllerPause pause = Make.Add<PopupControllerPause>("Pause", root, false);
		Make.Text("TextPaused", pause.transform, "Paused");
		pause.audioSFXToggle = Toggle("SFX", pause, "OnSFXToggle");
		pause.audioBGMToggle = Toggle("BGM", pause, "OnBGMToggle");
		Buttons(pause, "Resume", "Replay", "Home");
		m.popupPause = pause;

		PopupControllerRate rate = Make.Add<PopupControllerRate>("Rate", root, false);
		rate.Title = "Enjoying the game?";
		rate.Message = "Please rate it!";
		Make.Text("TextTitle", rate.transform, rate.Title);
		Make.Text("TextMessage", rate.transform, rate.Message);
		Buttons(rate, "Rate", "NotNow");
		m.popupRate = rate;

		PopupTutorial tutorial = Make.Add<PopupTutorial>("Tutorial", root, false);
		tutorial.tutorialImage = Make.Sprite("TutorialImage", tutorial.transform);
		// The tutorial database sits on the popup's own object. It holds only the one challenge
		// entry added here, so no other level has a tutorial in this setup.
		tutorial.tutorialDatabase = tutorial.gameObject.AddComponent<TutorialDatabase>();
		// Challenge 1 (world 1, level 1): the swap it shows, (4,1) down to (4,0), lines up the map's three reds and closes it.
		tutorial.tutorialDatabase.tutorialDataChallenge.Add(new TutorialData
		{
			world = 1,
			level = 1,
			finishTriggerType = TutorialData.FinishTriggerType.SWAP,
			imageName = "tutorial_match3",
			imagePosition = new Vector3(0, 4, 0),
			showGridData = new System.Collections.Generic.List<Vector2> { new Vector2(4, 1), new Vector2(4, 0) },
			disableGridData = new System.Collections.Generic.List<Vector2>(),
		});
		m.popupTutorial = tutorial;

		PopupControllerSelectLevel select = Make.Add<PopupControllerSelectLevel>("SelectLevel", root, false);
		select.textLevel = Make.UnityText("TextLevel", select.transform);
		select.textHiscore = Make.UnityText("TextHiscore", select.transform);
		select.stars = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
			select.stars[i] = Make.Sprite("Star" + (i + 1), select.transform, "star-off");
		Buttons(select, "Play", "ClosePopup");
		m.popupLevelSelect = select;
		return m;
	}

	/// <summary>One button per handler, named after it, on the popup's root.</summary>
	static void Buttons(Component popup, params string[] handlers)
	{
		// Every name serves twice, as the button's object name and as the method called on the
		// popup, so the two can never drift apart.
		foreach (string h in handlers)
			Make.Button(h, popup.transform, popup, h);
	}

	static tk2dUIToggleButton Toggle(string name, Component popup, string handler)
	{
		tk2dUIToggleButton toggle = Make.Add<tk2dUIToggleButton>(name, popup.transform);
		// Toggles start on, and each reports its change by message to the named handler on the
		// popup.
		toggle.isOn = true;
		toggle.sendMessageTarget = popup.gameObject;
		toggle.SendMessageOnToggleMethodName = handler;
		return toggle;
	}

	static ObjectiveSummary Summary(Transform parent, bool inGoalPopup)
	{
		ObjectiveSummary s = Make.Add<ObjectiveSummary>("Summary", parent);
		s.textScore = Make.UnityText("TextScore", s.transform);
		s.textObjective = Make.UnityText("TextObjective", s.transform);
		s.textLimit = Make.UnityText("TextLimit", s.transform);
		s.objectiveCounterMountPosition = Make.Obj("CounterMount", s.transform).transform;
		// Reading Counters here builds the four counter templates on the first call. Both
		// summaries, the failed-challenge one and the goals one, then hold the same array.
		s.objectiveCounterPrefabs = Counters;
		s.isInGoalPopup = inGoalPopup;
		return s;
	}

	// ---- ObjectManager, its prefabs and the ParticleSpitter ----
	static ObjectManager MakeObjects()
	{
		ObjectManager om = Make.Add<ObjectManager>("ObjectManager");
		// Pooled objects wait under this holder at (100, 100), far from the origin around which
		// the scenes lay out their boards.
		om.Holder = Make.Obj("Holder", om.transform, new Vector3(100, 100, 0)).transform;
		om.particleSpitter = Make.Add<ParticleSpitter>("ParticleSpitter", om.transform);
		ParticleSpitter ps = om.particleSpitter;
		ps.gemBreakParticles = Particles("GemBreak", ps);
		ps.stoneBreakParticles = Particles("StoneBreak", ps);
		ps.stoneSmokeParticles = Particles("StoneSmoke", ps);
		ps.iceBreakParticles = Particles("IceBreak", ps);
		ps.iceSmokeParticles = Particles("IceSmoke", ps);
		ps.mudBreakParticles = Particles("MudBreak", ps);
		ps.iceBombSmokeParticles = Particles("IceBombSmoke", ps);
		ps.enchantParticles = Particles("Enchant", ps);

		GameObject effect = Make.Template("SpriteEffect");
		effect.AddComponent<MeshRenderer>();
		effect.AddComponent<tk2dSprite>().SetSprite("effect");
		// The sprite-effect template gets an animator with the thunder, received_star and
		// lightning_shoot clips for its effects to play.
		Make.Animator(effect, 6, "thunder", "received_star", "lightning_shoot");
		effect.AddComponent<SpriteEffectController>();
		om.animEffectPrefab = effect;

		om.mapBorderPrefab = Make.Sprite("MapBorderPiece", Make.Templates).gameObject;
		// The tile template is made through MakeTile, so it shares the gem collection already
		// created for the formation counter's tiles.
		om.tilePrefab = MakeTile("Tile", Make.Templates).gameObject;

		om.bundleEffectPrefabs = new GameObject[BundleEffects.Length];
		for (int i = 0; i < BundleEffects.Length; i++)
		{
			string name = BundleEffects[i];
			GameObject go = Make.Sprite(name, Make.Templates, name).gameObject;
			// The two bullets get a TrailingBullet driving a SpriteRenderer, the black hole a
			// Spiral child sprite, and the ice text a Text child; every other bundle effect stays
			// a plain sprite.
			if (name == "magicBullet" || name == "bonusBullet")
			{
				go.AddComponent<TrailingBullet>().spriteRenderer = go.AddComponent<SpriteRenderer>();
			}
			else if (name == "blackhole")
				go.AddComponent<Blackhole>().spiral = Make.Sprite("Spiral", go.transform, "spiral").gameObject;
			else if (name == "ice_text")
				Make.Text("Text", go.transform);
			// Filling by index keeps bundleEffectPrefabs in the same order as BundleEffects.
			om.bundleEffectPrefabs[i] = go;
		}
		return om;
	}

	static ParticleSystem Particles(string name, Component parent)
	{
		return Make.Add<ParticleSystem>(name, parent.transform);
	}

	/// <summary>A tile: Main (sprite, animator with the arcade star's clip) and Enh (clipped sprite) children.</summary>
	static Tile MakeTile(string name, Transform parent)
	{
		// The collection is made once and cached in the static field, so every tile built here
		// points to the same one.
		if (gems == null)
		{
			gems = Make.Template("GemCollection").AddComponent<tk2dSpriteCollectionData>();
			gems.spriteNames.Add("blank");
		}
		GameObject go = Make.Obj(name, parent);
		Tile tile = go.AddComponent<Tile>();
		tile.defaultGemCollection = gems;
		tile.mainRender = Make.Sprite("Main", go.transform);
		// The main sprite's animator carries an Arcade clip; the text screen draws a tile as A*
		// while that clip is current.
		Make.Animator(tile.mainRender.gameObject, 6, "Arcade");
		GameObject enh = Make.Obj("Enh", go.transform);
		enh.AddComponent<MeshRenderer>();
		tile.enhancementRender = enh.AddComponent<tk2dClippedSprite>();
		// The enhancement sprite gets an animator with no named clips.
		Make.Animator(enh, 6);
		return tile;
	}

	// ---- objective counters ----
	/// <summary>The backplane and arcade counters: an icon, a count text and a hidden tick.</summary>
	static GameObject MakeCounter(string name, string icon)
	{
		GameObject go = Make.Template(name);
		tk2dSprite sprite = Make.Sprite("Icon", go.transform, icon);
		tk2dTextMesh text = Make.Text("Text", go.transform, "0/0");
		GameObject success = Make.Sprite("Success", go.transform, "tick").gameObject;
		success.SetActive(false);
		// The name alone picks the HUD type: "CounterArcade" gets the arcade HUD, any other name
		// the backplane HUD. Both receive the same icon, text and hidden tick.
		if (name == "CounterArcade")
		{
			ObjectiveHUDArcade hud = go.AddComponent<ObjectiveHUDArcade>();
			hud.displaySprite = sprite;
			hud.textInfomation = text;
			hud.successImage = success;
		}
		else
		{
			ObjectiveHUDBackplane hud = go.AddComponent<ObjectiveHUDBackplane>();
			hud.displaySprite = sprite;
			hud.textInfomation = text;
			hud.successImage = success;
		}
		return go;
	}

	static GameObject MakeTreasureCounter()
	{
		GameObject go = Make.Template("CounterTreasure");
		ObjectiveHUDTreasure hud = go.AddComponent<ObjectiveHUDTreasure>();
		// Every per-slot array has three entries, one for each treasure kind, filled by the loop
		// below.
		hud.containerLength = 6;
		hud.HUDCounter = new int[3];
		hud.treasureSpriteContainer = new GameObject[3];
		hud.treasureSprite = new tk2dSprite[3];
		hud.treasureCounter = new tk2dTextMesh[3];
		hud.successImages = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The slots sit 2 units apart, centred on the counter: i = 0, 1, 2 gives x = -2, 0, 2.
			GameObject slot = Make.Obj("Slot" + i, go.transform, new Vector3(2 * i - 2, 0, 0));
			hud.treasureSpriteContainer[i] = slot;
			// Icons are "Treasure 1" to "Treasure 3", the names the text screen turns into T1 to
			// T3.
			hud.treasureSprite[i] = Make.Sprite("Icon", slot.transform, "Treasure " + (i + 1));
			hud.treasureCounter[i] = Make.Text("Count", slot.transform, "0");
			hud.successImages[i] = Make.Sprite("Success", slot.transform, "tick").gameObject;
			hud.successImages[i].SetActive(false);
		}
		return go;
	}

	/// <summary>The gem formation counter: a 5 x 5 map whose grids each hold a hidden tile.</summary>
	static GameObject MakeFormationCounter()
	{
		GameObject go = Make.Template("CounterGemFormation");
		ObjectiveHUDGemFormation hud = go.AddComponent<ObjectiveHUDGemFormation>();
		hud.textInfomation = Make.Text("Text", go.transform, "0/0");
		hud.successImage = Make.Sprite("Success", go.transform, "tick").gameObject;
		hud.successImage.SetActive(false);
		MapController map = Make.Add<MapController>("FormationMap", go.transform);
		// At scale 0.3 the 5 x 5 block of 1.28-unit cells spans about 1.9 units.
		map.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		map.showGrid = true;
		for (int i = 0; i < 25; i++)
		{
			// Index i gives column i / 5 and row i % 5, centred on the map. For example, i = 7 is
			// column 1, row 2 at (-1.28, 0); i = 24 is column 4, row 4 at (2.56, 2.56).
			Grid grid = GameScene.MakeGrid(map, i / 5, i % 5, new Vector3((i / 5 - 2) * 1.28f, (i % 5 - 2) * 1.28f, -0.1f), false);
			Tile tile = MakeTile("Tile", grid.transform);
			tile.transform.localPosition = new Vector3(0, 0, -0.2f);
			// Both tile renderers start disabled, so the counter begins with no tile showing. The
			// text screen marks a cell X only once its main renderer is enabled again.
			tile.mainRender.GetComponent<MeshRenderer>().enabled = false;
			tile.enhancementRender.GetComponent<MeshRenderer>().enabled = false;
			grid.SetTile(tile);
		}
		hud.formationMap = map;
		return go;
	}
}
