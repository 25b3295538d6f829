/*
 * Tests tutorial levels by loading each one through Game, advancing time with Host.Run, clicking
 * or dragging, and then checking the level's tempstr and gui fields. Every text is moved on by the
 * same Next click, after a wait long enough for the text to finish.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static void Next() { Game.Click(630, 570); }

	[Fact]
	public void Level10TutorialTalksThroughItsTexts()
	{
		var level = Game.Level(9);
		Host.Run(2);
		Game.Click(400, 405);
		Assert.Equal(1f, level.gui.commpos);
		Assert.Equal("Help 9.0", level.tempstr);
		Host.Run(2);
		// The wait lengths matter here, because nextbten is still false after two seconds and
		// turns true only after one more.
		Assert.False(level.gui.nextbten);
		Host.Run(1);
		Assert.True(level.gui.nextbten);
		Host.Run(2.1f);
		Assert.False(level.gui.istlklips);
		Next();
		Assert.Equal("Help 9.1", level.tempstr);
		Host.Run(3.2f);
		Next();
		Host.Run(3.2f);
		Next();
		Assert.Equal("Help 9.3", level.tempstr);
		Host.Run(3);
		Assert.True(level.isHelp && level.lvmess.HintArrows[0].renderer.enabled);
		// Dragging StrIns[0] has to clear both isHelp and the first hint arrow before the test
		// moves on to text 9.4.
		Game.Drag((GameObject)level.StrIns[0], 580, 150);
		Assert.False(level.isHelp || level.lvmess.HintArrows[0].renderer.enabled);
		Assert.Equal("Help 9.4", level.tempstr);
		Game.Click(677, 470);
		Host.Run(4);
		Assert.Equal(0f, level.gui.commpos);
	}

	[Fact]
	public void OtherTutorialsShowTheirTextsAndDemoRepeats()
	{
		// Each pair is a level id and its number of texts. For example, (24, 2) checks
		// messages15[0] and messages15[1] and then expects commpos to be 0.
		foreach (var (id, texts) in new[] { (14, 1), (24, 2), (46, 3) })
		{
			var level = Game.Level(id);
			Host.Run(2);
			for (int i = 0; i < texts; i++)
			{
				Assert.Equal(level.lvmess.messages15[i], level.tempstr);
				Host.Run(3.2f);
				Next();
			}
			Host.Run(1);
			Assert.Equal(0f, level.gui.commpos);
		}
		var demo = Game.Level(60);
		Host.Run(2);
		Assert.Equal("Demo version levels are completed.", demo.tempstr);
		Host.Run(3.2f);
		Next();
		Host.Run(3.2f);
		Next();
		Host.Run(1);
		Assert.Equal(0f, demo.gui.commpos);
		// Pressing End and then F5 after the demo's texts have finished brings commpos back to 1.
		Program.Keys(KeyCode.End, KeyCode.F5);
		Host.Run(2);
		Assert.Equal(1f, demo.gui.commpos);
		Assert.Equal(0, Host.Errors);
	}
}
