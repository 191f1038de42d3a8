/*
 * Drives the game from the console. The static constructor registers two scene builders, "menu" as
 * scene 0 and "main" as scene 1, which create objects and placeholder assets the way the editor
 * would. Main points the prefs at a text file, loads scene 0, and then passes each typed line to
 * step. Each step applies the line's input and runs thirty frames of 1/30 s. It then prints every
 * label and texture name the last frame drew, followed by "--".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The host's part: builds the two scenes as the editor would have set them up, then runs the
// game a second of frames for each typed line.
public static class Program
{
	static Program()
	{
		// Registration order sets the scene numbers, so LoadLevel(0) builds the menu, while
		// LoadLevel("main") looks up index 1 by name.
		Host.registerScene("menu", buildMenu);
		Host.registerScene("main", buildMain);
	}

	public static void Main()
	{
		Host.setPrefsFile("playerprefs.txt");
		start();
		string line;
		// Stops when the game quits or input ends (ReadLine gives null).
		while (Host.quit == false && (line = Console.ReadLine()) != null) {
			step(line);
		}
		// the end of input closes the window
		if (Host.quit == false) {
			Application.Quit();
		}
	}

	// loads the menu
	public static void start()
	{
		Host.quit = false;
		// LoadLevel only records the pending scene. This zero-time frame builds it at the frame's
		// end, so the menu's Start first runs in the first step's frames.
		Application.LoadLevel(0);
		Host.runFrame(0f);
	}

	// one typed line: buttons or keys held for a frame, "point NAME", "click" or "map"; then a
	// second of frames, and what the last one drew
	public static void step(string line)
	{
		// RemoveEmptyEntries lets words be separated by several spaces. A blank line presses
		// nothing but still runs the frames.
		string[] words = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "point") {
			// An unknown name gives null from Find, and then point only sends OnMouseExit to the
			// previous target.
			Host.point(GameObject.Find(words[1]));
		} else if (line.Trim() == "click") {
			Host.click();
		} else if (line.Trim() == "map") {
			// The menu scene's master has no DungeonGenerator, so there GetComponent gives null
			// and "map" prints nothing.
			DungeonGenerator dg = GameObject.Find("_MasterObject").GetComponent<DungeonGenerator>();
			if (dg != null) {
				dg.printDungeon();
			}
		} else {
			foreach (string word in words) {
				// A press lasts only the next frame, so the button is down in the first of the
				// thirty frames and up in the rest.
				Host.press(word);
			}
		}

		// Thirty frames of 1/30 s is one second of game time, cut short if a frame quits.
		for (int i = 0; i < 30 && Host.quit == false; i++) {
			Host.runFrame(1f / 30f);
		}
		// The host clears drawn before each frame's OnGUI, so only the last frame's drawing is
		// printed.
		foreach (KeyValuePair<string, Rect> d in Host.drawn) {
			Console.WriteLine(d.Key);
		}
		Console.WriteLine("--");
	}

	/// <summary>
	/// A placeholder asset known only by its name. That name is what GUI.DrawTexture records.
	/// </summary>
	static T asset<T>(string name) where T : UnityEngine.Object, new()
	{
		T a = new T();
		a.name = name;
		return a;
	}

	static void buildMenu()
	{
		// Both scenes name their master "_MasterObject", which step's "map" looks up.
		GameObject master = new GameObject("_MasterObject");
		master.AddComponent<AudioSource>();
		MainMenu menu = master.AddComponent<MainMenu>();
		menu.customFont = asset<Font>("font");
		menu.logoTexture = asset<Texture>("logo");
		menu.menuStartTexture = asset<Texture>("menuStart");
		menu.menuQuitTexture = asset<Texture>("menuQuit");
		menu.mainMenuBlip = asset<AudioClip>("blip");
		addMusic(master);
		master.AddComponent<ApplicationControl>();

		StartButton start = new GameObject("StartButton").AddComponent<StartButton>();
		start.masterObject = master;
		start.menuArrowTexture = asset<Texture>("menuArrow");
		start.gameObject.AddComponent<Collider>();
		QuitButton quit = new GameObject("QuitButton").AddComponent<QuitButton>();
		quit.masterObject = master;
		quit.menuArrowTexture = asset<Texture>("menuArrow");
		quit.gameObject.AddComponent<Collider>();
	}

	static void addMusic(GameObject master)
	{
		MusicManager music = master.AddComponent<MusicManager>();
		music.mainMenuMusic = asset<AudioClip>("mainMenuMusic");
		music.lowLevelMusic = asset<AudioClip>("lowLevelMusic");
	}

	static void buildMain()
	{
		GameObject master = new GameObject("_MasterObject");
		master.AddComponent<AudioSource>();
		DungeonGenerator dg = master.AddComponent<DungeonGenerator>();
		// Host.prefab marks these objects as prefabs, so they get no messages, and Find does not
		// see them until DungeonGenerator instantiates copies.
		dg.wallSpritePrefab = Host.prefab("wall").transform;
		dg.floor1Prefab = Host.prefab("floor1").transform;
		dg.floor2Prefab = Host.prefab("floor2").transform;
		dg.floor3Prefab = Host.prefab("floor3").transform;
		dg.gratePrefab = Host.prefab("grate").transform;
		dg.elevatorPrefab = Host.prefab("elevator").transform;
		dg.ceilingPrefab = Host.prefab("ceiling").transform;
		dg.spacePrefab = Host.prefab("space").transform;
		dg.useElevator = asset<AudioClip>("useElevator");

		GameObject player = new GameObject("_Player");
		player.AddComponent<AudioSource>();
		PlayerControl pc = player.AddComponent<PlayerControl>();
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		pc.cameraBehavior = mainCamera.AddComponent<CameraBehavior>();
		// The parent setter keeps the world position. Both objects are at the origin, so the
		// camera sits on the player and turns with it.
		mainCamera.transform.parent = player.transform;

		GameObject minimap = new GameObject("_MinimapCamera");
		Camera minimapCamera = minimap.AddComponent<Camera>();
		// With this host's 800-pixel screen width, the rect starts at x 608 and is a 192-pixel
		// square at the right edge.
		minimapCamera.pixelRect = new Rect(Screen.width - 192, 0, 192, 192);
		MinimapCamera mc = minimap.AddComponent<MinimapCamera>();
		mc.masterObject = master;
		mc.target = player.transform;
		mc.playerMarker = marker("_PlayerMarker").transform;
		mc.elevatorMarker = marker("_ElevatorMarker").transform;
		mc.customFont = asset<Font>("font");

		EnemyGenerator eGen = master.AddComponent<EnemyGenerator>();
		eGen.masterObject = master;
		eGen.minimapCamera = minimapCamera;
		eGen.gangMemberPrefab = enemy("Gang Member");
		eGen.enforcerPrefab = enemy("Enforcer");
		eGen.thiefPrefab = enemy("Thief");
		eGen.technoWitchPrefab = enemy("Techno Witch");
		// Only the Techno Witch's prefab is switched to Energy damage. The other three keep the
		// damageType that EnemyAI starts with.
		eGen.technoWitchPrefab.GetComponent<EnemyAI>().damageType = ProjectileBehavior.DamageType.Energy;
		master.AddComponent<ApplicationControl>();
		addMusic(master);

		pc.masterObject = master;
		pc.minimapCamera = mc;
		pc.customFont = asset<Font>("font");
		pc.revolverSfx = asset<AudioClip>("revolver");
		pc.shotgunSfx = asset<AudioClip>("shotgun");
		pc.bulletImpactSfx = new AudioClip[] {asset<AudioClip>("impact1"), asset<AudioClip>("impact2")};
		// The Rigidbody lets the host move each copy by its velocity every frame. The Collider
		// makes the host report overlaps as OnTriggerEnter.
		GameObject projectile = Host.prefab("projectile");
		projectile.AddComponent<ProjectileBehavior>();
		projectile.AddComponent<Collider>();
		projectile.AddComponent<Rigidbody>();
		pc.projectilePrefab = projectile.transform;
	}

	static GameObject marker(string name)
	{
		GameObject m = new GameObject(name);
		m.AddComponent<Renderer>();
		return m;
	}

	static GameObject enemy(string unitName)
	{
		// The marker and status text are parented to this prefab, so they stay out of the scene
		// with it. Instantiate copies them and points the copy's enemyMarker and statusText fields
		// at the copies.
		GameObject e = Host.prefab(unitName);
		EnemyAI ai = e.AddComponent<EnemyAI>();
		ai.unitName = unitName;
		ai.normalSprite = asset<Sprite>(unitName);
		ai.surrenderSprite = asset<Sprite>(unitName + " surrendering");
		ai.meleeSfx = asset<AudioClip>("melee");
		ai.technoWitchPowerupSfx = asset<AudioClip>("powerup");
		e.AddComponent<SpriteRenderer>().sprite = ai.normalSprite;
		// A larger radius than the 0.05 default.
		e.AddComponent<Collider>().radius = 0.1f;
		e.AddComponent<AudioSource>();
		ai.enemyMarker = marker("enemyMarker");
		ai.enemyMarker.transform.parent = e.transform;
		ai.statusText = new GameObject("statusText");
		ai.statusText.AddComponent<TextMesh>();
		ai.statusText.transform.parent = e.transform;
		return e;
	}
}
