using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as a user would, with a PlayerPrefs file of the test's own and a fixed seed.
public static class Game
{
	public static string start(string prefsName, int seed)
	{
		string file = Path.Combine(Path.GetTempPath(), "crawler-" + prefsName + ".txt");
		File.Delete(file);
		Host.setPrefsFile(file);
		Random.seed = seed;
		Program.start();
		Host.runFrame(0f);
		return file;
	}

	// from the menu into a level, at the given depth
	public static void level(string prefsName, int seed, int depth)
	{
		start(prefsName, seed);
		PlayerPrefs.SetInt("level", depth);
		Program.step("Return");
	}

	public static GameObject master { get { return GameObject.Find("_MasterObject"); } }
	public static PlayerControl player { get { return GameObject.Find("_Player").GetComponent<PlayerControl>(); } }
	public static EnemyGenerator enemies { get { return master.GetComponent<EnemyGenerator>(); } }
	public static bool drew(string text) { return Host.drawn.Exists(d => d.Key == text); }

	// Walls everywhere but the given floor tiles, no enemies in play, the elevator out of the way,
	// and the player on the first tile facing North.
	public static void room(params int[] floorXY)
	{
		DungeonGenerator.mazeRoom = new int[32, 32];
		for (int x = 0; x < 32; x++)
			for (int y = 0; y < 32; y++)
				DungeonGenerator.mazeRoom[x, y] = (int)DungeonGenerator.TileType.Wall;
		for (int i = 0; i < floorXY.Length; i += 2)
			DungeonGenerator.mazeRoom[floorXY[i], floorXY[i + 1]] = (int)DungeonGenerator.TileType.Floor;
		enemies.killAllEnemies();
		master.GetComponent<DungeonGenerator>().elevatorXIndex = -1;
		player.playerFacing = PlayerControl.Direction.North;
		player.setTilePosition(floorXY[0], floorXY[1]);
	}

	// an enemy made from the level's prefab, as spawnEnemies makes them
	public static EnemyAI enemy(GameObject prefab, int x, int y)
	{
		GameObject e = (GameObject)Object.Instantiate(prefab, new Vector3(x * 0.32f, 0, y * 0.32f), Quaternion.identity);
		EnemyAI ai = e.GetComponent<EnemyAI>();
		ai.setTilePosition(x, y);
		enemies.enemyList.Add(e);
		Host.runFrame(0f);
		return ai;
	}
}
