using UnityEngine;
using Xunit;

public class MenuTests
{
	static MainMenu menu { get { return Game.master.GetComponent<MainMenu>(); } }

	[Fact]
	public void aMessageThatSlidesIntoSlotZeroIsStillDrawn()
	{
		Game.start("scroll", 1);
		// the first message has scrolled past its end and the roll drops it
		MainMenu.ScrollingText first = menu.scrollingTextList[0];
		first.lastLoopTime = -100f;
		menu.scrollingTextList[0] = first;
		Random.seed = 3;
		Host.runFrame(0.01f);

		Assert.Equal(6, menu.scrollingTextList.Count);
		Assert.True(Game.drew("QUARANTINE LOCKDOWN ENGAGED. DISTRESS SIGNAL SENT"));
	}
}
