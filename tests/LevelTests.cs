using UnityEngine;
using Xunit;

public class LevelTests
{
	static LevelStatus Level(int id)
	{
		Game.Start("Level", id);
		return (LevelStatus)Object.FindObjectOfType(typeof(LevelStatus));
	}

	static void Click(float x, float y)
	{
		Host.Move(x, y);
		Host.Down();
		Host.Frame();
		Host.Up();
		Host.Frame();
	}

	[Fact]
	public void IntroButtonStartsLevel()
	{
		var level = Level(1);
		Host.Run(2);
		Assert.True(level.gui.wnd[0]);
		Click(400, 405);
		Assert.False(level.gui.wnd[0]);
		Host.Run(3);
		Assert.True(level.convair && level.bank && level.catapult);
		Assert.True(level.isBld[0] && level.isBld[1] && level.isBld[3]);
		Assert.True(level.gui.seconds >= 2);
		Assert.Equal(0, Host.Errors);
	}
}
