using UnityEngine;
using Xunit;

public class EnemyTests
{
	[Fact]
	public void theChaseTakesTheNeighbourClosestToThePlayer()
	{
		Game.level("chase", 1, 1);
		Game.room(10, 5, 11, 10, 11, 9, 10, 10);
		EnemyAI perp = Game.enemy(Game.enemies.gangMemberPrefab, 11, 10);
		perp.takeTurn();

		Assert.Equal(11, perp.xIndex);
		Assert.Equal(9, perp.yIndex);
	}
}
