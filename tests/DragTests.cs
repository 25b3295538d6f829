/*
 * Drives drag and drop in the Level scene and checks where items end up and what they change.
 * Start loads a level into the shared static level field, which Shelf and Drop then read, so it
 * must run first in each test. Drop skips the mouse and hands a freshly placed item straight to
 * ObjectMouseUp, while the drag tests go through Game.Drag or Host mouse calls at screen points.
 * Every test ends by checking that Host logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Screen points (from the top left) over the Level scene's zones: screen x = world z + 400, y = 300 - world x.
public class DragTests
{
	/// <summary>
	/// Set by Start and read by Shelf and Drop; it is shared across tests, which run one at a time.
	/// </summary>
	static LevelStatus level;

	/// <summary>
	/// With begin, Game.Level has already clicked the intro button; the extra 3 seconds let the
	/// buildings it starts come down, as LevelTests expects the convair, bank and catapult to be
	/// there after 3 seconds.
	/// </summary>
	static void Start(int id, bool begin = true)
	{
		level = Game.Level(id, begin);
		if (begin) Host.Run(3);
	}

	static GameObject Shelf(int i) { return (GameObject)level.StrIns[i]; }

	// an item let go at world (x, z), as OnMouseUp hands it over
	static GameObject Drop(GameObject prefab, float x, float z, int zone = -1)
	{
		// Spawned at height 60; ObjectMouseUp returns the zone that took the item, checked only
		// when zone is 0 or more, and the object is returned so callers can see where it was
		// moved.
		var go = (GameObject)Object.Instantiate(prefab, new Vector3(x, 60, z), prefab.transform.rotation);
		int r = level.ObjectMouseUp(go);
		if (zone >= 0) Assert.Equal(zone, r);
		return go;
	}

	/// <summary>
	/// Only x and z are checked, each within plus or minus d; a d of 0 demands the exact spot.
	/// </summary>
	static void Near(float x, float z, GameObject go, float d)
	{
		Assert.InRange(go.transform.position.x, x - d, x + d);
		Assert.InRange(go.transform.position.z, z - d, z + d);
	}

	[Fact]
	public void ShelfCountsDownShelvesTheNextAndResorts()
	{
		// Level 3 is loaded without the intro click, and its first three shelf labels read 2, 1
		// and 3.
		Start(3, false);
		Assert.Equal("2 1 3", string.Join(" ", level.StrTxt.Take(3).Select(t => t.text)));
		var first = Shelf(0);
		// Screen (400, 300) is world (0, 0); taking from a shelf with stock lowers its count and
		// puts a new object, flagged as dragged, in slot 0.
		Game.Drag(first, 400, 300);
		Assert.Equal("1", level.StrTxt[0].text);
		Assert.NotSame(first, Shelf(0));
		Assert.True(Shelf(0).GetComponent<ObjectStatus>().isDrag);
		// Slot 1 held the last one, so its entry goes: two remain, the third label is hidden, and
		// the entry now in slot 1 has ObjectID 31, inStore 1 and z of -3.
		Game.Drag(Shelf(1), 400, 300);
		Assert.Equal(2, level.StrArr.length);
		Assert.False(level.StrTxt[2].enabled);
		Assert.Equal(31, Shelf(1).GetComponent<ObjectStatus>().ObjectID);
		Assert.Equal(1, Shelf(1).GetComponent<ObjectStatus>().inStore);
		Assert.Equal(-3, Shelf(1).transform.position.z, 3);
		float x = level.StrTxt[1].transform.position.x;
		// Switching to full screen at 1280x720 through ResetResolution must move the label to the
		// GUI point of world (-155.5, 55, -3).
		level.account.tglfullscr = true;
		level.account.curres = new Resolution { width = 1280, height = 720, refreshRate = 60 };
		((SharedWindows)Object.FindObjectOfType(typeof(SharedWindows))).ResetResolution();
		Assert.NotEqual(x, level.StrTxt[1].transform.position.x, 3);
		Assert.Equal(level.ToGUITxt(new Vector3(-155.5f, 55, -3)).x, level.StrTxt[1].transform.position.x, 4);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void DraggedItemLightsBuildingsAndSellsOnTheConveyor()
	{
		Start(12);
		var item = Shelf(0);
		Host.Over(item);
		Host.Down(); Host.Frame();
		// Screen (225, 270) maps to world x 30, z -175, the cook's drop point, where the cook's
		// red rises to 1.3 while it is hovered.
		Host.Move(225, 270); Host.Run(0.1f);
		Assert.Equal(new Vector3(30, 60, -175), item.transform.position);
		Assert.Equal(1.3f, level.cook.renderer.material.color.r, 3);
		Host.Move(400, 300); Host.Run(0.1f);
		Assert.Equal(1f, level.cook.renderer.material.color.r, 3);
		// Screen (420, 70) is world x 230, z 20; released there, the item is gone within 2
		// seconds, credits rise by SellPrice[44] and ResCount[44] reaches 4.
		Host.Move(420, 70); Host.Run(0.1f);
		Host.Up(); Host.Frame();
		int credits = level.credits;
		Host.Run(2);
		Assert.False(item);
		Assert.Equal(credits + level.SellPrice[44], level.credits);
		Assert.Equal(4, level.ResCount[44]);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void HintArrowsPulseAfterADropOrALongHoldButNotUnderTheTutorialArrow()
	{
		Start(12);
		Host.Over(Shelf(0));
		Host.Down(); Host.Frame();
		// Holding for 4.8 seconds leaves arrow 2 dark; 0.4 seconds more lights arrows 2 and 4.
		Host.Move(400, 300); Host.Run(4.8f);
		Assert.False(level.HintArrows[2].renderer.enabled);
		Host.Run(0.4f);
		Assert.Equal("False False True False True", string.Join(" ", level.HintArrows.Select(a => a.renderer.enabled)));
		Host.Up(); Host.Frame();
		Host.Run(2);
		Assert.False(level.HintArrows[2].renderer.enabled);
		var creature = Shelf(1);
		// Screen (400, 480) is world x -180, z 0, which sets dragzone 4 and lights arrows 0, 3 and
		// 4.
		Game.Drag(creature, 400, 480);
		Assert.Equal(4, level.dragzone);
		Assert.Equal("True False False True True", string.Join(" ", level.HintArrows.Select(a => a.renderer.enabled)));
		Host.Run(2);
		// Once the ArrowHint coroutine runs with 0, the same drag lights no arrow.
		level.lvmess.StartCoroutine("ArrowHint", 0);
		Game.Drag(creature, 400, 480);
		Assert.DoesNotContain(level.HintArrows, a => a.renderer.enabled);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void CookTakesFoodsAndMixerTwoResources()
	{
		Start(12);
		// The cook point (30, -175) takes a food as zone 8; it is consumed by the next frame and
		// the cook is busy, so the next item returns zone 1 and is set down within 15 of (24,
		// -128).
		var food = Drop(level.ResPrefab[1], 30, -175, 8);
		Host.Frame();
		Assert.False(food);
		Assert.True(level.cook.isOccupied);
		Near(24, -128, Drop(level.ResPrefab[14], 30, -175, 1), 15);
		// The mixer at (-50, -195) takes two resources as zone 9 into slot1 and slot2 in drop
		// order; MixPrefab[0] returns 0, a creature is put at exactly (-17, -138), and after 3.5
		// seconds food is 4.
		var a = Drop(level.ResPrefab[14], -50, -195, 9);
		var b = Drop(level.ResPrefab[1], -50, -195, 9);
		Drop(level.MixPrefab[0], -50, -195, 0);
		Near(-17, -138, Drop(level.CreatPrefab[0], -50, -195, 1), 0);
		Assert.Same(a.transform, level.mixer.slot1);
		Assert.Same(b.transform, level.mixer.slot2);
		Host.Run(3.5f);
		Assert.Equal(4, level.food);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void ShopCatapultAndCustomerAreaTakeWhatFits()
	{
		Start(12);
		// Four foods are dropped at (150, 180) with no zone check: the first three fill shop1's
		// slot, slot2 and slot3 in order, and the fourth is put at (68, 137).
		var shop = Enumerable.Range(0, 4).Select(i => Drop(level.ResPrefab[1], 150, 180)).ToArray();
		Assert.Equal(new[] { level.shop1.slot, level.shop1.slot2, level.shop1.slot3 }, shop.Take(3).Select(g => g.transform));
		Near(68, 137, shop[3], 0);
		// The catapult point (-90, 220) loads as zone 3, keeps the dropped object as cargo and
		// switches the cursor to cursor5tx, turned 40 to 50 degrees after half a second; a second
		// load is put back at (-30, 129).
		var load = Drop(level.ResPrefab[1], -90, 220, 3);
		Assert.True(level.catapult.isLoaded);
		Assert.Same(load, level.catapult.cargoobject);
		Assert.Same(level.gui.cursor5tx, level.gui.cursortx);
		Host.Run(0.5f);
		Assert.InRange(level.cursor.transform.eulerAngles.y, 40, 50);
		Near(-30, 129, Drop(level.ResPrefab[14], -90, 220, 1), 0);
		// World (-180, 0) takes no item, returning 1 and setting dragzone 4, the zone the hint
		// drag reaches.
		Near(71, -86, Drop(level.ResPrefab[14], -180, 0, 1), 15);
		Assert.Equal(4, level.dragzone);
		Assert.Equal(0, Host.Errors);
	}

	[Fact]
	public void SceneAndEvoTakeACreatureWhenFree()
	{
		Start(12);
		// The scene at (130, -175) takes a creature as zone 5 and makes it the Singer, and a
		// second creature goes to (62, -125); evo at (10, 220) takes one as zone 10 and puts a
		// resource aside.
		var singer = Drop(level.CreatPrefab[0], 130, -175, 5);
		Assert.Same(singer.transform, level.scene.Singer);
		Near(62, -125, Drop(level.CreatPrefab[1], 130, -175, 1), 0);
		var evolved = Drop(level.CreatPrefab[2], 10, 220, 10);
		Assert.True(level.evo.isOccupied);
		Near(27, 125, Drop(level.ResPrefab[14], 10, 220, 1), 15);
		// After 3.5 seconds the evolved creature is gone, songs and evalcret are 1, and both
		// buildings are free.
		Host.Run(3.5f);
		Assert.False(evolved);
		Assert.Equal(1, level.account.songs);
		Assert.Equal(1, level.account.evalcret);
		Assert.False(level.scene.isOccupied || level.evo.isOccupied);
		Assert.Equal(0, Host.Errors);
	}
}
