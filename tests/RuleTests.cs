/*
 * Checks two rules with no scene loaded. One is GameManager's mapping between level IDs and
 * world/level pairs: 40 levels per world in mode 0 and 60 in mode 1. The other is
 * Tile.checkSameColor on inactive tiles built by MakeTile.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void LevelIdsSplitIntoWorldsOf40InChallengeAnd60InArcade()
	{
		// ID 41 in mode 0 is past world 1's 40 levels, so it is world 2 level 1; 40 is still world
		// 1. In mode 1, world 1 runs to 60.
		Assert.Equal((2, 1), (GameManager.LevelIDToWorld(0, 41), GameManager.LevelIDToLevel(0, 41)));
		Assert.Equal((1, 40), (GameManager.LevelIDToWorld(0, 40), GameManager.LevelIDToLevel(0, 40)));
		Assert.Equal((1, 41), (GameManager.LevelIDToWorld(1, 41), GameManager.LevelIDToLevel(1, 41)));
		Assert.Equal((2, 1), (GameManager.LevelIDToWorld(1, 61), GameManager.LevelIDToLevel(1, 61)));
		Assert.Equal(41, GameManager.WorldLevelToLevelID(0, 2, 1));
		Assert.Equal(61, GameManager.WorldLevelToLevelID(1, 2, 1));
	}

	static Tile MakeTile(TileData.TileColor color, bool colored = true)
	{
		GameObject go = new GameObject("tile");
		// Awake does not run on an inactive object, so only the fields set here affect the checks.
		go.SetActive(false);
		Tile tile = go.AddComponent<Tile>();
		tile.tileData = new TileData(TileData.TileType.NORMAL_GEM, color);
		tile.isColored = colored;
		return tile;
	}

	[Fact]
	public void SameColourMatchesWithWildcardsButNotColourlessTiles()
	{
		Tile red = MakeTile(TileData.TileColor.RED), red2 = MakeTile(TileData.TileColor.RED);
		Tile blue = MakeTile(TileData.TileColor.BLUE), wild = MakeTile(TileData.TileColor.WILDCARD);
		// A wildcard matches blue but not a NONE tile, and an uncoloured tile or null never
		// matches. In the three-tile form, every tile must match.
		Assert.True(Tile.checkSameColor(red, red2));
		Assert.False(Tile.checkSameColor(red, blue));
		Assert.True(Tile.checkSameColor(wild, blue));
		Assert.False(Tile.checkSameColor(red, null));
		Assert.False(Tile.checkSameColor(MakeTile(TileData.TileColor.RED, false), red));
		Assert.False(Tile.checkSameColor(MakeTile(TileData.TileColor.NONE), wild));
		Assert.True(Tile.checkSameColor(red, wild, red2));
		Assert.False(Tile.checkSameColor(red, wild, blue));
	}
}
