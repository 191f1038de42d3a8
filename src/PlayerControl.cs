/*
 * Runs the player's turn-based moves on the tile grid. Update takes at most one action per frame.
 * Moving, firing and the bullhorn each spend an action point, and spending one gives the enemies a
 * turn through EnemyGenerator. The player's tile is kept in xIndex and yIndex, and setTilePosition
 * syncs the transform and the minimap with it. The level number lives in PlayerPrefs: the elevator
 * raises it and reloads "main", or ends the run on the last level. Death records a loss and
 * returns to the menu three seconds later.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	public enum Direction
	{
		North,
		South,
		East,
		West
	}

	public GameObject masterObject;
	public MinimapCamera minimapCamera;
	public CameraBehavior cameraBehavior;
	public Transform projectilePrefab;
	public Font customFont;

	public AudioClip revolverSfx;
	public AudioClip shotgunSfx;
	public AudioClip[] bulletImpactSfx;

	/// <summary>
	/// Its int value indexes xSteps, ySteps and facingAngles, so the enum's order must match those
	/// arrays.
	/// </summary>
	public Direction playerFacing = Direction.North;
	/// <summary>
	/// move and fire read these as the current tile. setTilePosition writes them together with the
	/// transform.
	/// </summary>
	public int xIndex;
	public int yIndex;

	/// <summary>
	/// At or below zero the player counts as dead, and both Update and takeDamage then do nothing.
	/// </summary>
	public int currentHealth = 20;
	public int maxHealth = 20;
	public int currentAmmo = 12;
	public int maxAmmo = 12;
	public int currentActionPoints = 2;
	public int maxActionPoints = 2;
	public int revolverDamage = 5;
	public int shotgunDamage = 10;
	public int voiceStat = 2;
	public float projectileSpeed = 3.2f;

	// set for each shot; EnemyAI reads them when the projectile hits
	public int damage;
	public bool isPenetratingShot;

	public int kills;
	/// <summary>
	/// Read from prefs in Start (default 1). useElevator saves level + 1 before reloading "main".
	/// </summary>
	private int level;
	private string lastLogMessage = string.Empty;

	// Indexed by Direction: the step on the map and the turn of the view. North is y - 1,
	// East x - 1, as the minimap's rotations have it.
	private static int[] xSteps = {0, 0, -1, 1};
	private static int[] ySteps = {-1, 1, 0, 0};
	/// <summary>
	/// Yaw in degrees. East's 270 turns forward (0,0,1) into (-1,0,0), which is the x - 1 step, and
	/// North's 180 faces -z, which is the y - 1 step, since z = y * tileSize.
	/// </summary>
	private static float[] facingAngles = {180f, 0f, 270f, 90f};
	// a right turn goes North, East, South, West
	private static Direction[] clockwise = {Direction.North, Direction.East, Direction.South, Direction.West};

	// Use this for initialization
	void Start () {
		level = PlayerPrefs.GetInt("level", 1);
	}

	// Update is called once per frame
	void Update () {
		// no more input once dead
		if (currentHealth <= 0) {
			return;
		}

		// The else-if chain takes one action per frame; if several buttons are down, the first in
		// this order wins.
		if (Input.GetButtonDown("Forward")) {
			move(1);
		} else if (Input.GetButtonDown("Backward")) {
			move(-1);
		} else if (Input.GetButtonDown("TurnLeft")) {
			turn(3);
		} else if (Input.GetButtonDown("TurnRight")) {
			turn(1);
		} else if (Input.GetButtonDown("Fire")) {
			fire(false);
		} else if (Input.GetButtonDown("AltFire")) {
			fire(true);
		} else if (Input.GetButtonDown("Bullhorn")) {
			// The point is spent even when no perp surrenders.
			int surrendered = masterObject.GetComponent<EnemyGenerator>().bullhornEnemies(voiceStat);
			setLastLogMessage(surrendered + (surrendered == 1 ? " perp surrenders!" : " perps surrender!"));
			spendActionPoint();
		}
	}

	public void setTilePosition(int x, int y) {
		xIndex = x;
		yIndex = y;
		// Tile indices are scaled by tileSize, and the grid's y becomes world z.
		transform.position = new Vector3(x * DungeonGenerator.tileSize, 0f, y * DungeonGenerator.tileSize);
		transform.rotation = Quaternion.Euler(new Vector3(0f, facingAngles[(int)playerFacing], 0f));
		minimapCamera.setMinimapCamera(playerFacing, x, y);
	}

	// quarterTurns clockwise: 1 turns right, 3 turns left
	private void turn(int quarterTurns) {
		int i = System.Array.IndexOf(clockwise, playerFacing);
		playerFacing = clockwise[(i + quarterTurns) % 4];
		// Turning reuses setTilePosition to reset the rotation. It spends no action point, so
		// enemies don't act.
		setTilePosition(xIndex, yIndex);
	}

	// steps one tile along (1) or against (-1) the facing
	private void move(int step) {
		// step -1 walks backward without turning. Facing North at (5,5), Forward goes to (5,4) and
		// Backward to (5,6).
		int x = xIndex + xSteps[(int)playerFacing] * step;
		int y = yIndex + ySteps[(int)playerFacing] * step;
		EnemyGenerator eGen = masterObject.GetComponent<EnemyGenerator>();
		DungeonGenerator dg = masterObject.GetComponent<DungeonGenerator>();

		// Only Floor tiles can be entered, so the elevator check below is reached only if mazeRoom
		// marks the elevator's tile as Floor.
		if (DungeonGenerator.mazeRoom[x, y] != (int)DungeonGenerator.TileType.Floor) {
			return;
		}
		// only a surrendered perp gives way, and is arrested
		if (eGen.isTileClearOfUnits(x, y) == false) {
			// An occupied tile is entered only when canTouchEnemy allows it. Entering it restores
			// full health.
			if (eGen.canTouchEnemy(x, y) == false) {
				return;
			}
			currentHealth = maxHealth;
			setLastLogMessage("Perp arrested - health restored!");
		}

		// The player moves before the elevator check, so they stand on the elevator even when it
		// refuses to move.
		setTilePosition(x, y);
		// When the elevator leaves, no point is spent and the enemies get no turn.
		if (x == dg.elevatorXIndex && y == dg.elevatorYIndex && useElevator(dg, eGen)) {
			return;
		}
		spendActionPoint();
	}

	// true when the elevator leaves the level
	private bool useElevator(DungeonGenerator dg, EnemyGenerator eGen) {
		// Below the last level, the level is saved one higher and "main" is rebuilt. With level 1
		// and lastLevel 3, the new scene's Start reads 2.
		if (level < dg.lastLevel) {
			PlayerPrefs.SetInt("level", level + 1);
			Application.LoadLevel("main");
			return true;
		}
		if (eGen.hasTechnoWitch()) {
			setLastLogMessage("The elevator won't move while the Techno Witch lives!");
			// The move still goes on to spend an action point.
			return false;
		}
		PlayerPrefs.SetInt("victories", PlayerPrefs.GetInt("victories", 0) + 1);
		dg.gameInProgress = false;
		ApplicationControl.persistSaveData();
		// On the last level with no Techno Witch left, the run counts as a victory and play
		// returns to scene 0, the menu.
		Application.LoadLevel(0);
		return true;
	}

	// the revolver's shot goes through enemies, the shotgun's hits harder and stops
	private void fire(bool isShotgun) {
		// An empty gun spends no point, so the enemies don't act.
		if (currentAmmo <= 0) {
			setLastLogMessage("Out of ammo!");
			return;
		}
		currentAmmo--;
		damage = isShotgun ? shotgunDamage : revolverDamage;
		isPenetratingShot = !isShotgun;

		Transform shot = (Transform) Instantiate(projectilePrefab, transform.position, transform.rotation);
		// Instantiate returns the copy's Transform, which is launched along the player's facing.
		shot.rigidbody.velocity = transform.forward * projectileSpeed;
		// the shot flies until the next wall
		int range = 1;
		// The loop counts tiles until the first non-Floor one. With Floor one and two tiles ahead
		// and a wall at three, range ends at 3.
		while (DungeonGenerator.mazeRoom[xIndex + xSteps[(int)playerFacing] * range, yIndex + ySteps[(int)playerFacing] * range] == (int)DungeonGenerator.TileType.Floor) {
			range++;
		}
		// The lifetime is (range - 0.5) tiles at projectileSpeed, so with range 3 the shot travels
		// 2.5 tiles and stops at the wall tile's near edge.
		Destroy(shot.gameObject, (range - 0.5f) * DungeonGenerator.tileSize / projectileSpeed);

		if (isShotgun) {
			audio.PlayOneShot(shotgunSfx);
			cameraBehavior.startShotgunFireCameraShake();
		} else {
			audio.PlayOneShot(revolverSfx);
			cameraBehavior.startRevolverFireCameraShake();
		}
		spendActionPoint();
	}

	// Enemies act with the points the player had before spending one; after the last one the
	// points start again.
	private void spendActionPoint() {
		// Enemies get the points the player held before this spend. Starting at 2, they act with
		// 2, then with 1, and then the count resets to 2.
		masterObject.GetComponent<EnemyGenerator>().enemyTurn(currentActionPoints);
		currentActionPoints--;
		if (currentActionPoints <= 0) {
			currentActionPoints = maxActionPoints;
		}
	}

	public void takeDamage(int damage, ProjectileBehavior.DamageType damageType, bool isThief) {
		// Hits on a dead player are ignored, so the death steps below run only once.
		if (currentHealth <= 0) {
			return;
		}
		currentHealth -= damage;
		setLastLogMessage("Hit for " + damage + " " + damageType + " damage!");
		// A thief takes a round only if one is left, and its note is added to the hit message.
		if (isThief && currentAmmo > 0) {
			currentAmmo--;
			setLastLogMessage(lastLogMessage + " A round was stolen!");
		}

		if (currentHealth > 0) {
			cameraBehavior.startDamageCameraShake();
			return;
		}
		// Health is clamped to zero so the HUD never shows a negative value.
		currentHealth = 0;
		masterObject.GetComponent<DungeonGenerator>().gameInProgress = false;
		PlayerPrefs.SetInt("deaths", PlayerPrefs.GetInt("deaths", 0) + 1);
		ApplicationControl.persistSaveData();
		cameraBehavior.startDeathCameraShake();
		setLastLogMessage("You have died.");
		// The call is made by name after 3 seconds. Until then Update ignores input, because
		// health is zero.
		Invoke("returnToMenu", 3f);
	}

	private void returnToMenu() {
		Application.LoadLevel(0);
	}

	public void refillAmmo() {
		currentAmmo = maxAmmo;
	}

	public void grantKill(string unitName) {
		// unitName is not used; every kill counts the same.
		kills++;
	}

	public void setLastLogMessage(string text) {
		lastLogMessage = text;
	}

	public AudioClip getRandomBulletImpactSfx() {
		// Random.Range leaves out the upper bound, so any element can be picked.
		return bulletImpactSfx[Random.Range(0, bulletImpactSfx.Length)];
	}

	public void OnGUI() {
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));

		GUIStyle newStyle = new GUIStyle();
		newStyle.font = customFont;
		newStyle.fontSize = 16;
		newStyle.normal.textColor = Color.green;
		// Measured from the bottom: on a 600-pixel screen, health is at y 536, ammo at 560, and
		// the log at 504.
		GUI.Label(new Rect(16, Screen.height - 64, 128, 32), "Health: " + currentHealth + "/" + maxHealth, newStyle);
		GUI.Label(new Rect(16, Screen.height - 40, 128, 32), "Ammo: " + currentAmmo + "/" + maxAmmo, newStyle);
		GUI.Label(new Rect(16, 16, 128, 32), "Level: " + level, newStyle);

		newStyle.normal.textColor = Color.yellow;
		GUI.Label(new Rect(16, Screen.height - 96, 512, 32), lastLogMessage, newStyle);
	}
}
