/*
 * Checks the map text format through MapSerializer. One test saves a MapData built in code, reads
 * the first four lines of the written file back through MapDataFromString, and compares the
 * settings, each of the 80 cells, the predefined gems and the objectives. The other test loads a
 * truncated map and a missing one and expects the empty default board from both. Both tests run
 * inside InTempFolder, so relative paths such as Outputs/ resolve in a fresh folder. Test
 * parallelization is turned off for the assembly because the current folder and Resources.Folder
 * are shared static state that these tests change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapFormatTests
{
	/// <summary>Runs test in a new temporary folder made the current one, then puts back the current and Resources folders.</summary>
	internal static void InTempFolder(Action<string> test)
	{
		// The current folder and Resources.Folder are both captured first, so the finally block
		// can restore them even when the test itself reassigns Resources.Folder, as the fallback
		// test does.
		string old = Directory.GetCurrentDirectory(), resources = UnityEngine.Resources.Folder;
		// A new GUID under the shared m3tests temp folder keeps each run's files apart from those
		// of every other test.
		string dir = Path.Combine(Path.GetTempPath(), "m3tests", Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		try
		{
			test(dir);
		}
		finally
		{
			Directory.SetCurrentDirectory(old);
			UnityEngine.Resources.Folder = resources;
			// The recursive delete removes everything the test wrote, so no output file leaks into
			// the next test.
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void SavedMapReadsBackIntoTheSameSettingsGridsGemsAndObjectives()
	{
		InTempFolder(dir => {
			MapData map = new MapData().ResetMapData();
			map.GameSetting.AddRange(new[] { 0, 1, 25, 5, 1000, 2000, 3000 });
			map.GridTypeMap[3].SetGridData(GridData.GridType.NULL_GRID);
			map.GridTypeMap[14].SetGridData(GridData.GridType.NORMAL_GRID, GridData.GridModType.FROSTED_GRID, 2, GridData.GridPassiveModType.BACKPLANE_GRID, 3);
			map.PredefinedGems[14] = new TileData(TileData.TileType.BOMB_GEM, TileData.TileColor.PURPLE, 1);
			map.PredefinedGems[79] = new TileData(TileData.TileType.STONE, TileData.TileColor.NONE, 3);
			// A default Objective is expected to read back as OT_BackplaneDestroy with an empty
			// argument list.
			map.ObjectiveList.Add(new Objective());
			Objective formation = new Objective();
			formation.SetObjectiveType(Objective.ObjectiveType.OT_GemOrdering);
			formation.SetObjectiveArguments(new List<int> { 5, 3 });
			map.ObjectiveList.Add(formation);

			MapSerializer.SerializeMapData("roundtrip", map);
			string[] lines = File.ReadAllLines("Outputs/roundtrip.txt");
			// MapDataFromString takes the four lines in the order the serializer wrote them.
			MapData read = MapSerializer.MapDataFromString(lines[0], lines[1], lines[2], lines[3]);

			Assert.Equal(map.GameSetting, read.GameSetting);
			// 80 is the board's cell count, the same size the fallback test asserts for
			// GridTypeMap.
			for (int i = 0; i < 80; i++) {
				GridData a = map.GridTypeMap[i], b = read.GridTypeMap[i];
				Assert.Equal((a.gridType, a.gridModType, a.gridModData, a.gridPassiveModType, a.gridPassiveModData),
					(b.gridType, b.gridModType, b.gridModData, b.gridPassiveModType, b.gridPassiveModData));
				TileData x = map.PredefinedGems[i], y = read.PredefinedGems[i];
				Assert.Equal((x.tileType, x.tileColor, x.tileHealth), (y.tileType, y.tileColor, y.tileHealth));
			}
			Assert.Equal(2, read.ObjectiveList.Count);
			Assert.Equal(Objective.ObjectiveType.OT_BackplaneDestroy, read.ObjectiveList[0].objectiveType);
			Assert.Empty(read.ObjectiveList[0].objectiveArgs);
			Assert.Equal(Objective.ObjectiveType.OT_GemOrdering, read.ObjectiveList[1].objectiveType);
			Assert.Equal(new List<int> { 5, 3 }, read.ObjectiveList[1].objectiveArgs);
		});
	}

	[Fact]
	public void ShortOrMissingMapFallsBackToAnEmptyBoard()
	{
		InTempFolder(dir => {
			UnityEngine.Resources.Folder = dir;
			Directory.CreateDirectory(Path.Combine(dir, "ChallengeMaps"));
			// The file has far fewer entries than 80 cells need, so loading it must give the same
			// result as a missing file.
			File.WriteAllText(Path.Combine(dir, "ChallengeMaps", "mapShort.txt"), "0\t1\t20\t6\t1\t2\t3\n1,0,0,0,0\n1,1,1\n0\n");
			foreach (string name in new[] { "mapShort", "mapMissing" }) {
				// Both names must give an empty GameSetting and objective list, all 80 cells
				// NORMAL_GRID, and every predefined gem NOT_REAL.
				MapData map = MapSerializer.DeSerializeObject(MapSerializer.GetMapDir(0, name));
				Assert.Empty(map.GameSetting);
				Assert.Empty(map.ObjectiveList);
				Assert.Equal(80, map.GridTypeMap.Count);
				Assert.All(map.GridTypeMap, g => Assert.Equal(GridData.GridType.NORMAL_GRID, g.gridType));
				Assert.All(map.PredefinedGems, t => Assert.Equal(TileData.TileType.NOT_REAL, t.tileType));
			}
		});
	}
}
