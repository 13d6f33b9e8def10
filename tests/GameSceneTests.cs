using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TileData.TileType;
using static TileData.TileColor;

/// <summary>
/// The game scene as the example runs it: one test per job (start, swaps, special gems, obstacles,
/// objectives, the end, help, popups and buttons). Boards are arranged through the
/// game's own Tile.SetTileProperties before a swipe, as the game sets tiles itself.
/// </summary>
public class GameSceneTests
{
	static GameplayController Game => GameplayController.instance;
	static MapController Map => GameplayController.instance.mapController;
	static GameManager Status => GameManager.Instance;
	static GameMessageManager Messages => GameMessageManager.Instance;
	static Tile At(int x, int y) => Map.GetGridAtXY(x, y).GetTile();
	static string NewPrefs() => Path.Combine(Path.GetTempPath(), "m3tests", Guid.NewGuid().ToString());

	static void WaitUntil(Func<bool> done, float seconds = 8)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			Host.Do("wait 0.1");
		Assert.True(done(), "still waiting at t=" + Time.time);
	}

	/// <summary>Starts a level, presses the goals popup's Play (challenge) and waits until input is taken.</summary>
	static void StartPlaying(string level, string prefs = null, int seed = 1)
	{
		Host.Start(level, prefs ?? NewPrefs(), seed);
		if (level.StartsWith("Challenge"))
		{
			Host.Do("wait 1");
			Host.Do("press Play");
		}
		WaitUntil(() => Game.IsStablized());
	}

	/// <summary>Waits for the swap to begin, then for the turn to end (or the level's last try to begin).</summary>
	static void Settle()
	{
		Host.Do("wait 0.5");
		WaitUntil(() => (Game.IsStablized() && !Map.isProcessing && !Map.isSwapping) || Game.finalTryFlag);
	}

	/// <summary>
	/// Recolours every plain gem 1 + (x + 2y) % 4 (red, green, blue, orange), which makes no line and no move, except one
	/// spare move at the bottom right (yellow at 5,0 6,0 7,1) so a turn does not end in a reshuffle.
	/// Purple, which the shipped levels never spawn, is left for the lines a test lays.
	/// </summary>
	static void Paint()
	{
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 10; y++)
				if (At(x, y)?.tileData.tileType == NORMAL_GEM)
					Put(x, y, (x, y) is (5, 0) or (6, 0) or (7, 1) ? YELLOW : Base(x, y));
	}

	static TileData.TileColor Base(int x, int y) => (TileData.TileColor)(1 + (x + 2 * y) % 4);

	static void Put(int x, int y, TileData.TileColor color, TileData.TileType type = NORMAL_GEM, int health = 1)
	{
		At(x, y).SetTileProperties(type, color, health);
	}

	/// <summary>Challenge 1 started and painted: the plainest board to lay lines on.</summary>
	static void PlainBoard()
	{
		StartPlaying("Challenge 1");
		Host.Do("swipe 4 1 down");	// the swap the tutorial asks for closes it
		Settle();
		Paint();
	}

	/// <summary>Whether the cell's gem was cleared since the level loaded (the grid's own record, never reset).</summary>
	static bool Cleared(int x, int y) => Map.GetGridAtXY(x, y).isChangedLastTurn;

	static bool BoardFull() => Map.GridList.All(g => !g.isGemContainer || (g.GetTile() != null && g.GetTile().tileData.tileType != NOT_REAL && !g.GetTile().isMoving));

	static bool ReadyLine()
	{
		foreach (Grid g in Map.GridList)
			foreach (Grid.Direction d in new[] { Grid.Direction.RIGHT, Grid.Direction.TOP })
			{
				Grid g2 = g.GetGridInDir(d), g3 = g2?.GetGridInDir(d);
				if (g3 != null && g.isGemMatchEnabled && g2.isGemMatchEnabled && g3.isGemMatchEnabled && Tile.checkSameColor(g.GetTile(), g2.GetTile(), g3.GetTile()))
					return true;
			}
		return false;
	}

	static (GridData.GridModType, int, GridData.GridPassiveModType, int) Mods(int x, int y)
	{
		GridData d = Map.GetGridAtXY(x, y).gridData;
		return (d.gridModType, d.gridModData, d.gridPassiveModType, d.gridPassiveModData);
	}

	/// <summary>The screen with its line wrapping and padding folded into single spaces.</summary>
	static string Screen() => string.Join(" ", Host.Screen().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

	/// <summary>The HUD's line (and the lines it wraps onto) on the screen.</summary>
	static string Hud()
	{
		string[] lines = Host.Screen().Split('\n');
		int i = Array.FindIndex(lines, l => l.StartsWith("  HUD:"));
		return string.Join(" ", lines.Skip(i).TakeWhile((l, n) => n == 0 || l.StartsWith("     ")).Select(l => l.Trim()));
	}

	// ---- 1. the start ----
	[Fact]
	public void ChallengeOpensWithGoalsAndPlayFillsTheBoardAndStarts()
	{
		Host.Start("Challenge 2", NewPrefs());
		Host.Do("wait 1");
		Assert.Contains("-- popup Goals, screen dimmed Goals: TextLevel=\"Level 2\" TextScore=\"1. Get 300 points\" TextObjective=\"Eliminate all backplanes\" TextLimit=\"Complete goals in 30 moves.\"", Screen());
		Assert.Equal(new[] { 300, 1800, 2700 }, Status.StarRequire);
		Assert.False(Game.isGameStarted);

		Host.Do("press Play");
		WaitUntil(() => Game.IsStablized());
		Assert.False(Messages.IsShowingPopup());
		Assert.True(BoardFull());
		Assert.False(ReadyLine());
		Assert.True(Map.mapConditionChecker.CheckAvailableMove());
		Assert.Empty(Engine.Exceptions);
	}

	// ---- 2. swaps ----
	[Fact]
	public void SwapMakingALineClearsScoresDropsRefillsAndCostsAMoveAndOneMakingNoneSlidesBack()
	{
		PlainBoard();
		Put(2, 7, PURPLE);
		Put(3, 7, PURPLE);
		Put(4, 8, PURPLE);
		Tile above = At(2, 8);
		int moves = Status.MoveRemain;
		Host.Do("tap 4 8");
		Host.Do("tap 4 7");
		Settle();
		Assert.True(Cleared(2, 7) && Cleared(3, 7) && Cleared(4, 7));
		Assert.Same(above, At(2, 7));
		Assert.True(BoardFull());
		Assert.True(Status.Point > 0);
		Assert.Equal(moves - 1, Status.MoveRemain);

		Tile a = At(0, 0), b = At(1, 0);
		Host.Do("swipe 0 0 right");
		Settle();
		Assert.Same(a, At(0, 0));
		Assert.Same(b, At(1, 0));
		Assert.Equal(moves - 1, Status.MoveRemain);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachAcceptedSwapSpendsOneMoveAndNothingElseSpendsOne()
	{
		StartPlaying("Challenge 4");
		int moves = Status.MoveRemain;
		Host.Do("swipe 2 9 down");	// B B B, and the red L of the formation, cleared 1.2 s later
		Host.Do("wait 4");
		Assert.Equal(moves - 1, Status.MoveRemain);
		Assert.Contains("Text=\"1/3\"", Hud());

		PlainBoard();
		moves = Status.MoveRemain;
		Put(2, 7, PURPLE); Put(3, 7, PURPLE); Put(4, 8, PURPLE);
		Host.Do("wait 11");	// the hint swings; its tiles are re-centred when it hides
		Assert.NotNull(Map.helpAction1);
		Host.Do("swipe 4 8 down");	// right after the hint
		Host.Do("wait 0.4");
		Host.Do("swipe 7 1 down");	// the spare yellow line, while the first one's cascade runs
		Settle();
		Assert.True(Cleared(3, 7) && Cleared(6, 0));
		Assert.Equal(moves - 2, Status.MoveRemain);

		Paint();
		Host.Do("wait 11");
		Assert.NotNull(Map.helpAction1);
		Host.Do("swipe 0 5 up");	// no line: slides back
		Settle();
		Host.Do("press NoMoreMove");	// the bottle's reshuffle
		Settle();
		Assert.Equal(moves - 2, Status.MoveRemain);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SecondsCountDownOnATimeLevel()
	{
		StartPlaying("Challenge 7");
		float before = Status.TimeRemain;
		Host.Do("wait 3");
		Assert.InRange(Status.TimeRemain, before - 3.1f, before - 2.9f);
		Assert.Contains("LimitType=[time-text] TextLimit=\"" + (int)Status.TimeRemain + "\"", Hud());
	}

	// ---- 3. special gems ----
	[Fact]
	public void FourInALineMakesALightningGemAnLOrTABombAndFiveAMagicGem()
	{
		PlainBoard();
		Put(1, 8, PURPLE); Put(2, 8, PURPLE); Put(4, 8, PURPLE); Put(3, 9, PURPLE);
		Host.Do("swipe 3 9 down");
		Settle();
		Assert.Equal((LIGHTNING_GEM_VERTICAL, PURPLE), (At(3, 8).tileData.tileType, At(3, 8).tileData.tileColor));

		Paint();
		Put(0, 0, PURPLE); Put(1, 0, PURPLE); Put(2, 1, PURPLE); Put(2, 2, PURPLE); Put(3, 0, PURPLE);
		Host.Do("swipe 3 0 left");
		Settle();
		Assert.Equal((BOMB_GEM, PURPLE), (At(2, 0).tileData.tileType, At(2, 0).tileData.tileColor));

		Paint();
		Put(0, 3, PURPLE); Put(1, 3, PURPLE); Put(3, 3, PURPLE); Put(4, 3, PURPLE); Put(2, 2, PURPLE);
		Host.Do("swipe 2 2 up");
		Settle();
		Assert.Equal(MAGIC_GEM, At(2, 3).tileData.tileType);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LightningAndBombGemsFireWhenClearedInALine()
	{
		void Line(TileData.TileType special)
		{
			PlainBoard();
			Put(1, 7, PURPLE); Put(2, 7, PURPLE, special); Put(3, 8, PURPLE);
			Host.Do("swipe 3 8 down");
			Settle();
		}
		Line(LIGHTNING_GEM_VERTICAL);
		Assert.All(Enumerable.Range(0, 10), y => Assert.True(Cleared(2, y)));
		Assert.DoesNotContain(ObjectManager.Instance.BundleEffectList, e => e.name == "stripe" && LeanTween.isTweening(e));	// its pulse stops when pooled
		Line(LIGHTNING_GEM_HORIZONTAL);
		Assert.All(Enumerable.Range(0, 8), x => Assert.True(Cleared(x, 7)));
		Line(BOMB_GEM);
		Assert.All(Enumerable.Range(0, 9), i => Assert.True(Cleared(1 + i / 3, 6 + i % 3)));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MagicGemWithAGemAndEachPairOfSpecialGemsFireTheirCombinationWhenSwapped()
	{
		void Swap(TileData.TileType left, TileData.TileType right)
		{
			PlainBoard();
			Put(3, 8, left == MAGIC_GEM ? NONE : PURPLE, left);
			Put(4, 8, right == MAGIC_GEM ? NONE : PURPLE, right);
			Put(0, 0, PURPLE); Put(7, 9, PURPLE);	// what a magic gem clears or turns into the other special
			Host.Do("swipe 3 8 right");
			Settle();
		}
		bool Row(int y) => Enumerable.Range(0, 8).All(x => Cleared(x, y));
		bool Column(int x) => Enumerable.Range(0, 10).All(y => Cleared(x, y));

		Swap(MAGIC_GEM, NORMAL_GEM);	// every purple gem
		Assert.True(Cleared(0, 0) && Cleared(7, 9));
		Swap(LIGHTNING_GEM_HORIZONTAL, LIGHTNING_GEM_VERTICAL);	// row and column
		Assert.True(Row(8) && Column(3));
		Swap(LIGHTNING_GEM_HORIZONTAL, BOMB_GEM);	// row and 3 x 3
		Assert.True(Row(8) && Cleared(2, 7) && Cleared(2, 9));
		Swap(BOMB_GEM, BOMB_GEM);	// two 3 x 3
		Assert.True(Cleared(2, 7) && Cleared(5, 7) && Cleared(2, 9) && Cleared(5, 9));
		Swap(MAGIC_GEM, LIGHTNING_GEM_VERTICAL);	// the purple gems turn lightning and fire
		Assert.True((Row(0) || Column(0)) && (Row(9) || Column(7)));
		Swap(BOMB_GEM, MAGIC_GEM);	// the purple gems turn bombs and fire
		Assert.True(Cleared(1, 1) && Cleared(6, 8));
		Swap(MAGIC_GEM, MAGIC_GEM);	// every gem
		Assert.True(Enumerable.Range(0, 8).All(Column));
		Assert.Empty(Engine.Exceptions);
	}

	// ---- 4. obstacles ----
	[Fact]
	public void FrostThawsALayerPerClearNextToItAndALockBreaksBeforeItsBackplane()
	{
		StartPlaying("Challenge 2");
		Paint();
		Put(1, 5, PURPLE); Put(1, 6, PURPLE); Put(2, 7, PURPLE);	// a line beside frost 1 at 0,5 and frost 2 at 1,4
		Host.Do("swipe 2 7 left");
		Settle();
		Assert.Equal((GridData.GridModType.NO_GRIDMOD, 0, GridData.GridPassiveModType.BACKPLANE_GRID, 1), Mods(0, 5));
		Assert.Equal((GridData.GridModType.FROSTED_GRID, 1, GridData.GridPassiveModType.BACKPLANE_GRID, 1), Mods(1, 4));
		Tile frosted = At(1, 4);
		Host.Do("swipe 1 4 up");	// a frosted gem does not move
		Settle();
		Assert.Same(frosted, At(1, 4));

		Paint();
		Put(2, 0, PURPLE); Put(2, 1, PURPLE); Put(3, 2, PURPLE);	// a line through lock 1 at 2,0 and backplane 1 at 2,1
		Host.Do("swipe 3 2 left");
		Settle();
		Assert.Equal((GridData.GridModType.NO_GRIDMOD, 0, GridData.GridPassiveModType.BACKPLANE_GRID, 1), Mods(2, 0));
		Assert.Equal((GridData.GridModType.NO_GRIDMOD, 0, GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0), Mods(2, 1));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ATimeGemAdds15SecondsAndABackplaneLosesOneLayerPerClear()
	{
		StartPlaying("Challenge 7");
		Paint();
		Put(0, 7, PURPLE); Put(1, 7, PURPLE, TIME_GEM); Put(2, 8, PURPLE);
		float before = Status.TimeRemain;
		Host.Do("swipe 2 8 down");
		Host.Do("wait 2");
		Assert.InRange(Status.TimeRemain, before + 15 - 2.5f, before + 15 - 1.5f);

		Settle();
		Paint();
		Put(2, 5, PURPLE); Put(3, 5, PURPLE); Put(4, 6, PURPLE);	// over two-layer backplanes
		Host.Do("swipe 4 6 down");
		Settle();
		Assert.All(new[] { 2, 3, 4 }, x => Assert.Equal((GridData.GridPassiveModType.BACKPLANE_GRID, 1), (Mods(x, 5).Item3, Mods(x, 5).Item4)));
		Assert.Contains("Icon=[Backplane1] Text=\"0/10\"", Hud());	// a cell counts once its last layer is gone
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AStoneTakesAHitPerClearNextToItAndBreaksAtNoHealth()
	{
		StartPlaying("Challenge 3");
		Paint();
		Put(2, 1, PURPLE); Put(3, 1, PURPLE); Put(4, 2, PURPLE);	// above stones of 2 at 3,0 and 4,0
		Host.Do("swipe 4 2 down");
		Settle();
		Assert.Equal((STONE, 1), (At(3, 0).tileData.tileType, At(3, 0).tileData.tileHealth));
		Assert.Equal((STONE, 1), (At(4, 0).tileData.tileType, At(4, 0).tileData.tileHealth));

		Paint();
		Put(0, 1, PURPLE); Put(0, 2, PURPLE); Put(1, 3, PURPLE);	// above the stone of 1 at 0,0
		Host.Do("swipe 1 3 left");
		Settle();
		Assert.Equal(NORMAL_GEM, At(0, 0).tileData.tileType);

		Paint();
		Put(3, 0, Base(3, 0));	// the stone of 1 at 3,0 made a gem, which a clear beside no longer hits
		Tile gem = At(3, 0);
		Put(2, 1, PURPLE); Put(3, 1, PURPLE); Put(4, 2, PURPLE);
		Host.Do("swipe 4 2 down");
		Settle();
		Assert.Same(gem, At(3, 0));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MudTurnsOneNeighbourIntoMudEachTurnAlsoAfterALevelEndedOnASpread()
	{
		void SpreadOnce()
		{
			Paint();
			Put(3, 5, PURPLE); Put(4, 5, PURPLE); Put(5, 6, PURPLE);
			Host.Do("swipe 5 6 down");
			Settle();
			Assert.Equal(MUD, At(0, 1).tileData.tileType);
			Assert.Equal(3, Map.GridList.Count(g => g.GetTile()?.tileData.tileType == MUD));
		}
		StartPlaying("Challenge 4");
		Status.MoveRemain = 1;	// the level ends on this turn, in which mud spreads
		SpreadOnce();
		WaitUntil(() => Messages.popupFailedChallenge.gameObject.activeSelf, 15);
		Host.Do("wait 1");
		Host.Do("press FailedChallenge/Replay");
		Host.Do("wait 3");
		Host.Do("press Play");
		WaitUntil(() => Game.IsStablized());
		SpreadOnce();
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MonsterMovesAndLeavesAHazardAndAnIceBombCountsDownThenFrostsItsNeighbours()
	{
		StartPlaying("Challenge 5");
		Tile monster = At(1, 8);
		Paint();
		Put(2, 1, PURPLE); Put(3, 1, PURPLE); Put(4, 2, PURPLE);
		Host.Do("swipe 4 2 down");
		Settle();
		Assert.NotSame(monster, At(1, 8));
		Assert.True(At(1, 8).tileData.tileType is MUD or ICE_BOMB_GEM or STONE || Mods(1, 8).Item1 == GridData.GridModType.FROSTED_GRID);
		Assert.Equal((ICE_BOMB_GEM, 7), (At(6, 8).tileData.tileType, At(6, 8).tileData.tileHealth));

		Paint();
		Put(6, 8, PURPLE, ICE_BOMB_GEM, 1);
		Put(2, 1, PURPLE); Put(3, 1, PURPLE); Put(4, 2, PURPLE);
		Host.Do("swipe 4 2 down");
		Settle();
		Host.Do("wait 0.5");
		Assert.All(new[] { (5, 7), (5, 8), (5, 9), (6, 7), (6, 9), (7, 7), (7, 8), (7, 9) }, c => Assert.Equal(GridData.GridModType.FROSTED_GRID, Mods(c.Item1, c.Item2).Item1));
		Put(0, 0, PURPLE, ICE_BOMB_GEM, 3);
		Put(0, 0, PURPLE);	// a gem again: its countdown label goes back to the pool
		Assert.Null(At(0, 0).tileEffect);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- 5. objectives ----
	[Fact]
	public void BackplanesCountOnTheHudAndComplete()
	{
		PlainBoard();
		Put(2, 4, PURPLE); Put(3, 4, PURPLE); Put(4, 5, PURPLE);
		Host.Do("swipe 4 5 down");
		Settle();
		Host.Do("wait 1.5");
		Assert.Contains("Icon=[Backplane1] Text=\"3/8\"", Hud());

		Paint();
		Put(3, 4, PURPLE, LIGHTNING_GEM_HORIZONTAL); Put(3, 5, PURPLE, LIGHTNING_GEM_HORIZONTAL);
		Host.Do("swipe 3 4 up");
		Settle();
		Host.Do("wait 1.5");
		Assert.Contains("Icon=[Backplane1] Success=[tick]", Hud());
		Assert.True(Game.objectiveManager.IsFinishedAllObjective());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TreasuresDropToTheCollectorsCountOnTheHudAndComplete()
	{
		StartPlaying("Challenge 3");
		Assert.Contains("Icon=[Treasure 1] Count=\"0/1\" Icon=[Treasure 2] Count=\"0/1\"", Hud());
		Paint();
		Put(1, 3, PURPLE); Put(2, 3, PURPLE, LIGHTNING_GEM_VERTICAL); Put(3, 4, PURPLE);	// clears column 2 under the treasure
		Host.Do("swipe 3 4 down");
		Settle();	// the red treasure drops to the collector at 2,0; the green one, queued, comes in there
		Host.Do("wait 1.5");
		Assert.Contains("Icon=[Treasure 1] Success=[tick] Icon=[Treasure 2] Success=[tick]", Hud());
		Assert.True(Game.objectiveManager.IsFinishedAllObjective());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GemFormationsCountOnTheHudAndComplete()
	{
		StartPlaying("Challenge 4");
		Paint();
		Put(5, 7, RED); Put(5, 9, RED);	// red at 6,7 already; red swapped into 5,8 makes the L, and no line
		Host.Do("swipe 5 9 down");
		WaitUntil(() => Hud().Contains("Text=\"1/3\""));
		Settle();

		Paint();
		Put(5, 7, RED); Put(5, 8, RED); Put(1, 7, RED); Put(1, 8, RED);	// two Ls, counted on the next move
		Put(2, 1, PURPLE); Put(3, 1, PURPLE); Put(4, 2, PURPLE);
		Host.Do("swipe 4 2 down");
		WaitUntil(() => Hud().Contains("Success=[tick]"));
		Assert.True(Game.objectiveManager.IsFinishedAllObjective());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ArcadeBackplanesCountOnTheHudThenTheStarTheyFreeIsBroughtDownToComplete()
	{
		StartPlaying("Arcade 1");
		Assert.Contains("Icon=[ArcadeStar] Text=\"0/8\"", Hud());
		Paint();
		Put(3, 4, PURPLE, LIGHTNING_GEM_HORIZONTAL); Put(3, 5, PURPLE, LIGHTNING_GEM_HORIZONTAL);	// rows 4 and 5: every backplane
		Host.Do("swipe 3 4 up");
		Settle();
		Host.Do("wait 2");
		Assert.Contains("Icon=[ArcadeStar] Success=[tick]", Hud());
		Tile star = ((ObjectiveCheckerArcade)Game.objectiveManager.objectiveList[0]).starTile;
		Assert.NotNull(star);

		int x = star.grid.PositionX, nx = x < 7 ? x + 1 : x - 1;
		Paint();
		Put(x, 1, PURPLE); Put(x, 2, PURPLE, LIGHTNING_GEM_VERTICAL); Put(nx, 3, PURPLE);	// clears the star's column
		Host.Do("swipe " + nx + " 3 " + (nx > x ? "left" : "right"));
		Settle();
		Assert.True(Game.objectiveManager.IsFinishedAllObjective());
		Assert.Empty(Engine.Exceptions);
	}

	// ---- 6. the end ----
	[Fact]
	public void AWinSweepsSpendsWhatIsLeftShowsTheCompletePopupAndSavesTheProgress()
	{
		StartPlaying("Challenge 1");
		Status.MoveRemain = 2;	// as if 18 moves had been played
		Paint();
		Put(0, 0, PURPLE, BOMB_GEM);	// for the last try to sweep
		Put(3, 4, PURPLE, LIGHTNING_GEM_HORIZONTAL); Put(3, 5, PURPLE, LIGHTNING_GEM_HORIZONTAL);
		Host.Do("swipe 3 4 up");	// clears rows 4 and 5, every backplane
		WaitUntil(() => Messages.popupComplete.gameObject.activeSelf, 20);
		Host.Do("wait 1.5");	// the stars grow in
		Assert.Equal(0, Status.MoveRemain);	// the move left turned a gem special
		Assert.DoesNotContain(Map.GridList, g => g.GetTile() != null && g.GetTile().isSpecialActivable);	// and every special fired
		int score = Status.Point;
		string[] stars = Enumerable.Range(0, 3).Where(i => score > Status.StarRequire[i]).Select(i => "Star" + (i + 1) + "=[star-on]").ToArray();
		Assert.NotEmpty(stars);
		Assert.Contains("TextLevel=\"L 1\" TextBestScore=\"Best: " + score + "\" TextScore=\"Score: " + score + "\" " + string.Join(" ", stars) + " <Replay>", Screen());

		PlayerPrefs.Reload();	// what was saved
		Assert.True(MadLevelManager.MadLevelProfile.IsCompleted("Challenge 1"));
		Assert.Equal(score, MadLevelManager.MadLevelProfile.GetLevelInteger("Challenge 1", "HiScore"));
		Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(score > Status.StarRequire[i], MadLevelManager.MadLevelProfile.GetLevelBoolean("Challenge 1", "star_" + (i + 1))));
		Assert.False(MadLevelManager.MadLevelProfile.IsLocked("Challenge 2"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALossDropsTheTilesShowsTheFailedPopupAndCountsTheFailureWhichAddsAMoveToTheNextTry()
	{
		string prefs = NewPrefs();
		StartPlaying("Challenge 2", prefs);
		int limit = Status.MoveRemain;
		Status.MoveRemain = 1;	// as if the other moves had been played
		Paint();
		Put(2, 7, PURPLE); Put(3, 7, PURPLE); Put(4, 8, PURPLE);
		Host.Do("swipe 4 8 down");
		WaitUntil(() => Messages.popupFailedChallenge.gameObject.activeSelf, 15);
		Host.Do("wait 1");	// it slides in
		Assert.DoesNotContain(Map.GridList, g => g.GetTile() != null && g.GetTile().transform.position.y > -9);
		Assert.Contains("-- popup FailedChallenge, screen dimmed FailedChallenge: TextLevel=\"L 2\" TextScore=\"1. Get " + Status.StarRequire[0] + " points\" TextObjective=\"Eliminate all backplanes\"", Screen());
		Assert.Equal(1, MadLevelManager.MadLevelProfile.GetLevelInteger("Challenge 2", "failed_count"));

		StartPlaying("Challenge 2", prefs);
		Assert.Equal(limit + 1, Status.MoveRemain);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- 7. help ----
	[Fact]
	public void AHintSwingsAMoveAfter10IdleSeconds()
	{
		StartPlaying("Challenge 2");
		Host.Do("wait 9.5");
		Assert.Null(Map.helpAction1);
		Host.Do("wait 1");
		Assert.NotNull(Map.helpAction1);
		Assert.NotNull(Map.helpAction2);
		Assert.True(LeanTween.isTweening(Map.helpGrid1.GetTile().gameObject));
		Assert.True(Map.mapConditionChecker.CheckSwapExecutable(Map.helpGrid1, Map.helpGrid2));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithNoMoveLeftTheBottleReshufflesTheBoard()
	{
		PlainBoard();
		Put(7, 1, GREEN);	// no spare move
		Put(0, 7, PURPLE); Put(0, 8, PURPLE); Put(0, 9, ORANGE); Put(1, 9, PURPLE);
		foreach (TileData.TileColor c in new[] { BLUE, RED, BLUE })	// the refill of 0,7 to 0,9 as painted
			Map.tileManager.AddQueuedTile(new TileData(NORMAL_GEM, c));
		Host.Do("swipe 1 9 left");	// the line leaves the painted board: no move
		WaitUntil(() => Map.noMoreMoveBottle.animating);
		Assert.False(Map.mapConditionChecker.CheckAvailableMove());
		Host.Do("wait 0.6");
		Assert.Contains("BottleBase=[bottle]", Screen());
		Settle();
		Assert.True(Map.mapConditionChecker.CheckAvailableMove());
		Assert.Empty(Engine.Exceptions);
	}

	// ---- 8. popups and buttons ----
	[Fact]
	public void PauseByEscapeOrButtonSavesTheSoundTogglesAndResumesReplaysOrGoesHome()
	{
		StartPlaying("Challenge 2");
		Host.Do("key escape");
		Assert.True(Game.isGamePaused);
		Assert.Contains("-- popup Pause, screen dimmed Pause: TextPaused=\"Paused\" <SFX on> <BGM on>", Screen());
		Host.Do("toggle Pause/SFX");
		Host.Do("toggle Pause/BGM");
		Assert.True(AudioController.IsSFXMuted() && AudioController.IsBGMMuted());
		PlayerPrefs.Reload();
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("sfx_mute"), PlayerPrefs.GetInt("bgm_mute")));
		Host.Do("press Pause/Resume");
		Assert.False(Game.isGamePaused || Messages.IsShowingPopup());

		Host.Do("press GameplayUI/Pause");
		Assert.True(Game.isGamePaused);
		GameplayController before = Game;
		Host.Do("press Pause/Replay");
		Host.Do("wait 2");
		Assert.NotSame(before, Game);
		Assert.Contains("-- popup Goals", Screen());

		Host.Do("press Play");
		WaitUntil(() => Game.IsStablized());
		Host.Do("key escape");
		Host.Do("press Pause/Home");
		Host.Do("wait 2");
		Assert.Equal("LevelSelectChallenge", Engine.CurrentScene);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CompleteAndFailedPopupsReplayGoOnOrGoHome()
	{
		void End(string level, Func<GameMessageManager, MonoBehaviour> which, string button)
		{
			StartPlaying(level);
			MonoBehaviour popup = which(Messages);
			Messages.ShowPopup((IPopupController)popup);	// as FinalizeGameResult does
			(popup as PopupControllerComplete)?.RefreshInfo();
			(popup as PopupControllerFailedChallenge)?.RefreshInfo();
			Host.Do("wait 1");
			Host.Do("press " + popup.name + "/" + button);
			Host.Do("wait 2");
		}
		End("Challenge 2", m => m.popupComplete, "Replay");
		Assert.Equal(("GameScene", "Challenge 2"), (Engine.CurrentScene, MadLevelManager.MadLevel.currentLevelName));
		Assert.Contains("-- popup Goals", Screen());
		End("Challenge 2", m => m.popupComplete, "NextLevel");
		Assert.Equal(("GameScene", "Challenge 3"), (Engine.CurrentScene, MadLevelManager.MadLevel.currentLevelName));
		End("Challenge 2", m => m.popupComplete, "Home");
		Assert.Equal("LevelSelectChallenge", Engine.CurrentScene);
		End("Challenge 2", m => m.popupFailedChallenge, "Replay");
		Assert.Contains("-- popup Goals", Screen());
		End("Challenge 2", m => m.popupFailedChallenge, "Home");
		Assert.Equal("LevelSelectChallenge", Engine.CurrentScene);
		End("Arcade 1", m => m.popupFailedArcade, "Replay");
		Assert.Equal(("GameScene", "Arcade 1"), (Engine.CurrentScene, MadLevelManager.MadLevel.currentLevelName));
		Assert.False(Messages.IsShowingPopup());
		End("Arcade 1", m => m.popupFailedArcade, "Home");
		Assert.Equal("LevelSelectArcade", Engine.CurrentScene);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheTutorialPopupClosesWithTheSwapItAsksFor()
	{
		StartPlaying("Challenge 1");
		Assert.Contains("-- popup Tutorial Tutorial: TutorialImage=[tutorial_match3]", Screen());
		int moves = Status.MoveRemain;
		Host.Do("tap 0 5");
		Assert.True(Messages.IsShowingPopup());
		Host.Do("swipe 4 1 down");
		Settle();
		Assert.False(Messages.IsShowingPopup());
		Assert.Equal(moves - 1, Status.MoveRemain);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheRatePopupShownByTheAdsServiceRatesOrClosesForNow()
	{
		StartPlaying("Challenge 2");
		Host.Do("ads rate");
		Host.Do("wait 1");
		Assert.Contains("-- popup Rate, screen dimmed Rate: TextTitle=\"Enjoying the game?\" TextMessage=\"Please rate it!\" <Rate> <NotNow>", Screen());
		Assert.Contains("AdManager: rate", Host.Do("press Rate/Rate"));
		Assert.Equal(1, PlayerPrefs.GetInt("Accepted Rate"));
		Host.Do("press Rate/NotNow");
		Host.Do("wait 1");
		Assert.False(Messages.IsShowingPopup() || Messages.popupRate.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GameplayUiButtonsCascadeResetTheMapShowTheBottleDropRefillAndReloadTheLevel()
	{
		StartPlaying("Challenge 2");
		Paint();
		Put(2, 7, PURPLE); Put(3, 7, PURPLE); Put(4, 7, PURPLE);	// a line left standing
		Host.Do("press Cascade");
		Settle();
		Assert.True(Cleared(2, 7) && Cleared(3, 7) && Cleared(4, 7));

		Paint();
		Put(2, 7, PURPLE); Put(3, 7, PURPLE); Put(4, 7, PURPLE);
		Host.Do("press ResetMap");	// a new board: full, no line, a move, and no purple (which never spawns)
		Host.Do("wait 1");
		Assert.True(BoardFull() && !ReadyLine() && Map.mapConditionChecker.CheckAvailableMove());
		Assert.DoesNotContain(Map.GridList, g => g.GetTile().tileData.tileColor == PURPLE);

		Host.Do("press NoMoreMove");
		Assert.True(Map.noMoreMoveBottle.animating);
		Settle();

		Game.Freeze(true);	// the flow stands still, so the drop and the refill are the buttons' own
		Paint();
		Put(2, 7, PURPLE); Put(3, 7, PURPLE); Put(4, 7, PURPLE);
		Host.Do("press Cascade");
		Host.Do("wait 1");
		Assert.Null(Map.GetGridAtXY(3, 7).GetTile());
		Host.Do("press ShrinkGem");
		Host.Do("wait 1");
		Assert.NotNull(Map.GetGridAtXY(3, 7).GetTile());
		Assert.Null(Map.GetGridAtXY(3, 9).GetTile());
		Host.Do("press SpawnGem");
		Host.Do("wait 1");
		Assert.True(BoardFull());
		Game.Freeze(false);

		GameplayController before = Game;
		Host.Do("press LoadMap");
		Host.Do("wait 1");
		Assert.NotSame(before, Game);
		Assert.Contains("-- popup Goals", Screen());
		Assert.Empty(Engine.Exceptions);
	}
}
