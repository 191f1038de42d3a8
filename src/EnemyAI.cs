using UnityEngine;

public class EnemyAI : MonoBehaviour {
	public GameObject masterObject;
	public GameObject enemyMarker;
	private Transform mainCamera;
		
	public GameObject statusText;

	public AudioClip meleeSfx;

	public AudioClip technoWitchPowerupSfx;

	public Sprite normalSprite;
	public Sprite surrenderSprite;

	private PlayerControl pc;

	private EnemyGenerator enemyGenerator;


		
	public string unitName = "Enemy";
	public int currentHealth = 10;
	public int maxHealth = 10;
	public int currentActionPoints = 1;
	public int maxActionPoints = 1;
	public int damage = 4;
	public int willStat = 20;
	
	
	private bool isPoweringUp = true;
	
	public ProjectileBehavior.DamageType damageType;
	
	
	
	private bool hasAttackedPlayer;

	
	public int xIndex;
	public int yIndex;

	public int bullhorned;
	public bool isFallingDown;
	
	
	private int willPowerUps;
	private int apPowerUps;
	private int damagePowerUps;
	
	// Use this for initialization
	void Start () {
		masterObject = GameObject.Find("_MasterObject");
		GameObject cameraObj = GameObject.Find("Main Camera");
		mainCamera = cameraObj.transform;
		pc = GameObject.Find("_Player").GetComponent<PlayerControl>();
		enemyGenerator = masterObject.GetComponent<EnemyGenerator>();

		enemyMarker.renderer.material.color = Color.red;
		if (unitName == "Techno Witch") 
		{
			enemyMarker.renderer.material.color = Color.magenta;
		}
	}
	
	// Update is called once per frame
	void Update () {
		updateStatusText();
		if (isFallingDown == false) {

			//Powering-up techno witch needs to be constantly spinning.
			//Everyone else needs to be facing the player.
			if (unitName == "Techno Witch" && isPoweringUp == true)
			{
				// A powering-up witch only spins; it skips turning to face the camera until
				// setToNotPoweringUp runs.
				transform.Rotate(Vector3.up * Time.deltaTime * 4000);
				return;
			}

			float speed = 3;
			// The step size is equal to speed times frame time.
			float step = speed * Time.deltaTime;
			
			// Rotate our transform a step closer to the target's.
			// .forward is like an arrow pointing outwards from an object in its Z direction,
			// or its 'forward' in this case.  We want to continually point this forward arrow
			// towards the target object.
			
			Vector3 newDirection = mainCamera.position - transform.position;
			Vector3 newForward = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0F);
			transform.rotation = Quaternion.LookRotation(newForward);
		} else {
			float speed = 5;
			// The step size is equal to speed times frame time.
			float step = speed * Time.deltaTime;
			
			// Rotate our transform a step closer to the target's.
			// .forward is like an arrow pointing outwards from an object in its Z direction,
			// or its 'forward' in this case.  We want to continually point this forward arrow
			// towards the target object.
			
			Vector3 newDirection = transform.position - mainCamera.position;
			Vector3 newForward = Vector3.RotateTowards(transform.forward, newDirection, step, 0.0F);
			transform.rotation = Quaternion.LookRotation(newForward);
			// While dying it turns away from the camera and sinks until Destroy removes it 0.3 s
			// later.
			transform.position = Vector3.Lerp(gameObject.transform.position, gameObject.transform.position + new Vector3(0f, -0.16f, 0f), step/2);
		}
	}
	
	public void OnTriggerEnter(Collider projectile) {
		ProjectileBehavior pb = projectile.GetComponent<ProjectileBehavior>();
		
		if (pb != null) {
			// A penetrating shot keeps going and may hit more enemies, so it only plays an impact
			// sound here.
			if (pc.isPenetratingShot == false) {
				Destroy(projectile.gameObject);
			} else {
				pc.audio.PlayOneShot(pc.getRandomBulletImpactSfx());	
			}
			// Guards against extra hits in the 0.3 s before the delayed Destroy, so a kill is
			// never granted twice.
			if (currentHealth <= 0) {
				return;
			}
			currentHealth -= pc.damage;
			if (currentHealth <= 0) {
				// Killing a surrendered enemy that never attacked raises every enemy's Will by 10,
				// which makes bullhorns fail more often.
				if (bullhorned > 0 && hasAttackedPlayer == false)
				{
					pc.setLastLogMessage("Perps gain Will from your execution of one of their own!");
					enemyGenerator.boostEnemyWill();
				}
				
				if (bullhorned > 0 && hasAttackedPlayer == true)
				{
					pc.setLastLogMessage("Sentence carried out - ammo refilled!");
					pc.refillAmmo();
				}
			
				pc.grantKill(unitName);

				
				isFallingDown = true;
				// Removed from the list now so spawn, turn and collision checks ignore it while
				// the body is still shown.
				masterObject.GetComponent<EnemyGenerator>().enemyList.Remove(gameObject);
				Destroy(gameObject, 0.3f);
				
			}
		}
	}
	
	public void setTilePosition(int xIndex, int yIndex) {
		this.xIndex = xIndex;
		this.yIndex = yIndex;
		
		gameObject.transform.position = new Vector3(this.xIndex * DungeonGenerator.tileSize, 
		                                            0f, this.yIndex * DungeonGenerator.tileSize);
	}

	public void takeTurn() {
		// A surrendered enemy does nothing but count down; the sprite reverts when it reaches
		// zero.
		if (bullhorned > 0) {
			bullhorned--;
			if (bullhorned <= 0) {
				bullhorned = 0;
				GetComponent<SpriteRenderer>().sprite = normalSprite;
			}
			return;
		}

		if (unitName == "Techno Witch")
		{
			// Rolls 0 to 5: 0-2 each give a powerup and use up the whole turn, 3-5 fall through to
			// normal chasing.
			int randomPowerup = Random.Range(0, 6);

			switch (randomPowerup)
			{
			case 0:
				willStat+=10;
				willPowerUps ++;
				break;
			case 1:
				currentActionPoints++;
				apPowerUps ++;
				break;
			case 2:
				damage++;
				damagePowerUps++;
				break;
			}

			if (randomPowerup < 3)
			{
				setToPoweringUp();
				Invoke("setToNotPoweringUp", 0.5f);
				return;
			}
		}

		int nextX = xIndex;
		int nextY = yIndex;
		float dist = 0f;
		// Greedy step: takes the neighbour floor tile that gets closest to the player by
		// straight-line distance; if none is closer it stays put.
		float bestDist = Vector2.Distance(new Vector2(pc.xIndex, pc.yIndex), new Vector2(xIndex, yIndex));
		
		//check if open to the north or south
		if (yIndex-1 > 0 && DungeonGenerator.mazeRoom[xIndex, yIndex-1] == (int)DungeonGenerator.TileType.Floor) {
			dist = Vector2.Distance(new Vector2(pc.xIndex, pc.yIndex), new Vector2(xIndex, yIndex-1));
			if (dist < bestDist) {
				bestDist = dist;
				nextX = xIndex;
				nextY = yIndex-1;
			}
		}
		
		if (yIndex+1 < DungeonGenerator.maxDimension-1 && DungeonGenerator.mazeRoom[xIndex, yIndex+1] == (int)DungeonGenerator.TileType.Floor) {
			dist = Vector2.Distance(new Vector2(pc.xIndex, pc.yIndex), new Vector2(xIndex, yIndex+1));
			if (dist < bestDist) {
				bestDist = dist;
				nextX = xIndex;
				nextY = yIndex+1;
			}
		}
		
		//same with east and west
		if (xIndex-1 > 0 && DungeonGenerator.mazeRoom[xIndex-1, yIndex] == (int)DungeonGenerator.TileType.Floor) {
			dist = Vector2.Distance(new Vector2(pc.xIndex, pc.yIndex), new Vector2(xIndex-1, yIndex));
			if (dist < bestDist) {
				bestDist = dist;
				nextX = xIndex-1;
				nextY = yIndex;
			}
		}
		
		if (xIndex+1 < DungeonGenerator.maxDimension-1 && DungeonGenerator.mazeRoom[xIndex+1, yIndex] == (int)DungeonGenerator.TileType.Floor) {
			dist = Vector2.Distance(new Vector2(pc.xIndex, pc.yIndex), new Vector2(xIndex+1, yIndex));
			if (dist < bestDist) {
				bestDist = dist;
				nextX = xIndex+1;
				nextY = yIndex;
			}
		}
		
		if (enemyGenerator.isTileClearOfUnits(nextX, nextY)) {
			// Moving onto the player's tile is an attack instead of a move; the player's tile
			// counts as clear because only enemies are checked.
			if (nextX == pc.xIndex && nextY == pc.yIndex) {
				//player attack
				hasAttackedPlayer = true;
				pc.takeDamage(damage, damageType, unitName == "Thief");
				audio.PlayOneShot(meleeSfx);
			} else {
				//move to next space
				setTilePosition(nextX, nextY);
			}
		}
	}

	public void updateStatusText()
	{
		TextMesh theTextMesh = statusText.GetComponent<TextMesh>();

		theTextMesh.text = string.Empty;


		if (bullhorned > 0)
		{
			// The display shows bullhorned-1, so a value of 2 shows "1 turn".
			string turnOrTurns = bullhorned == 2 ? "turn" : "turns"; 
			if (unitName == "Techno Witch")
			{
				theTextMesh.text += "Stunned for " + (bullhorned-1) + " " + turnOrTurns + "\nCan't arrest Techno Witch!";
			}
			else 
			{
				theTextMesh.text += "Surrendering for " + (bullhorned-1) + " " + turnOrTurns + "\nArresting perps restores health.";
			}
		}

		

		if (hasAttackedPlayer)
		{
			theTextMesh.text += "\n\nAssault: Sentence is death.\nBullhorn + kill to confiscate ammo.";
		}

		
		if (unitName == "Techno Witch")
		{
		
			theTextMesh.text +=  "\nTechno Witch Powerups:\n" + 
			"+" + (willPowerUps * 10) + " Will\n" +
			"+" + apPowerUps + " AP\n" +
			"+" + damagePowerUps + " Damage";
		}

		if (theTextMesh.text != string.Empty){
			//start the status text above the enemy.

			statusText.transform.position = new Vector3(xIndex*DungeonGenerator.tileSize, 
			                                            .08f, 
			                                            yIndex*DungeonGenerator.tileSize);
			
			statusText.transform.Translate(statusText.transform.forward * -0.1f);


			float speed = 5;
			// The step size is equal to speed times frame time.
			float step = speed * Time.deltaTime;
			
			Vector3 newDirection = statusText.transform.position - mainCamera.position;
			Vector3 newForward = Vector3.RotateTowards(statusText.transform.forward, newDirection, step, 0.0F);
			
			
			float angle = Quaternion.Angle(statusText.transform.rotation, Quaternion.LookRotation(newForward));
			// Skips the update when the angle is exactly 180, the case where the text would flip
			// to face straight away.
			if (angle != 180)
			{
				statusText.transform.rotation = Quaternion.LookRotation(newForward);
			}
			
			
			//If you're facing up on the map, then make it bump over 0.2 so you can read it better.
			if (pc.playerFacing == PlayerControl.Direction.North)
			{
				statusText.transform.Translate(statusText.transform.forward * 0.2f);
			}
		}
	}
	
	public bool isWillRollSucceed() {
		// Succeeds when a 1-100 roll is above willStat, so Will 20 gives an 80% chance and Will
		// 100 or more never succeeds.
		if (Random.Range (1, 101) > willStat) {
			return true;
		}
		return false;
	}
	
	public bool isBullhornSubmit(int voiceStat) {
		if (isWillRollSucceed()) {
			// The upper bound is exclusive: voiceStat 2 adds 3 to 5 turns, and it adds to any
			// remaining turns.
			bullhorned += Random.Range(3, 4 + voiceStat);
			
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			sr.sprite = surrenderSprite;
		}
		// Returns true for an enemy that is already surrendered even if this roll failed.
		if (bullhorned > 0) {
			return true;
		}
		return false;
	}

	private void setToPoweringUp()
	{
		isPoweringUp = true;
		pc.audio.PlayOneShot(technoWitchPowerupSfx);
	}

	private void setToNotPoweringUp()
	{
		isPoweringUp = false;
	}
}
