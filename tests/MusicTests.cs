using UnityEngine;
using Xunit;

public class MusicTests
{
	[Fact]
	public void aDeathLateInALevelStillFadesTheMusicOut()
	{
		Game.level("lateDeath", 1, 1);
		for (int i = 0; i < 25; i++) Program.step("");
		AudioSource music = Game.player.audio;
		Game.player.takeDamage(100, ProjectileBehavior.DamageType.Physical, false);
		Program.step("");
		Program.step("");
		Program.step("");

		Assert.Equal(0f, music.volume);
	}
}
