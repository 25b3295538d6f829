/*
 * Checks a level's set-up from lvinfo and the account, along with its systems: the intro button,
 * building drops, terraforming, goals, bonus times, awards, creature and pirate spawning, and
 * timed events. Each test loads through Game.Level, which wipes saved prefs, so nothing carries
 * over between tests. Tests that skip the intro click call methods such as UpdateGoals, CalcBonus
 * and UpdateAwards directly. Count reports how many live objects of a type exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Counts the objects of T returned by FindObjectsOfType.
	/// </summary>
	static int Count<T>() { return Object.FindObjectsOfType(typeof(T)).Length; }

	[Fact]
	public void SetUpFromConfigAndAccount()
	{
		var level = Game.Level(4);
		var c = level.lvinfo.levels[4];
		Assert.Equal(c.credits, level.credits);
		Assert.Same(c.goalsID, level.goalsID);
		Assert.Same(c.goalsQuant, level.goalsQuant);
		// Level 4 copies credits and bonuses from lvinfo.levels[4]; Assert.Same shows the goal and
		// time arrays are the same instances, not copies.
		Assert.Equal(new[] { c.nobonus, c.silverbonus, c.goldbonus }, new[] { level.nobonus, level.silverbonus, level.goldbonus });
		Assert.Same(c.goldtime, level.goldtime);
		Assert.Same(c.silvertime, level.silvertime);
		// With fresh prefs, the best times read 03, 05 and Player.
		Assert.Equal(new object[] { "03", "05", "Player" }, level.besttime.ToArray());
		Assert.Equal(c.grasplaziertzahlen, GameObject.FindGameObjectsWithTag("Grass").Length);
		Assert.Equal(c.kreaturezahlen.Sum(), Count<AI5>());
		// Of the five tables, only the first three are shown on level 4.
		Assert.Equal(new[] { true, true, true, false, false }, level.tables.Select(t => t.renderer.enabled));
		Assert.Equal("Help 4.0", level.lvmess.messages5[0]);
		Assert.Same(level.cres.Hintergrund[4], level.Hintergrmat[1].mainTexture);
		Assert.True(level.greenp.greenery[4].active && !level.greenp.greenery[0].active);
		// Level 50 uses background type 1, takes Hintergrund[1] as its texture and hides FMount.
		level = Game.Level(50);
		Assert.Equal(1, level.hintgrndtyp);
		Assert.Same(level.cres.Hintergrund[1], level.Hintergrmat[1].mainTexture);
		Assert.False(level.FMount.enabled);
		Host.Run(2);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void IntroButtonStartsLevel()
	{
		var level = Game.Level(1);
		Host.Run(2);
		Assert.True(level.gui.wnd[0]);
		// The intro window is up after 2 seconds; clicking (400, 405) closes it, and within 3 more
		// seconds the conveyor, bank and catapult stand and the clock has passed 2 seconds.
		Game.Click(400, 405);
		Assert.False(level.gui.wnd[0]);
		Host.Run(3);
		Assert.True(level.convair && level.bank && level.catapult);
		Assert.True(level.isBld[0] && level.isBld[1] && level.isBld[3]);
		Assert.True(level.gui.seconds >= 2);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void EachBuildingDropsSmokesAndLinks()
	{
		var level = Game.Level(0);
		// Starts all nine building coroutines at once; each clone is found by its prefab name plus
		// (Clone), Unity's naming for instances.
		for (int id = 0; id < 9; id++) level.StartCoroutine(level.BuildBuilding(id));
		var built = level.BldPrefab.Select(p => GameObject.Find(p.name + "(Clone)")).ToArray();
		// Smoke is emitting 1.2 seconds in and has stopped 2 seconds later, when each building
		// sits at BldTrans x minus Bldfallh and is flagged in isBld.
		Host.Run(1.2f);
		Assert.All(built, b => Assert.True(b.transform.Find("Smoke").particleEmitter.emit));
		Host.Run(2);
		for (int id = 0; id < 9; id++)
		{
			Assert.True(level.isBld[id]);
			Assert.False(built[id].transform.Find("Smoke").particleEmitter.emit);
			Assert.Equal(level.BldTrans[id].x - level.Bldfallh[id], built[id].transform.position.x);
		}
		// Index to component: 0 Convair, 1 Bank, 3 catapult, 4 Mixer, 5 Cook, 6 Shop1, 7 Scene, 8
		// EVO; index 2 is not among them.
		Assert.Equal(new Component[] { built[0].GetComponent<Convair>(), built[1].GetComponent<Bank>(), built[3].GetComponent<BuildingCatapult>(),
			built[4].GetComponent<Mixer>(), built[5].GetComponent<Cook>(), built[6].GetComponent<Shop1>(), built[7].GetComponent<Scene>(), built[8].GetComponent<EVO>() },
			new Component[] { level.convair, level.bank, level.catapult, level.mixer, level.cook, level.shop1, level.scene, level.evo });
		// Building also leaves a Stone, counted in ResCount[79], and no LightCone.
		Assert.NotNull(GameObject.Find("Stone(Clone)"));
		Assert.Equal(1, level.ResCount[79]);
		Assert.Null(GameObject.Find("LightCone(Clone)"));
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void TerraformingDrainsThenGrowsToItsGoal()
	{
		var level = Game.Level(0, true);
		// Measures five seconds of drain from 2 with no added grass, then again after one more
		// grass; the second drop must be under half the first.
		level.tforminglv1 = 2;
		Host.Run(5);
		float bare = 2 - level.tforminglv1;
		Object.Instantiate(level.res.grass);
		level.tforminglv1 = 2;
		Host.Run(5);
		Assert.True(level.tforminglv1 < 2 && bare > 2 * (2 - level.tforminglv1));
		// At this point 14 plants are shown and the green overlay is still transparent.
		Assert.Equal(14, level.overallplants.Count(p => p.renderer.enabled));
		var green = ((ChangeBk)Object.FindObjectOfType(typeof(ChangeBk))).green.material;
		Assert.Equal(0, green.color.a);
		// Stepping through 3.2, 5.3 and 7 with UpdateTforming reaches the goal, setting
		// tformingGoal, goal 1 and the terraforming message.
		foreach (var t in new[] { 3.2f, 5.3f, 7f })
		{
			level.tforminglv1 = t;
			level.UpdateTforming();
		}
		Assert.True(level.tformingGoal && level.goalsCmp[1] && level.gui.istformmsg);
		// Five seconds later every plant, tree and cloud is shown, the wind has stopped, growth is
		// enlarged, the green overlay is opaque, and the level holds at 7 rather than draining.
		Host.Run(5);
		Assert.All(level.overallplants, p => Assert.True(p.renderer.enabled));
		Assert.True(level.trees.renderer.enabled && level.treesgrass2.All(p => p.renderer.enabled));
		var terra = level.terraplant;
		Assert.False(terra.wind.emit);
		Assert.True(terra.pond.enabled && terra.clouds.All(c => c.enabled) && terra.growth[0].localScale.x > 1);
		Assert.Equal(1, green.color.a);
		Assert.Equal(7, level.tforminglv1);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void AllGoalsMetEndTheLevel()
	{
		var level = Game.Level(12, true);
		Host.Run(3);
		// Starting from 946 credits, selling shelf 0 on the conveyor at screen (420, 70) completes
		// the level only once the sale lands 2 seconds later.
		level.credits = 946;
		Game.Drag((GameObject)level.StrIns[0], 420, 70);
		Assert.False(level.isComplete);
		Host.Run(2);
		Assert.True(level.isComplete);
		// On completion the clock stops, the gold bonus applies, window 2 opens with the first two
		// goals ticked, and a salute is spawned.
		int seconds = level.gui.seconds;
		Host.Run(3);
		Assert.Equal(seconds, level.gui.seconds);
		Assert.Equal(level.goldbonus, level.curbonus);
		Assert.True(level.gui.wnd[2] && level.gui.goaldone.Take(2).All(d => d));
		Assert.NotNull(GameObject.Find("SalutLevel(Clone)"));
	}

	[Fact]
	public void EachGoalKindCompletesAtItsNumber()
	{
		// Level 0 limits: 999 credits miss goal 0 and 1000 meet it, ResCount[44] of 3 meets goal
		// 2, and tforminglv1 of 6.9 misses goal 1 while 7 meets it, the last goal isComplete waits
		// for.
		var level = Game.Level(0);
		level.credits = 999;
		level.ResCount[44] = 2;
		level.tforminglv1 = 6.9f;
		level.UpdateGoals();
		Assert.Equal(new[] { false, false, false }, level.goalsCmp.Take(3));
		level.credits = 1000;
		level.UpdateGoals();
		Assert.Equal(new[] { true, false, false }, level.goalsCmp.Take(3));
		level.ResCount[44] = 3;
		level.UpdateGoals();
		Assert.Equal(new[] { true, false, true }, level.goalsCmp.Take(3));
		Assert.False(level.isComplete);
		level.tforminglv1 = 7;
		level.UpdateGoals();
		Assert.True(level.goalsCmp[1] && level.isComplete);
	}

	[Fact]
	public void BonusFollowsGoldAndSilverTimes()
	{
		var level = Game.Level(0);
		// Boundary times: 1:35 still earns gold, 1:36 drops to silver, 2:37 is still silver and
		// 2:38 earns nothing.
		foreach (var (m, s, bonus) in new[] { (1, 35, level.goldbonus), (1, 36, level.silverbonus), (2, 37, level.silverbonus), (2, 38, level.nobonus) })
		{
			level.gui.minutes = m;
			level.gui.seconds = s;
			level.gui.CalcBonus();
			Assert.Equal(bonus, level.curbonus);
		}
	}

	[Fact]
	public void AwardPausesUntilClicked()
	{
		var level = Game.Level(0);
		// Songs at 150 unlock award 8: the game pauses with timeScale 0, and acc0.RewardAv is
		// saved with its ninth flag true.
		level.account.songs = 150;
		level.UpdateAwards();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(8, level.TmpAward.GetComponent<AwdWndMg>().id);
		Assert.StartsWith("False,False,False,False,False,False,False,False,True,", PlayerPrefs.GetString("acc0.RewardAv"));
		// Clicking the award window resumes time and destroys the window.
		Host.Over(level.TmpAward.gameObject);
		Game.Click(400, 300);
		Assert.Equal(1, Time.timeScale);
		Assert.False(level.TmpAward);
	}

	[Fact]
	public void EachCounterUnlocksItsRewardOnceAtItsMark()
	{
		var level = Game.Level(0);
		var a = level.account;
		// Each counter is set by reflection on TTrdg's public field. One below its mark changes
		// nothing, reaching the mark unlocks its reward and opens its window, and a repeat call
		// opens no new one.
		foreach (var (counter, mark, reward) in new[] { ("customers", 300, 0), ("mixes", 450, 1), ("pirates", 220, 7), ("songs", 150, 8), ("evalcret", 300, 10), ("fruits", 410, 9) })
		{
			var f = typeof(TTrdg).GetField(counter);
			var shown = level.TmpAward;
			f.SetValue(a, mark - 1);
			level.UpdateAwards();
			Assert.False(a.Acc1.RewardAv[reward]);
			Assert.Same(shown, level.TmpAward);
			f.SetValue(a, mark);
			level.UpdateAwards();
			Assert.True(a.Acc1.RewardAv[reward]);
			shown = level.TmpAward;
			Assert.Equal(reward, shown.GetComponent<AwdWndMg>().id);
			level.UpdateAwards();
			Assert.Same(shown, level.TmpAward);
		}
		// Exactly six rewards end up unlocked.
		Assert.Equal(6, a.Acc1.RewardAv.Count(r => r));
	}

	[Fact]
	public void GrassSpawnsTheLevelsCreaturesUpToItsMaximum()
	{
		var level = Game.Level(4);
		// After 8 seconds level 4 has 6 grass and 5 creatures, one of them a Creature1; one more
		// grass lifts the creatures to 7, and ten more add none beyond that.
		Host.Run(8);
		Assert.Equal(6, level.Grasscount);
		Assert.Equal(5, Count<AI5>());
		Assert.NotNull(GameObject.Find("Creature1(Clone)"));
		Object.Instantiate(level.res.grass);
		Host.Run(8);
		Assert.Equal(7, Count<AI5>());
		for (int i = 0; i < 10; i++) Object.Instantiate(level.res.grass);
		Host.Run(8);
		Assert.Equal(7, Count<AI5>());
	}

	[Fact]
	public void PiratesComeInPacksOfConfiguredTypesUpToTheLimit()
	{
		var level = Game.Level(1);
		// Gadget 11 is enabled before the intro click, so the siren in ActGj[2] plays once the
		// level starts.
		level.account.GadjetsAv[11] = true;
		Host.Run(2);
		Game.Click(400, 405);
		var siren = level.ActGj[2].audio;
		Assert.True(siren.isPlaying);
		var packs = new List<int>();
		// 400 frames of 0.1 seconds cover 40 seconds; each rise in the pirate count is one pack,
		// so going from 0 to 3 records a pack of 3. A fall is not a pack, and last follows the
		// count either way.
		for (int f = 0, last = 0; f < 400; f++)
		{
			Host.Frame(0.1f);
			int n = Count<AIEnemyPirates>();
			if (n > last) packs.Add(n - last);
			last = n;
		}
		// The run must give six packs of 2 or 3, pirate ids drawn from 0, 1 and 3, and a silent
		// siren at the end.
		Assert.Equal(6, packs.Count);
		Assert.All(packs, p => Assert.InRange(p, 2, 3));
		Assert.All(Object.FindObjectsOfType(typeof(AIEnemyPirates)), p => Assert.Contains(((AIEnemyPirates)p).id, new[] { 0, 1, 3 }));
		Assert.False(siren.isPlaying);
	}

	[Fact]
	public void LevelEventsRun()
	{
		var level = Game.Level(4, true);
		level.StartCoroutine("FlashLight");
		float peak = 0;
		// The frame runs after each sample, so the first sample comes before FlashLight's first
		// step; the peak must pass 1.9, and the light must return to 1.
		for (int f = 0; f < 150; f++, Host.Frame()) peak = System.Math.Max(peak, RenderSettings.ambientLight.r);
		Assert.True(peak > 1.9f);
		Assert.Equal(1, RenderSettings.ambientLight.r);
		level.StopCoroutine("FlashLight");
		// Building 6 is the Shop1 from EachBuildingDropsSmokesAndLinks; 23 seconds later one
		// Mercant and some fleas and star flies are present.
		level.StartCoroutine(level.BuildBuilding(6));
		Host.Run(23);
		Assert.Equal(1, Count<Mercant>());
		Assert.True(Count<FleaAI>() > 0 && Count<StarFly>() > 0);
		bool snow = false, night = false;
		// 2600 half-second frames cover 1300 seconds, enough to see snow and a night with ambient
		// red at or below 0.78 and NightSnd playing.
		for (int i = 0; i < 2600; i++)
		{
			Host.Frame(0.5f);
			snow |= level.SnowParticle.emit;
			night |= RenderSettings.ambientLight.r <= 0.78f && level.audio.isPlaying && level.audio.clip == level.NightSnd;
		}
		Assert.True(snow && night);
		Assert.Equal(1, RenderSettings.ambientLight.r);
		// Salutes 3 and 4 and both flower emitters start at once; after 1.1 seconds the salutes
		// and the first flowers have stopped.
		level.StartCoroutine(level.SalutesStart(3));
		level.StartCoroutine(level.FlowersFly());
		Assert.True(level.Salutes[3].emit && level.Salutes[4].emit && level.flowers.emit && level.flowers2.emit);
		Host.Run(1.1f);
		Assert.False(level.Salutes[3].emit || level.Salutes[4].emit || level.flowers.emit);
		// UpdateTerra counts the objects tagged Terra, and UpdateRes counts resources, so one new
		// resource adds one to resarr.
		new GameObject("Terra") { tag = "Terra" };
		level.UpdateTerra();
		Assert.Equal(1, level.Terracount);
		level.UpdateRes();
		int res = level.resarr.length;
		Object.Instantiate(level.ResPrefab[0]);
		level.UpdateRes();
		Assert.Equal(res + 1, level.resarr.length);
		Assert.Equal(0, Host.Errors);
	}
}
