/*
 * Spawns enemies onto floor tiles of DungeonGenerator's grid and keeps them in enemyList. The
 * other methods scan that list for turns, tile occupancy, bullhorn rolls, Will boosts, captures
 * and the Techno Witch check. Entries are removed here by capture and by EnemyAI when an enemy
 * dies, while killAllEnemies only clears the list and destroys no objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour {
	public GameObject masterObject;
	public Camera minimapCamera;
	
	public GameObject gangMemberPrefab;
	
	public GameObject enforcerPrefab;
	
	public GameObject thiefPrefab;

	public GameObject technoWitchPrefab;

	public List<GameObject> enemyList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		masterObject = GameObject.Find("_MasterObject");
	}

	public void spawnEnemies(int level, int spawnCount) {
		GameObject enemyEnvironmentObject = new GameObject("_Enemies");

		int spawnsSoFar = 0;
		killAllEnemies();
		for (int y = 0; y < DungeonGenerator.maxDimension; ++y) {
			for (int x = 0; x < DungeonGenerator.maxDimension; ++x) {
				// A tile qualifies only if it is floor, differs from the player's tile in both x
				// and y, and rolls 10 or less on 0..100, about 11 chances in 101.
				if (DungeonGenerator.mazeRoom[x, y] == (int)DungeonGenerator.TileType.Floor && 
				    (x != GameObject.Find("_Player").GetComponent<PlayerControl>().xIndex &&
				 	y != GameObject.Find("_Player").GetComponent<PlayerControl>().yIndex) &&
				    Random.Range(0, 101) <= 10) {

					GameObject unitPrefab = getRandomUnitPrefab(level);

					// From lastLevel on, the first enemy spawned is always a Techno Witch.
					if (spawnsSoFar == 0 && level >= masterObject.GetComponent<DungeonGenerator>().lastLevel)
					{
						unitPrefab = technoWitchPrefab;
					}

					GameObject enemyUnit = (GameObject) Instantiate(unitPrefab, 
					                                                new Vector3(x * DungeonGenerator.tileSize, 0, y * DungeonGenerator.tileSize), 
					                                                Quaternion.identity);

					EnemyAI eAI = enemyUnit.GetComponent<EnemyAI>();

					eAI.xIndex = x;
					eAI.yIndex = y;

					enemyList.Add(enemyUnit);

					spawnsSoFar++;

					//child the enemy to the map
					enemyUnit.transform.parent = enemyEnvironmentObject.transform;

				}

				// Checked after every tile, so spawning stops at spawnCount; if the scan ends
				// first, fewer enemies appear.
				if (spawnsSoFar >= spawnCount)
				{
					minimapCamera.GetComponent<MinimapCamera>().setEnemyMarkers();
					return;
				}
			}
		}

		minimapCamera.GetComponent<MinimapCamera>().setEnemyMarkers();
	}

	/// <summary>
	/// Level 2 or less gives only gang members, 3–4 a gang member or enforcer, 5–6 an enforcer or
	/// thief, and 7 and up any of the three, each equally likely.
	/// </summary>
	public GameObject getRandomUnitPrefab(int level) {
		if (level <= 2) {
			return gangMemberPrefab;
		} else if (level <= 4) {
			int bossRoll = Random.Range(0, 2);
			switch (bossRoll) {
			case 0:
				return gangMemberPrefab;
			case 1:
				return enforcerPrefab;
			}
		} else if (level <= 6) {
			int bossRoll = Random.Range(0, 2);
			switch (bossRoll) {
			case 0:
				return enforcerPrefab;
			case 1:
				return thiefPrefab;
			}
		} else {
			int bossRoll = Random.Range(0, 3);
			switch (bossRoll) {
			case 0:
				return gangMemberPrefab;
			case 1:
				return enforcerPrefab;
			case 2:
				return thiefPrefab;
			}
		}
		return null;
	}
	
	public bool isTileClearOfUnits(int xIndex, int yIndex) {
		EnemyAI eAI;
		for (int i = 0; i < enemyList.Count; i++) {
			eAI = enemyList[i].GetComponent<EnemyAI>();
			if (eAI.xIndex == xIndex && eAI.yIndex == yIndex) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// An enemy acts only if its action points are at least the player's; for example, with the
	/// player at 2, a 1-AP enemy skips its turn. Destroyed enemies compare equal to null in Unity
	/// and are skipped.
	/// </summary>
	public void enemyTurn(int playerActionPoints) {
		EnemyAI eAI;
		for (int i = 0; i < enemyList.Count; i++)
		{
			if (enemyList[i] != null)
			{
				eAI = enemyList[i].GetComponent<EnemyAI>();
				//only take a turn if the stamina is at least the player's.
				if (eAI.currentActionPoints >= playerActionPoints)
				{
					eAI.takeTurn();
				}
			}
		}
		minimapCamera.GetComponent<MinimapCamera>().setEnemyMarkers();
	}

	/// <summary>
	/// Counts every enemy still surrendering after its roll, including ones already surrendering
	/// from an earlier bullhorn.
	/// </summary>
	public int bullhornEnemies(int voiceStat) {
		int bullhorned = 0;
		EnemyAI eAI;
		for (int i = 0; i < enemyList.Count; i++) {
			eAI = enemyList[i].GetComponent<EnemyAI>();
			//eAI returns the boolean for whether it was successfully bullhorned
			bool didBullhornStuff = eAI.isBullhornSubmit(voiceStat);
			if (didBullhornStuff) {
				bullhorned++;
			}
		}
		return bullhorned;
	}
	
	public void boostEnemyWill() {
		EnemyAI eAI;
		for (int i = 0; i < enemyList.Count; i++) {
			eAI = enemyList[i].GetComponent<EnemyAI>();
			eAI.willStat+=10;
		}
	}

	/// <summary>
	/// Captures a surrendering enemy on the tile unless it is a Techno Witch; returning right after
	/// RemoveAt keeps the loop index valid.
	/// </summary>
	public bool canTouchEnemy(int xIndex, int yIndex) {
		EnemyAI eAI;
		for (int i = 0; i < enemyList.Count; i++) {
			eAI = enemyList[i].GetComponent<EnemyAI>();
			//can't capture techno witches, no matter what
			if (eAI.xIndex == xIndex && eAI.yIndex == yIndex && eAI.bullhorned > 0 && eAI.unitName != "Techno Witch") {
				eAI.isFallingDown = true;
				Destroy(enemyList[i], 0.3f);
				enemyList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}


	public bool hasTechnoWitch()
	{
		EnemyAI eAI;
		for (int i = 0; i < enemyList.Count; i++) {
			eAI = enemyList[i].GetComponent<EnemyAI>();
			if (eAI.unitName == "Techno Witch") {
				return true;
			}
		}
		return false;
	}

	public void killAllEnemies()
	{
		enemyList.Clear();	
	}
}
