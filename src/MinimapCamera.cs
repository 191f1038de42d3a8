/*
 * Keeps an overhead minimap camera and its markers in line with the level: setMinimapCamera puts
 * the camera just above a target, puts the green player marker there, places the yellow elevator
 * marker and turns the camera by the player's facing. setEnemyMarkers moves each enemy's marker
 * over that enemy. OnGUI prints the current facing name at the top of the camera's viewport,
 * reading it from the object named "_Player".
 */
using UnityEngine;

public class MinimapCamera : MonoBehaviour
{
	public GameObject masterObject;
	public Transform target;
	public Transform playerMarker;
	public Transform elevatorMarker;
	/// <summary>
	/// World height of the camera and elevator marker above the floor.
	/// </summary>
	float cameraHeight = 0.35f;
	public Font customFont;
	
	public void setMinimapCamera(PlayerControl.Direction facing, int xIndex, int yIndex)
	{
		this.transform.position = target.position + new Vector3(0f, cameraHeight, 0f);
		playerMarker.position = transform.position;
		playerMarker.renderer.material.color = Color.green;
		
		setElevatorMarker();
		
		// Pitch 90 looks straight down; the yaw chosen per facing turns the map with the player.
		switch(facing)
		{
		case PlayerControl.Direction.North:
			this.transform.rotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
			break;
		case PlayerControl.Direction.South:
			this.transform.rotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
			break;
		case PlayerControl.Direction.East:
			this.transform.rotation = Quaternion.Euler(new Vector3(90f, 270f, 0f));
			break;
		case PlayerControl.Direction.West:
			this.transform.rotation = Quaternion.Euler(new Vector3(90f, 90f, 0f));
			break;
		}
		
	}
	
	public void setElevatorMarker()
	{
		DungeonGenerator dg = masterObject.GetComponent<DungeonGenerator>();
		// Grid indices become world positions by scaling with tileSize, so index 3 lands three
		// tile widths from the origin.
		elevatorMarker.position = new Vector3(dg.elevatorXIndex * DungeonGenerator.tileSize, cameraHeight, dg.elevatorYIndex * DungeonGenerator.tileSize);
		elevatorMarker.renderer.material.color = Color.yellow;
	}
	
	public void setEnemyMarkers()
	{		
		for(int i = 0;i < masterObject.GetComponent<EnemyGenerator>().enemyList.Count;++i)
		{
			GameObject eGO = masterObject.GetComponent<EnemyGenerator>().enemyList[i];
			EnemyAI eAi = eGO.GetComponent<EnemyAI>();
			// Raised to 1.4 times the camera height (0.49 units) above the enemy, and the rotation
			// is reset so the marker keeps a fixed orientation.
			eAi.enemyMarker.transform.position = eGO.transform.position + new Vector3(0f, cameraHeight * 1.4f, 0f);
			eAi.enemyMarker.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
	}
	
	public void OnGUI()
	{
		// Draw cardinal direction on screen
		GUI.matrix = Matrix4x4.TRS( new Vector3(0,0,0), Quaternion.identity, new Vector3(1,1,1));
		
		GUIStyle newStyle = new GUIStyle();
		newStyle.font = customFont;

		newStyle.fontSize = 16;
		newStyle.normal.textColor = Color.yellow;
		
		// Determine placement of cardinal direction based on what direction player is facing
		float x = 0f; float y = 0f;
		PlayerControl.Direction d = GameObject.Find("_Player").GetComponent<PlayerControl>().playerFacing;
		
		switch (d)
		{
		case PlayerControl.Direction.North:
			x = -22; y = 0f;
			break;
		case PlayerControl.Direction.South:
			x = -22; y = 0f;
			break;
		case PlayerControl.Direction.East:
			x = -16; y = 0f;
			break;
		case PlayerControl.Direction.West:
			x = -18; y = 0f;
			break;
		}
		
		// Centred over the viewport's horizontal middle at the top of the screen; the
		// per-direction offsets above shift the label left by about half the width of each
		// direction name.
		GUI.Label(new Rect(gameObject.camera.pixelRect.x + gameObject.camera.pixelRect.width /2.0f + x, y, gameObject.camera.pixelRect.width, gameObject.camera.pixelRect.height),
					d + "", newStyle);
		
	}
}
