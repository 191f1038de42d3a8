/*
 * Builds one dungeon level on a square grid of maxDimension tiles. A random walk from the centre
 * carves floor, the floor's outline becomes walls, and the grid is then turned into floor, ceiling
 * and wall objects. Start runs these steps in order, then places the player, sets the minimap's
 * elevator marker and spawns enemies for the stored level. The grid lives in the static mazeRoom,
 * which EnemyGenerator reads for spawning, so generateMaze must run before that.
 */
using UnityEngine;

public class DungeonGenerator : MonoBehaviour {
	public Transform wallSpritePrefab;
	public Transform floor1Prefab;
	public Transform floor2Prefab;
	public Transform floor3Prefab;
	public Transform gratePrefab;
	public Transform elevatorPrefab;
	public Transform ceilingPrefab;
	public Transform spacePrefab;
	public AudioClip useElevator;

	/// <summary>
	/// Grid indices of the elevator tile; they stay -1 until constructDungeon puts the elevator on
	/// the first floor tile it meets.
	/// </summary>
	public int elevatorXIndex = -1;
	public int elevatorYIndex = -1;
	public int lastLevel = 7;

	/// <summary>
	/// Indexed [x, y]; holds TileType values stored as ints.
	/// </summary>
	public static int[,] mazeRoom;
	public static int maxDimension = 32;
	/// <summary>
	/// World units per tile: tile (x, y) is centred at (x*tileSize, 0, y*tileSize).
	/// </summary>
	public static float tileSize = 0.32f;

	/// <summary>
	/// Set true in Start; ApplicationControl reads it on quit to count an unfinished run as a
	/// death.
	/// </summary>
	public bool gameInProgress;
	
	public enum TileType
	{
		Space = 0,
		Floor = 1,
		Wall = 2
	};
	
	// Use this for initialization
	void Start () {
		gameInProgress = true;

		//create maze
		generateMaze(maxDimension);
		//build maze
		constructDungeon();
		//put player at a random floor position
		placePlayer();
		GameObject.Find("_MinimapCamera").GetComponent<MinimapCamera>().setElevatorMarker();

		EnemyGenerator eGen = GameObject.Find("_MasterObject").GetComponent<EnemyGenerator>();

		int spawnCount = 12;

		// spawnEnemies skips every tile in the player's row or column, so placePlayer must run
		// first; the level defaults to 1 when none is stored.
		eGen.spawnEnemies(PlayerPrefs.GetInt("level", 1), spawnCount);

		audio.PlayOneShot(useElevator);
	}

	public void printDungeon()
	{
		// Logs one line per y row, so x runs across each line and y runs down the log.
		for (int y = 0; y < maxDimension; ++y) {
			string line = string.Empty;
			for (int x = 0; x < maxDimension; ++x)
			{
				line = line + mazeRoom[x, y] + " ";
			}
			
			Debug.Log(line);
		}
	}
	
	public void placePlayer() {
		GameObject player = GameObject.Find("_Player");
		
		// Scans y in the outer loop, so the player lands on the lowest-y floor tile, taking the
		// smallest x in that row; the walk always marks at least one floor tile.
		for (int y = 0; y < maxDimension; ++y) {
			for (int x = 0; x < maxDimension; ++x) {
				if (mazeRoom[x, y] == (int)TileType.Floor) {
					//place player on first floor tile in map, which is bound to end up roughly center-left
					player.GetComponent<PlayerControl>().setTilePosition(x, y);
					return;
				}
			}
		}
	}
	
	public Transform getRandomFloorTile() {
		Transform nextFloorPrefab = null;
		// The int overload excludes 4, so cases 0 to 3 are equally likely and about a quarter of
		// floor tiles are grates.
		int randomFloorIndex = Random.Range(0, 4);
		
		switch (randomFloorIndex)
		{
		case 0:
			nextFloorPrefab = floor1Prefab;
			break;
		case 1:
			nextFloorPrefab = floor2Prefab;
			break;
		case 2:
			nextFloorPrefab = floor3Prefab;
			break;
		case 3:
			nextFloorPrefab = gratePrefab;
			break;
		}
		return nextFloorPrefab;
	}

	public void constructDungeon()
	{
		GameObject wallData = new GameObject("_EnvironmentObjects");
		GameObject floorData = new GameObject("_FloorTiles");
		floorData.transform.parent = wallData.transform;
		
		GameObject ceilingData = new GameObject("_CeilingTiles");
		ceilingData.transform.parent = wallData.transform;
		
		GameObject wallSprites = new GameObject("_WallTiles");
		wallSprites.transform.parent = wallData.transform;

		// constructDungeon scans x in the outer loop, so the elevator takes the first floor tile
		// in the lowest-x column, which need not be the tile placePlayer picks with its y-first
		// scan.
		bool spawnElevatorOnNextFloorTile = false;

		for (int x = 0; x < maxDimension; ++x) {
			for (int y = 0; y < maxDimension; ++y) {
				switch ((TileType)mazeRoom[x, y]) {
				case TileType.Space:
					break;
				case TileType.Floor:
					Transform nextFloorPrefab = getRandomFloorTile();

					if (spawnElevatorOnNextFloorTile == false)
					{
						spawnElevatorOnNextFloorTile = true;
						nextFloorPrefab = elevatorPrefab;
						elevatorXIndex = x;
						elevatorYIndex = y;
					}
					

					Transform nextFloorTile = (Transform) Instantiate(nextFloorPrefab, new Vector3(x*tileSize, 0f, y*tileSize), Quaternion.identity);
					nextFloorTile.rotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
					// With tileSize 0.32 the floor sits at y = -0.16 and the ceiling at y = 0.15,
					// 0.01 below half a tile.
					nextFloorTile.position += new Vector3(0f, -1f * tileSize / 2, 0f);
					
					nextFloorTile.transform.parent = floorData.transform;
					
					Transform nextCeilingTile = (Transform) Instantiate(ceilingPrefab, new Vector3(x*tileSize, 0f, y*tileSize), Quaternion.identity);
					nextCeilingTile.rotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
					nextCeilingTile.position += new Vector3(0f, tileSize / 2 - 0.01f, 0f);
					
					nextCeilingTile.transform.parent = ceilingData.transform;

					break;
				case TileType.Wall:
					// Each wall tile gets four sprites, half a tile from its centre on each side:
					// two unrotated on the z sides and two turned 90 degrees on the x sides.
					Transform wall1 = (Transform) Instantiate(wallSpritePrefab, new Vector3(x*tileSize, 0f, y*tileSize + tileSize/2), Quaternion.identity);
					wall1.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					
					wall1.transform.parent = wallSprites.transform;
					
					Transform wall2 = (Transform) Instantiate(wallSpritePrefab, new Vector3(x*tileSize, 0f, y*tileSize - tileSize/2), Quaternion.identity);
					wall2.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					
					wall2.transform.parent = wallSprites.transform;

					Transform wall3 = (Transform) Instantiate(wallSpritePrefab, new Vector3(x*tileSize + tileSize/2, 0f, y*tileSize), Quaternion.identity);
					
					wall3.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
					
					wall3.transform.parent = wallSprites.transform;
					
					
					Transform wall4 = (Transform) Instantiate(wallSpritePrefab, new Vector3(x*tileSize - tileSize/2, 0f, y*tileSize), Quaternion.identity);
					wall4.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
					
					wall4.transform.parent = wallSprites.transform;
					
					break;
				}
			}
		}
	}

	public void generateMaze(int mazeDimension) {

		// Allocated at maxDimension; the reset, the walk and the wall pass cover only the
		// mazeDimension square.
		mazeRoom = new int[maxDimension, maxDimension];
		//reset everything
		for (int y = 0; y < mazeDimension; y++) {
			for (int x = 0; x < mazeDimension; x++) {
				mazeRoom [x, y] = (int)TileType.Space;
			}
		}
				

		// The walk starts at tile (16, 16), the centre of a 32 grid.
		int xPos = 16;
		int yPos = 16;
		//restrict area that can have maybe floor spaces (no floors within 2 grids from a border)
		int minimumBorderOffset = 2;

		int randomDirection;
		int iterationsPerLevel = 256;
		
		//by default, only move in 1 step at a time, to keep the entire map confined
		//to one cluster of contiguous floor.
		int movementUnitsAtOnce = 1;

		//but for the last level, start moving around in two-space increments, to connect
		//gaps that a one-space-increment path could get stuck in.
		int level = PlayerPrefs.GetInt("level", 1);

		// From lastLevel on, the walk takes steps of 2 and keeps 4 tiles from the border, which
		// the extra digging below turns into wider areas.
		if (level >= lastLevel)
		{
			movementUnitsAtOnce = 2;
			minimumBorderOffset = 4;
		}

		// Each of 256 steps picks one of four directions with equal odds; a step blocked by a
		// bound leaves the position unchanged, and that tile is marked floor again.
		for (int f = 0; f < iterationsPerLevel; f++) {
			randomDirection = Random.Range(0, 4);

			switch (randomDirection) {
			case 0:
				// With step 1 and border 2, each axis stays in 2..29 for a 32 grid; with step 2
				// and border 4, the start at 16 keeps positions even, so they stay in 4..28.
				if (xPos > minimumBorderOffset)
					xPos-= movementUnitsAtOnce;
				break;
			case 1:
				if (xPos < mazeDimension - 1 - minimumBorderOffset)
					xPos+= movementUnitsAtOnce;
				break;
			case 2:
				if (yPos > minimumBorderOffset)
					yPos-= movementUnitsAtOnce;
				break;
			case 3:
				if (yPos < mazeDimension - 1 - minimumBorderOffset)
					yPos+= movementUnitsAtOnce;
				break;
			}
			mazeRoom[xPos, yPos] = (int)TileType.Floor;

			// Only the left, upper and lower neighbours are dug, so indices stay in 3..29 and
			// inside the array.
			if (level >= lastLevel) {
				//dig out the neighbouring tiles around each point to allow for 
				//larger spaces
				mazeRoom[xPos-1, yPos] = (int)TileType.Floor;
				mazeRoom[xPos, yPos+1] = (int)TileType.Floor;
				mazeRoom[xPos, yPos-1] = (int)TileType.Floor;
			}
		}
		
		//walls are easy:  just take the outline of the completed node structure
		//and make it a wall.
		for (int f = 0; f < mazeDimension; f++) {
			for (int g = 0; g < mazeDimension; g++) {
				if (mazeRoom[f, g] == (int)TileType.Floor) {
					if (g-1 > 0 && mazeRoom[f, g-1] == (int)TileType.Space) {
						mazeRoom[f, g-1] = (int)TileType.Wall;
					}
					
					if (g+1 < mazeDimension-1 && mazeRoom[f, g+1] == (int)TileType.Space) {
						mazeRoom[f, g+1] = (int)TileType.Wall;
					}
					
					if (f-1 > 0 && mazeRoom[f-1, g] == (int)TileType.Space) {
						mazeRoom[f-1, g] = (int)TileType.Wall;
					}
					
					if (f+1 < mazeDimension-1 && mazeRoom[f+1, g] == (int)TileType.Space) {
						mazeRoom[f+1, g] = (int)TileType.Wall;
					}
				}
			}
		}
	}
}
