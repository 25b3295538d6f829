/*
 * Checks pirates shot from the catapult and the coins they drop, then the growth, starving,
 * watering and picking of tree and bed fruit. Shoot loads the catapult through ObjectMouseUp at
 * its drop point, clicks the pirate and returns the coin it drops, while Coin spawns one directly
 * with a chosen id. The credit sums assume the starting 500 credits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TreeTests
{
	/// <summary>
	/// Points Host at the object and clicks it.
	/// </summary>
	static void Click(GameObject go)
	{
		Host.Over(go);
		Game.Press();
	}

	static Transform Coin(LevelStatus level, byte id)
	{
		// Drops a coin above the origin, with its id set straight after spawning.
		var coin = (Transform)Object.Instantiate(level.CoinDrop, new Vector3(0, 40, 0), level.CoinDrop.rotation);
		coin.GetComponent<CoinDrop>().id = id;
		return coin;
	}

	static Transform Shoot(LevelStatus level, GameObject load)
	{
		// (-90, 60, 220) is the catapult's drop point, as in
		// ShopCatapultAndCustomerAreaTakeWhatFits.
		load.transform.position = new Vector3(-90, 60, 220);
		level.ObjectMouseUp(load);
		var pirate = GameObject.Find("Pirate(Clone)");
		int id = pirate.GetComponent<AIEnemyPirates>().id;
		// The shot removes the pirate and the load, unloads the catapult and drops a coin whose id
		// matches the pirate's.
		Click(pirate);
		Assert.False(pirate || load || level.catapult.isLoaded || level.isCtpld);
		var coin = GameObject.Find("Coin(Clone)").transform;
		Assert.Equal(id, coin.GetComponent<CoinDrop>().id);
		return coin;
	}

	[Fact]
	public void PirateShotFromTheLoadedCatapultDropsACoinThatGoesOrFliesToTheCounter()
	{
		var level = Game.Level(11, true);
		Host.Run(5);
		// With nothing loaded, clicking a pirate drops no coin.
		Click(GameObject.Find("Pirate(Clone)"));
		Assert.False(GameObject.Find("Coin(Clone)"));
		var coin = Shoot(level, GameObject.Find("Stone(Clone)"));
		Assert.Same(level.gui.cursor1tx, level.gui.cursortx);
		Assert.Equal(1, level.account.pirates);
		float z = coin.position.z;
		Host.Run(0.3f);
		// Within 0.3 seconds the coin plays MoneyAppSnd and has moved in z.
		Assert.Contains(level.MoneyAppSnd, coin.audio.played);
		Assert.NotEqual(z, coin.position.z);
		// The starting 500 credits plus a value chosen by coin id; id 2, for example, gives 500 +
		// 200 = 700.
		int credits = 500 + new[] { 100, 150, 200, 400 }[coin.GetComponent<CoinDrop>().id];
		Click(coin.gameObject);
		Host.Run(2);
		Assert.False(coin);
		Assert.Equal(credits, level.credits);
		var left = Shoot(level, (GameObject)Object.Instantiate(level.ResPrefab[1]));
		z = left.position.z;
		Host.Run(5);
		// A coin left alone drifts 34 to 37 in z over 5 seconds and is tinted; it is gone after 10
		// more seconds without paying.
		Assert.InRange(Mathf.Abs(left.position.z - z), 34f, 37f);
		Assert.NotEqual(1f, left.renderer.material.color.r);
		Host.Run(10);
		Assert.False(left);
		Assert.Equal(credits, level.credits);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void CoinBonusByPirateTypePlusGadget10ChecksGoals()
	{
		var level = Game.Level(0);
		level.account.GadjetsAv[10] = true;
		var coins = new byte[] { 0, 1, 2, 3 }.Select(id => Coin(level, id)).ToArray();
		Host.Run(1);
		foreach (var c in coins) Click(c.gameObject);
		Host.Run(3);
		// All four coin values plus 20 each from gadget 10 give 500 + 850 + 80 = 1430, past the
		// 1000 of goal 0.
		Assert.Equal(500 + 100 + 150 + 200 + 400 + 4 * 20, level.credits);
		Assert.True(level.goalsCmp[0]);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void TreeFruitsStarvesIsWateredAndDiesDroppingFruit()
	{
		var level = Game.Level(0);
		var go = GameObject.Find("Tree0");
		var tree = go.GetComponent<Tree>();
		var status = go.transform.Find("Status");
		Host.Run(11);
		// After 11 seconds the tree's fruit slots sit 15.3 to either side in z, and the bed's slot
		// sits 5 less in x.
		Assert.Equal(go.transform.position + new Vector3(-1.4f, -0.5f, 15.3f), tree.slot1.position);
		Assert.Equal(go.transform.position + new Vector3(-1.4f, -0.5f, -15.3f), tree.slot2.position);
		var bed = GameObject.Find("Bed");
		Assert.Equal(bed.transform.position + new Vector3(-5f, 0.5f, 0f), bed.GetComponent<Tree>().slot1.position);
		// Left unwatered, the status falls to 4, and the tree shrinks below 30 and loses blue.
		Host.Run(36, 0.5f);
		Assert.Equal(4f, status.localScale.x, 3);
		Assert.True(go.transform.localScale.x < 30 && go.renderer.material.color.b < 1);
		// Hovering the tree shows cursor6tx; clicking it pays waterprice, spawns Water and sets
		// the status to 10.
		Host.Over(go);
		Host.Frame();
		Assert.Same(level.gui.cursor6tx, level.gui.cursortx);
		Click(go);
		Assert.Equal(500 - level.waterprice, level.credits);
		Assert.True(GameObject.Find("Water(Clone)"));
		Assert.Equal(10f, status.localScale.x, 3);
		Host.Over(null);
		Host.Frame();
		Assert.Same(level.gui.cursor1tx, level.gui.cursortx);
		// Three seconds later the tree is back to scale 30; after 80 more seconds it dies, and its
		// fruit survives, moved 15 lower in x.
		Host.Run(3);
		Assert.Equal(30f, go.transform.localScale.x, 2);
		var fruit = tree.slot1;
		float x = fruit.position.x;
		Host.Run(80, 0.5f);
		Assert.False(go);
		Assert.True(fruit);
		Assert.Equal(x - 15, fruit.position.x, 3);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void WateringNeedsWaterpriceAndGardenFruitNeedsAFullBed()
	{
		var level = Game.Level(0);
		var go = GameObject.Find("Tree0");
		Host.Run(16);
		// One credit short of waterprice, a click changes nothing, and the status is still 8.
		level.credits = level.waterprice - 1;
		Click(go);
		Assert.Equal(level.waterprice - 1, level.credits);
		Assert.False(GameObject.Find("Water(Clone)"));
		Assert.Equal(8f, go.transform.Find("Status").localScale.x, 3);
		var bed = GameObject.Find("Bed");
		var garden = bed.GetComponent<Tree>().slot1;
		Assert.True(garden);
		// Setting the bed's Gradka ammount to 14 removes its garden fruit within half a second.
		bed.GetComponent<Gradka>().ammount = 14;
		Host.Run(0.5f);
		Assert.False(garden);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void FruitRipensIntoAResourceAndPickingFreesItsSlot()
	{
		var level = Game.Level(0);
		var tree = GameObject.Find("Tree0").GetComponent<Tree>();
		Host.Run(8);
		// A fruit is there by 8 seconds, tagged Null and blocked; 2 seconds later it is a Resource
		// and ResCount[44] is 1.
		var fruit = tree.slot1 ? tree.slot1 : tree.slot2;
		Assert.Equal("Null", fruit.tag);
		Assert.True(fruit.GetComponent<ObjectStatus>().isBlocked);
		Host.Run(2);
		Assert.Equal("Resource", fruit.tag);
		Assert.Equal(1, level.ResCount[44]);
		Host.Over(fruit.gameObject);
		// Picking flags isPicked, frees its tree slot and puts the shadow 2 less in x.
		Host.Down();
		Host.Frame();
		Assert.True(fruit.GetComponent<ObjectStatus>().isPicked);
		Assert.True(tree.slot1 != fruit && tree.slot2 != fruit);
		Assert.Equal(fruit.position.x - 2, fruit.GetComponent<Resource>().Shadow.position.x, 3);
		Host.Up();
		Host.Frame();
		Host.Over(null);
		// Over 22 seconds ResCount[44] reaches 3, meeting goal 2, and the bed grows a reddened
		// Resource at bed x - 5 - 23, counted in ResCount[45] and in the account's fruits; 30
		// seconds later it is gone.
		Host.Run(22);
		Assert.Equal(3, level.ResCount[44]);
		Assert.True(level.goalsCmp[2]);
		var bed = GameObject.Find("Bed").GetComponent<Tree>();
		var garden = bed.slot1;
		Assert.True(garden.renderer.material.color.r > 1.7f);
		Assert.Equal(bed.transform.position.x - 5 - 23, garden.position.x, 3);
		Assert.Equal("Resource", garden.tag);
		Assert.Equal(1, level.ResCount[45]);
		Assert.Equal(1, level.account.fruits);
		Host.Run(30);
		Assert.False(garden);
		Assert.Equal(0, level.ResCount[45]);
		Assert.Equal(0, Host.Errors);
	}
}
