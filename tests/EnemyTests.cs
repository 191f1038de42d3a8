/*
 * Tests enemy turns in hand-built rooms. Each test enters a level from the menu with a fixed seed
 * and walls it down to a few floor tiles with Game.room. It then places enemies with Game.enemy
 * and either calls takeTurn directly or sends an input through Program.step. The checks read grid
 * indexes, health, ammo, Will, sprites and the text that status reads from each enemy's TextMesh.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static string status(EnemyAI ai) { return ai.statusText.GetComponent<TextMesh>().text; }

	[Fact]
	public void theChaseTakesTheNeighbourClosestToThePlayer()
	{
		Game.level("chase", 1, 1);
		// From (11,10) the perp has two floor neighbours. In a straight line, (11,9) is about 4.1
		// tiles from the player on (10,5) and (10,10) is 5, while counted in steps both are 5
		// away.
		Game.room(10, 5, 11, 10, 11, 9, 10, 10);
		EnemyAI perp = Game.enemy(Game.enemies.gangMemberPrefab, 11, 10);
		perp.takeTurn();

		Assert.Equal(11, perp.xIndex);
		Assert.Equal(9, perp.yIndex);
	}

	[Fact]
	public void enemiesActByActionPointsAndAThiefsHitTakesAmmo()
	{
		Game.level("turns", 1, 1);
		Game.room(5, 10, 5, 9, 5, 11, 9, 9, 8, 9);
		PlayerControl pc = Game.player;
		EnemyAI thief = Game.enemy(Game.enemies.thiefPrefab, 5, 9);
		EnemyAI quick = Game.enemy(Game.enemies.gangMemberPrefab, 9, 9);
		quick.currentActionPoints = 2;
		// with 2 points left the player acts alone but for a 2-point perp
		Program.step("Backward");
		Assert.Equal(8, quick.xIndex);
		Assert.Equal(20, pc.currentHealth);
		// with 1 left the thief acts too: the player's tile is its next step
		Program.step("Forward");
		// The thief's hit costs 4 of the 20 health and 1 of the 12 rounds, and the thief keeps its
		// tile because it attacks instead of stepping.
		Assert.Equal(16, pc.currentHealth);
		Assert.Equal(11, pc.currentAmmo);
		Assert.Equal(9, thief.yIndex);
		Assert.Contains("Assault: Sentence is death.", status(thief));
	}

	[Fact]
	public void theTechnoWitchPowersUpAndSpins()
	{
		Game.level("witch", 1, 1);
		Game.room(5, 10, 9, 9);
		EnemyAI witch = Game.enemy(Game.enemies.technoWitchPrefab, 9, 9);
		while (witch.willStat + witch.currentActionPoints + witch.damage == 25) witch.takeTurn();
		Assert.Equal("powerup", Game.player.audio.lastPlayed.name);
		Quaternion before = witch.transform.rotation;
		Host.runFrame(0.03f);
		Assert.True(Quaternion.Angle(before, witch.transform.rotation) > 90f);
		// An empty step passes one turn, and after it the spin is over.
		Program.step("");
		before = witch.transform.rotation;
		Host.runFrame(0.03f);
		Assert.True(Quaternion.Angle(before, witch.transform.rotation) < 10f);
		Assert.Contains("+" + (witch.willStat - 20) + " Will\n+" + (witch.currentActionPoints - 1) + " AP\n+" + (witch.damage - 4) + " Damage", status(witch));
	}

	[Fact]
	public void theBullhornMakesPerpsSurrenderAndKillingThemHasConsequences()
	{
		Game.level("bullhorn", 1, 1);
		Game.room(5, 10, 5, 9, 9, 9);
		PlayerControl pc = Game.player;
		EnemyAI a = Game.enemy(Game.enemies.gangMemberPrefab, 5, 9);
		EnemyAI b = Game.enemy(Game.enemies.gangMemberPrefab, 9, 9);
		a.willStat = 0;
		b.willStat = 0;
		Program.step("Bullhorn");
		Assert.True(Game.drew("2 perps surrender!"));
		Assert.Equal(a.surrenderSprite, a.GetComponent<SpriteRenderer>().sprite);
		Assert.StartsWith("Surrendering for " + (a.bullhorned - 1) + " turn", status(a));
		// a perp that never attacked: the others gain Will
		Program.step("AltFire");
		Assert.True(a == null);
		Assert.Equal(10, b.willStat);

		// one that attacked: ammo back
		EnemyAI c = Game.enemy(Game.enemies.gangMemberPrefab, 5, 9);
		// Standing next to the player, c attacks on its turn, which makes it the perp that
		// attacked.
		c.takeTurn();
		c.willStat = 0;
		c.isBullhornSubmit(2);
		pc.currentAmmo = 2;
		Program.step("AltFire");
		Assert.True(c == null);
		// The ammo ends at the full 12, whatever the shotgun shot cost.
		Assert.Equal(12, pc.currentAmmo);
	}

	[Fact]
	public void theWillRollAndTheSurrenderTurns()
	{
		Game.level("will", 1, 1);
		Game.room(5, 10, 9, 9);
		EnemyAI perp = Game.enemy(Game.enemies.gangMemberPrefab, 9, 9);
		perp.willStat = 100;
		// At Will 100 the roll with argument 2 fails in all 20 tries, and at Will 0 it succeeds at
		// once.
		for (int i = 0; i < 20; i++) Assert.False(perp.isBullhornSubmit(2));
		perp.willStat = 0;
		Assert.True(perp.isBullhornSubmit(2));
		int turns = perp.bullhorned;
		Assert.InRange(turns, 3, 5);
		// a failed roll keeps the surrender it had
		perp.willStat = 100;
		Assert.True(perp.isBullhornSubmit(2));
		Assert.Equal(turns, perp.bullhorned);

		// Each turn counts bullhorned down by one, so after that many turns the perp is back to
		// its normal sprite.
		for (int i = 0; i < turns; i++) perp.takeTurn();
		Assert.Equal(0, perp.bullhorned);
		Assert.Equal(perp.normalSprite, perp.GetComponent<SpriteRenderer>().sprite);
	}
}
