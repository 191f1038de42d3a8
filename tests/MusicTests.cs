/*
 * Steps frames to check three things: the menu music reaches full volume within three steps, the
 * level music within 25, and the level music is silent three steps after a fatal hit.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
	[Fact]
	public void musicFadesInAndALateDeathFadesTheLevelMusicOut()
	{
		Game.start("music", 1);
		// The first audio source holding a clip is the menu music.
		AudioSource menuMusic = (AudioSource)Host.components.Find(c => c is AudioSource && ((AudioSource)c).clip != null);
		Program.step("");
		Assert.Equal("mainMenuMusic", menuMusic.clip.name);
		Assert.InRange(menuMusic.volume, 0.3f, 0.7f);
		Program.step("");
		Program.step("");
		Assert.Equal(1f, menuMusic.volume);

		Program.step("Return");
		AudioSource music = Game.player.audio;
		Assert.Equal("lowLevelMusic", music.clip.name);
		for (int i = 0; i < 25; i++) Program.step("");
		Assert.Equal(1f, music.volume);
		Game.player.takeDamage(100, ProjectileBehavior.DamageType.Physical, false);
		Program.step("");
		Program.step("");
		Program.step("");
		Assert.Equal(0f, music.volume);
	}
}
