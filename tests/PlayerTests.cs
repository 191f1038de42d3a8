/*
 * Tests the player's moves, shots, arrests, elevator rides, death, camera shakes and HUD. Each
 * test uses a room from Game.room, with the player starting on its first tile facing North. Inputs
 * go through Program.step; pc reads the player and at checks its grid indexes.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static PlayerControl pc { get { return Game.player; } }

	static void at(int x, int y)
	{
		Assert.Equal(x, pc.xIndex);
		Assert.Equal(y, pc.yIndex);
	}

	[Fact]
	public void thePlayerMovesAndTurnsOnTheGridWithTheMinimap()
	{
		Game.level("move", 1, 1);
		Game.room(5, 10, 5, 9, 6, 9);
		Program.step("Forward");
		at(5, 9);
		// (5,8) is wall, so the second Forward leaves the player in place.
		Program.step("Forward");
		at(5, 9);
		Program.step("TurnLeft");
		Assert.True(Game.drew("West"));
		Transform minimap = GameObject.Find("_MinimapCamera").transform;
		Assert.InRange(Quaternion.Angle(Quaternion.Euler(new Vector3(90f, 90f, 0f)), minimap.rotation), 0f, 0.1f);

		Game.enemy(Game.enemies.gangMemberPrefab, 6, 9);
		Program.step("Forward");
		at(5, 9);
		Program.step("TurnRight");
		Assert.True(Game.drew("North"));
		// Facing North again, Backward takes the player back to (5,10), and the minimap follows on
		// z.
		Program.step("Backward");
		at(5, 10);
		Assert.Equal(pc.transform.position.z, minimap.position.z, 4);
	}

	[Fact]
	public void shotsHurtAndKillEnemiesAndNeedAmmo()
	{
		Game.level("shoot", 1, 1);
		Game.room(5, 10, 5, 9, 5, 8, 5, 7);
		EnemyAI near = Game.enemy(Game.enemies.gangMemberPrefab, 5, 8);
		EnemyAI far = Game.enemy(Game.enemies.gangMemberPrefab, 5, 7);
		// the revolver goes through both
		Program.step("Fire");
		// Both gang members drop to 5 health, and one of the 12 rounds is spent.
		Assert.Equal(5, near.currentHealth);
		Assert.Equal(5, far.currentHealth);
		Assert.StartsWith("impact", pc.audio.lastPlayed.name);
		Assert.Equal(11, pc.currentAmmo);

		// both step closer first, then the shotgun stops at the nearer one and kills it
		Program.step("AltFire");
		// A destroyed Unity object compares equal to null, which is how the kill shows here.
		Assert.True(near == null);
		Assert.Equal(5, far.currentHealth);
		Assert.Equal(new GameObject[] {far.gameObject}, Game.enemies.enemyList.ToArray());
		Assert.Equal(1, pc.kills);

		pc.currentAmmo = 0;
		Program.step("Fire");
		Assert.True(Game.drew("Out of ammo!"));
		Assert.Null(GameObject.Find("projectile"));
		Assert.Equal(5, far.currentHealth);
	}

	[Fact]
	public void steppingIntoASurrenderedPerpArrestsItButNeverTheTechnoWitch()
	{
		Game.level("arrest", 1, 1);
		Game.room(5, 10, 5, 9);
		EnemyAI perp = Game.enemy(Game.enemies.gangMemberPrefab, 5, 9);
		// A bullhorned count above zero marks the perp as surrendered, so walking into it removes
		// it and heals the player from 5 back to 20.
		perp.bullhorned = 3;
		pc.currentHealth = 5;
		Program.step("Forward");
		Assert.Empty(Game.enemies.enemyList);
		Assert.True(perp == null);
		Assert.Equal(20, pc.currentHealth);

		Game.room(5, 10, 5, 9);
		EnemyAI witch = Game.enemy(Game.enemies.technoWitchPrefab, 5, 9);
		witch.bullhorned = 3;
		Program.step("Forward");
		// The surrendered witch stays in the list and blocks the step.
		at(5, 10);
		Assert.Single(Game.enemies.enemyList);
	}

	[Fact]
	public void theElevatorGoesDownAndFromTheLastLevelOnlyWithoutTheWitch()
	{
		Game.level("elevator", 1, 1);
		Game.room(5, 10, 5, 9);
		DungeonGenerator dg = Game.master.GetComponent<DungeonGenerator>();
		dg.elevatorXIndex = 5;
		dg.elevatorYIndex = 9;
		Program.step("Forward");
		// Riding down keeps scene 1 loaded and raises the HUD level to 2.
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Game.drew("Level: 2"));

		Game.level("elevator", 1, 7);
		Game.room(5, 10, 5, 9);
		dg = Game.master.GetComponent<DungeonGenerator>();
		dg.elevatorXIndex = 5;
		dg.elevatorYIndex = 9;
		Game.enemy(Game.enemies.technoWitchPrefab, 20, 20);
		Program.step("Forward");
		Assert.True(Game.drew("The elevator won't move while the Techno Witch lives!"));
		Game.enemies.killAllEnemies();
		// Backward then Forward steps off the elevator and back on, now with no witch alive.
		Program.step("Backward");
		Program.step("Forward");
		// From depth 7 the ride returns to the menu scene, counts a victory and deletes the saved
		// level.
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Game.drew("1 Lawful Victory"));
		Assert.Equal(-1, PlayerPrefs.GetInt("level", -1));
	}

	[Fact]
	public void deathCountsStopsInputAndReturnsToTheMenu()
	{
		Game.level("death", 1, 3);
		Game.room(5, 10, 5, 9, 5, 11);
		EnemyAI perp = Game.enemy(Game.enemies.gangMemberPrefab, 5, 9);
		perp.damage = 100;
		perp.takeTurn();
		Assert.Equal(0, pc.currentHealth);
		Assert.Equal(1, PlayerPrefs.GetInt("deaths", 0));
		Assert.Equal(-1, PlayerPrefs.GetInt("level", -1));
		// Input has stopped, so Backward does not reach the floor at (5,11).
		Program.step("Backward");
		at(5, 10);
		Program.step("");
		Program.step("");
		Program.step("");
		// Three steps after the death the menu scene is loaded and shows the death count.
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Game.drew("1 Unlawful Death"));
	}

	[Fact]
	public void eachShakeHasItsStrengthAndTheCameraReturns()
	{
		Game.level("shake", 1, 1);
		Game.room(5, 10, 5, 9);
		CameraBehavior cam = pc.cameraBehavior;
		Vector3 start = cam.transform.position;
		// Each entry holds a shake's start method, how long to sample it and its strength.
		Tuple<Action, float, float>[] shakes = {
			Tuple.Create<Action, float, float>(cam.startDamageCameraShake, 0.2f, 0.2f),
			Tuple.Create<Action, float, float>(cam.startRevolverFireCameraShake, 0.1f, 0.1f),
			Tuple.Create<Action, float, float>(cam.startShotgunFireCameraShake, 0.1f, 0.2f),
			Tuple.Create<Action, float, float>(cam.startDeathCameraShake, 0.64f, 5f)};
		foreach (Tuple<Action, float, float> shake in shakes) {
			shake.Item1();
			float most = 0f;
			// Frames of 5 ms run for the length of the shake plus 50 ms, recording the widest
			// offset on x or z.
			for (float t = 0f; t < shake.Item2 + 0.05f; t += 0.005f) {
				Vector3 p = cam.transform.position;
				most = Math.Max(most, Math.Max(Math.Abs(p.x - start.x), Math.Abs(p.z - start.z)));
				Host.runFrame(0.005f);
			}
			// The widest offset must lie between a fortieth and a tenth of the strength, for
			// example 0.005 to 0.02 for the damage shake, and the camera must end where it
			// started.
			Assert.InRange(most, shake.Item3 / 40f, shake.Item3 / 10f + 0.0001f);
			Assert.Equal(start, cam.transform.position);
		}
		// a step during a shake ends with the camera at its place on the player
		Vector3 offset = start - pc.transform.position;
		cam.startDamageCameraShake();
		// Forward is pressed and ten 0.1-second frames run, so the step plays out during the
		// shake.
		Host.press("Forward");
		for (int i = 0; i < 10; i++)
			Host.runFrame(0.1f);
		at(5, 9);
		Vector3 want = pc.transform.position + offset;
		Assert.Equal(want.x, cam.transform.position.x, 4);
		Assert.Equal(want.z, cam.transform.position.z, 4);
	}

	[Fact]
	public void theHudShowsHealthAmmoLevelAndTheLastMessage()
	{
		Game.level("hud", 1, 4);
		pc.takeDamage(3, ProjectileBehavior.DamageType.Energy, false);
		Host.runFrame(0f);
		// The 3 Energy damage takes health from 20 to 17, and the message names the damage type.
		Assert.True(Game.drew("Health: 17/20"));
		Assert.True(Game.drew("Ammo: 12/12"));
		Assert.True(Game.drew("Level: 4"));
		Assert.True(Game.drew("Hit for 3 Energy damage!"));
	}
}
