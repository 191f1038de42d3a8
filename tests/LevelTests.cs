/*
 * Tests level building, entering from the menu at a set depth and then inspecting
 * DungeonGenerator.mazeRoom and the objects in the scene. checkMaze first scans the 32 by 32 grid,
 * counting floor tiles (value 1), checking their bounds and neighbours, and seeding a flood fill
 * from the first floor it finds. It then grows the fill over four-way neighbours and requires the
 * fill to reach every floor tile.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static int tile(int x, int y) { return DungeonGenerator.mazeRoom[x, y]; }

	// Floor inside the borders, walls round every floor, and all floor joined; returns the floor count.
	static int checkMaze()
	{
		int floors = 0;
		Stack<int[]> open = new Stack<int[]>();
		HashSet<int> seen = new HashSet<int>();
		for (int x = 0; x < 32; x++) {
			for (int y = 0; y < 32; y++) {
				if (tile(x, y) != 1) continue;
				floors++;
				// Keeping floor within 2..29 also keeps the x - 1 and y + 1 lookups below inside
				// the array.
				Assert.InRange(x, 2, 29);
				Assert.InRange(y, 2, 29);
				foreach (int n in new int[] {tile(x - 1, y), tile(x + 1, y), tile(x, y - 1), tile(x, y + 1)})
					Assert.NotEqual(0, n);
				// Only the first floor tile seeds the fill, and x * 32 + y is a unique key because
				// y is below 32.
				if (open.Count == 0 && seen.Count == 0) {
					open.Push(new int[] {x, y});
					seen.Add(x * 32 + y);
				}
			}
		}
		while (open.Count > 0) {
			int[] p = open.Pop();
			foreach (int[] d in new int[][] {new int[] {1, 0}, new int[] {-1, 0}, new int[] {0, 1}, new int[] {0, -1}}) {
				int x = p[0] + d[0], y = p[1] + d[1];
				// HashSet.Add returns false for a tile already seen, so each tile is pushed once
				// and the loop ends.
				if (tile(x, y) == 1 && seen.Add(x * 32 + y)) open.Push(new int[] {x, y});
			}
		}
		// Equal counts mean every floor tile joins the first one; a lone floor tile walled off
		// elsewhere would leave seen one short.
		Assert.Equal(floors, seen.Count);
		return floors;
	}

	[Fact]
	public void returnInTheMenuBuildsALevel()
	{
		Game.start("build", 1);
		Program.step("Return");

		Assert.Equal(1, Application.loadedLevel);
		int floors = checkMaze();
		DungeonGenerator dg = Game.master.GetComponent<DungeonGenerator>();
		PlayerControl pc = Game.player;
		Assert.Equal(1, tile(pc.xIndex, pc.yIndex));
		// A tile index becomes a world position by multiplying it by 0.32 on x and z.
		Assert.Equal(new Vector3(pc.xIndex * 0.32f, 0f, pc.yIndex * 0.32f), pc.transform.position);
		Assert.Equal(1, tile(dg.elevatorXIndex, dg.elevatorYIndex));
		Assert.Equal(dg.elevatorXIndex * 0.32f, GameObject.Find("_ElevatorMarker").transform.position.x);
		Assert.Equal(dg.useElevator, Game.master.audio.lastPlayed);

		int walls = 0;
		foreach (int t in DungeonGenerator.mazeRoom) if (t == 2) walls++;
		Dictionary<string, int> built = new Dictionary<string, int>();
		foreach (GameObject go in Host.objects) if (go.inScene) built[go.name] = built.GetValueOrDefault(go.name) + 1;
		Assert.Equal(1, built["elevator"]);
		Assert.Equal(floors, built["ceiling"]);
		// Each floor tile gets exactly one of the elevator, the three floor kinds or a grate, and
		// each wall tile gets four wall objects.
		Assert.Equal(floors, built["elevator"] + built["floor1"] + built["floor2"] + built["floor3"] + built["grate"]);
		Assert.Equal(4 * walls, built["wall"]);
		Assert.InRange(Game.enemies.enemyList.Count, 1, 12);
	}

	[Fact]
	public void fromTheLastLevelOnTheWalkDigsWiderCaves()
	{
		Game.level("wide", 1, 7);
		checkMaze();
		// the walker steps two tiles from the centre, so it stands on even tiles, and digs out
		// the tiles to its west, north and south
		for (int x = 0; x < 32; x += 2)
			for (int y = 0; y < 32; y += 2)
				if (tile(x, y) == 1)
					Assert.Equal(new int[] {1, 1, 1}, new int[] {tile(x - 1, y), tile(x, y - 1), tile(x, y + 1)});
	}

	[Fact]
	public void enemiesSpawnByLevelAwayFromThePlayersRowAndColumn()
	{
		Game.level("spawn", 1, 1);
		PlayerControl pc = Game.player;
		EnemyGenerator eGen = Game.enemies;
		foreach (GameObject e in eGen.enemyList) {
			EnemyAI ai = e.GetComponent<EnemyAI>();
			Assert.Equal("Gang Member", ai.unitName);
			Assert.Equal(1, tile(ai.xIndex, ai.yIndex));
			Assert.NotEqual(pc.xIndex, ai.xIndex);
			Assert.NotEqual(pc.yIndex, ai.yIndex);
			Assert.Equal(0.49f, ai.enemyMarker.transform.position.y, 3);
			Assert.Equal(Color.red, ai.enemyMarker.renderer.material.color);
		}

		foreach (int level in new int[] {3, 5, 7}) {
			SortedSet<string> kinds = new SortedSet<string>();
			for (int i = 0; i < 40; i++) kinds.Add(eGen.getRandomUnitPrefab(level).name);
			// SortedSet orders the names, so at level 3 the 40 draws must have produced both kinds
			// and nothing else.
			Assert.Equal(level == 3 ? "Enforcer Gang Member" : level == 5 ? "Enforcer Thief" : "Enforcer Gang Member Thief", string.Join(" ", kinds));
		}

		eGen.spawnEnemies(7, 3);
		Host.runFrame(0f);
		Assert.InRange(eGen.enemyList.Count, 1, 3);
		// The first enemy listed is the Techno Witch, whose marker is magenta where the level-1
		// gang members' markers are red.
		EnemyAI witch = eGen.enemyList[0].GetComponent<EnemyAI>();
		Assert.Equal("Techno Witch", witch.unitName);
		Assert.Equal(Color.magenta, witch.enemyMarker.renderer.material.color);
	}

	[Fact]
	public void mapPrintsTheMazeRowByRow()
	{
		Game.level("map", 1, 1);
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter printed = new System.IO.StringWriter();
		System.Console.SetOut(printed);
		Program.step("map");
		System.Console.SetOut(console);

		string[] lines = printed.ToString().Split('\n');
		for (int y = 0; y < 32; y++) {
			string row = string.Empty;
			// Each printed line is one y row with x running across and every value followed by a
			// space, so the map prints transposed from mazeRoom's [x, y] order.
			for (int x = 0; x < 32; x++) row += tile(x, y) + " ";
			Assert.Equal(row, lines[y]);
		}
	}
}
