/*
 * Builds a playable level scene entirely in code and wires the LevelStatus controller to every
 * object, prefab, clip, texture and layout table it expects. Level first makes the persistent
 * objects and camera through Kept and Camera, then a LevelsInfo holding fifty configurations from
 * Config, then the controller and everything hung on it. Small helpers build the recurring shapes:
 * visible objects, particle and resource prefabs, offset children and placed trees. Objects passed
 * through Host.Prefab become assets. They leave the host's live list, so searches skip them and
 * the host never awakens them, and any child later parented to them becomes an asset too.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Every object made here carries a Renderer, and visible only sets that renderer's enabled
	/// flag, so a hidden object itself stays active.
	/// </summary>
	static GameObject Shown(string name, string tag = "Untagged", bool visible = true)
	{
		var go = Make(name, tag);
		go.AddComponent<Renderer>().enabled = visible;
		return go;
	}

	/// <summary>
	/// The tag is always Untagged. The added component is returned, so callers reach the object
	/// through its transform or gameObject.
	/// </summary>
	static T Shown<T>(string name, bool visible = true) where T : Component
	{
		return Shown(name, "Untagged", visible).AddComponent<T>();
	}

	/// <summary>
	/// The particle object comes from Make, so it has no Renderer. It becomes a prefab before the
	/// emitter is added, and the caller gets its transform.
	/// </summary>
	static Transform Effect(string name)
	{
		var go = Host.Prefab(Make(name));
		go.AddComponent<ParticleEmitter>();
		return go.transform;
	}

	/// <summary>
	/// The parent is assigned before the local position because the parent setter keeps the world
	/// position by rewriting localPosition, which would undo an offset set first. Every child lands
	/// at local (-2, -1, 0), and a child of a prefab becomes part of that prefab through the
	/// setter.
	/// </summary>
	static Transform Child(GameObject parent, string name)
	{
		var c = Shown(name);
		c.transform.parent = parent.transform;
		c.transform.localPosition = new Vector3(-2, -1, 0);
		return c.transform;
	}

	/// <summary>
	/// Resource prefabs are tagged Resource and carry their numeric id in ObjectStatus. The shadow
	/// child is added after Host.Prefab, so it joins the prefab. This helper also makes the
	/// creatures, eggs, mixes, trash and the catapult's stone.
	/// </summary>
	public static GameObject Item(string name, int id)
	{
		var go = Host.Prefab(Shown(name, "Resource"));
		go.AddComponent<AudioSource>();
		go.AddComponent<ObjectStatus>().ObjectID = id;
		go.AddComponent<Resource>();
		Child(go, "ShadowC");
		go.transform.localScale = new Vector3(10, 1, 10);
		return go;
	}

	/// <summary>
	/// Each T passed must declare a public field named dsmoke that can hold a Transform; otherwise
	/// GetField gives null and the SetValue call throws. The smoke emitter starts with emit off.
	/// </summary>
	static Transform Building<T>(string name) where T : Component
	{
		var go = Host.Prefab(Shown(name));
		go.AddComponent<AudioSource>();
		go.AddComponent<BuildingSelect>();
		var b = go.AddComponent<T>();
		var smoke = Child(go, "Smoke");
		smoke.gameObject.AddComponent<ParticleEmitter>().emit = false;
		typeof(T).GetField("dsmoke").SetValue(b, smoke);
		return go.transform;
	}

	/// <summary>
	/// Unlike the other builders, this places a live object at pos rather than a prefab. It gets a
	/// Status child scaled to (10, 1, 2) and the given TreeID.
	/// </summary>
	static GameObject Planted(string name, int id, Vector3 pos)
	{
		var go = Shown(name);
		go.transform.position = pos;
		go.transform.localScale = new Vector3(30, 1, 30);
		Child(go, "Status").localScale = new Vector3(10, 1, 2);
		go.AddComponent<Tree>().TreeID = id;
		return go;
	}

	/// <summary>
	/// ToArray runs make at once for indexes 0 to n - 1 in order, so the objects are created now
	/// and in that order; n = 0 gives an empty array.
	/// </summary>
	static T[] Many<T>(int n, System.Func<int, T> make)
	{
		return Enumerable.Range(0, n).Select(make).ToArray();
	}

	/// <summary>
	/// Every level starts from the same base values. Blocks chosen by i % 5 or by an exact index
	/// then change them in the order written, so a later block wins wherever two touch the same
	/// field. For i = 12, 12 % 5 = 2 adds gifts, merchants and the mixer, and then the i == 12
	/// block adds pirates and five stored items and cuts the goals to two. Parallel arrays such as
	/// goalsID and goalsQuant, or StorageId and StorageQuant, are set together with equal lengths,
	/// and goalsCount matches their length.
	/// </summary>
	public static LevelsInfo.Level Config(int i)
	{
		// hintgrndtyp is i % 5, so level 7 gets 2. The merchant wish chances (50, 50) and the
		// pirate type chances (50, 30, 20) each sum to 100.
		var c = new LevelsInfo.Level {
			credits = 500, tforminglv1max = 7, tformingstep = 1, goalsCount = 3,
			goalsID = new[] { 28, 27, 44 }, goalsQuant = new[] { 1000, 1, 3 },
			nobonus = 5, silverbonus = 50, goldbonus = 100,
			silvertime = new byte[] { 2, 37 }, goldtime = new byte[] { 1, 35 },
			BAvail = new[] { 1, 1, 1, 0, 0 }, isCreatAvail = true, CreatAvail = new[] { 0, 1, 10, 2 },
			piratprob = 1, piratesatime = 300, piratesintmin = 8, piratesintmax = 12,
			mercantintmin = 10, mercantintmax = 20, mercantdeltime = 15,
			mercantwishes = new[] { 44, 45 }, mercantwishesprob = new[] { 50, 50 },
			isSCreat = true, SCreatCount = 1, SCreatAvail = new[] { 0, 1 }, SCreatLevelCountMax = 4,
			iscustomer = true, customerint = 1, hintgrndtyp = (byte)(i % 5)
		};
		if (i % 5 == 1) {
			c.ispirates = true; c.pirateslimat = 6; c.piratesintmin = 2; c.piratesintmax = 4;
			c.ispiratestypes = true; c.piratestypecount = 3; c.piratestypes = new[] { 0, 1, 3 }; c.piratestypesprob = new[] { 50, 30, 20 };
			c.ispiratespacks = true; c.piratpackmin = 2; c.piratpackmax = 3;
		}
		if (i % 5 == 2) {
			c.isBGift = true; c.BGift = new[] { 4, 5, 6, 7, 8 }; c.ismercants = true;
			c.ismixer = true; c.MixAvail = new[] { true, true };
		}
		// Level 9 also falls in the i % 5 == 4 group. This block runs first, and that later block
		// touches none of its fields.
		if (i == 9) {
			c.isBGift = true; c.BGift = new[] { 6 };
			c.isStorage = true; c.StorageId = new[] { 37 }; c.StorageQuant = new[] { 1 };
		}
		if (i % 5 == 3) {
			c.isStorage = true; c.StorageId = new[] { 44, 1, 31 }; c.StorageQuant = new[] { 2, 1, 3 };
			c.isbltwirl = true; c.bltwirl = new[] { 1, 0, 0, 1, 0 }; c.isfltwirl = true; c.twirlcount = 2; c.twirlprice = 150;
		}
		if (i == 12) {
			c.ispirates = true; c.isStorage = true; c.StorageId = new[] { 44, 1, 31, 2, 80 }; c.StorageQuant = new[] { 5, 3, 6, 1, 2 };
			c.goalsCount = 2; c.goalsID = new[] { 28, 44 }; c.goalsQuant = new[] { 1000, 3 };
		}
		if (i % 5 == 4) {
			c.isgrasplaz = true; c.grasplaziertzahlen = 6;
			c.iskreatureplaz = true; c.kreaturegs = 2; c.kreaturetyp = new[] { 0, 2 }; c.kreaturezahlen = new[] { 2, 1 };
			c.SCreatCount = 2;
		}
		return c;
	}

	/// <summary>
	/// id is stored as a byte, so values above 255 wrap; the table it selects from holds fifty
	/// configurations, indexes 0 to 49.
	/// </summary>
	public static void Level(int id)
	{
		Kept();
		Camera();
		var info = Make("LevelsInfo").AddComponent<LevelsInfo>();
		info.LevelId = (byte)id;
		info.levels = Many(50, Config);
		var cres = Make("CreatureRes").AddComponent<CreatureRes>();
		cres.MisungHintergrund = Many(5, i => (Texture)new Texture2D(1, 1) { name = "misung" + i });
		cres.Hintergrund = Many(5, i => (Texture)new Texture2D(1, 1) { name = "background" + i });
		cres.TreesBk = Many(3, i => (Texture)new Texture2D(1, 1) { name = "trees" + i });

		var go = Make("Level");
		go.AddComponent<AudioSource>();
		var level = go.AddComponent<LevelStatus>();
		// Every public AudioClip field of LevelStatus gets a half-second clip named after the
		// field, so a new clip field is filled without changes here.
		foreach (var f in typeof(LevelStatus).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(level, Clip(f.Name));

		var gui = Make("GUI").AddComponent<GUIGroup>();
		gui.gameObject.AddComponent<AudioSource>();
		gui.cursor1tx = new Texture2D(32, 32) { name = "cursor1" };
		gui.cursor5tx = new Texture2D(32, 32) { name = "cursor5" };
		gui.cursor6tx = new Texture2D(32, 32) { name = "cursor6" };
		level.gui = gui;
		level.lvmess = Make("LevelMessages").AddComponent<LevelMessages>();
		level.lvmess.HintArrows = Many(1, i => Shown("TutorialArrow" + i, "Untagged", false).transform);
		// Sixteen arrow positions step x down by 10 from 100: index 0 is (100, 150, 90) and index
		// 15 is (-50, 150, 90).
		level.lvmess.HintArrowPos = Many(16, i => new Vector3(100 - i * 10, 150, 90));
		level.lvmess.SnapArrHintPos = Many(4, i => new Vector2(580, 450 - i * 40));
		level.customer = Shown<Customer>("Customer");
		level.customer.transform.position = new Vector3(-180, 30, 0);
		level.customer.isLanded = true;
		level.cursor = Shown<LevelCursor>("Cursor");
		level.res = Make("ResourceRes").AddComponent<ResourceRes>();
		level.res.dropSnd = Clip("drop");
		// The grass prefab is tagged Grass. Its Grass component is added after it became an asset,
		// so neither AddComponent nor the host awakens it.
		level.res.grass = Host.Prefab(Shown("Grass", "Grass"));
		level.res.grass.AddComponent<Grass>();
		level.greenp = Make("Greenery").AddComponent<GreenPositioning>();
		level.greenp.greenery = Many(5, i => Shown("Green" + i));
		var terra = Make("TerraPlant");
		level.terraplant = terra.AddComponent<TerraPlant>();
		level.terraplant.wind = terra.AddComponent<ParticleEmitter>();
		level.terraplant.pond = Shown("Pond", "Untagged", false).renderer;
		level.terraplant.clouds = Many(3, i => Shown("Cloud" + i, "Untagged", false).renderer);
		level.terraplant.growth = Many(3, i => Shown("FinalPlant" + i).transform);
		var green = Shown("GreenBackground").renderer;
		// The green background starts fully transparent (alpha 0) before ChangeBk receives it.
		green.material.color = new Color(1, 1, 1, 0);
		Make("ChangeBk").AddComponent<ChangeBk>().green = green;

		level.Hintergrmat = Many(3, i => new Material { name = "background" + i });
		level.FMount = Shown("Mount").renderer;
		level.overallplants = Many(37, i => Shown<PlantsAnimation>("Plant" + i, false).transform);
		level.treesctrl = Many(4, i => Shown("TreesCtrl" + i).transform);
		level.trees = Shown<PlantsAnimation>("Trees", false).transform;
		level.treesgrass1 = Many(2, i => Shown<PlantsAnimation>("TreesGrass" + i, false).transform);
		level.treesgrass2 = Many(3, i => Shown<Plant>("GrassTree" + i, false).transform);
		// There is one completion flag per scene goal, four in all, matching the lengths of
		// goalsID and goalsQuant below.
		level.goalsCmp = new bool[4];
		// the scene's own values, kept by the demo level (a configured level overwrites them)
		level.goalsID = new[] { 28, 27, 44, 30 };
		level.goalsQuant = new[] { 1000, 1, 3, 2 };
		level.BAvail = new[] { 0, 0, 0, 0, 0 };
		level.BGift = new[] { 4, 5, 6, 7, 8 };
		level.isHintArr = new bool[5];
		// There are five hidden hint arrows, one per isHintArr flag; their positions are set once
		// the building places exist.
		level.HintArrows = Many(5, i => Shown("HintArrow" + i, "Untagged", false).transform);
		level.rdoor = Shown("RightDoor").transform;
		level.ldoor = Shown("LeftDoor").transform;
		var shelf = Shown("Shelf");
		level.StrTxt = Many(10, i => Make("ShelfText" + i).AddComponent<GUIText>());
		level.StrUnder = shelf.renderer;
		level.StrUnderR = Child(shelf, "ShelfRight");
		level.StrUnderL = Child(shelf, "ShelfLeft");
		level.Salutes = Many(5, i => Make("Salute" + i).AddComponent<ParticleEmitter>());
		foreach (var s in level.Salutes) s.emit = false;
		level.flowers = Make("Flowers").AddComponent<ParticleEmitter>();
		level.flowers2 = Make("Flowers2").AddComponent<ParticleEmitter>();
		level.SnowParticle = Make("Snow").AddComponent<ParticleEmitter>();
		level.flowers.emit = level.flowers2.emit = level.SnowParticle.emit = false;

		level.Twirl = Host.Prefab(Shown("Twirl")).transform;
		level.Twirls = Many(5, i => Shown("Twirl" + i, "Untagged", false).transform);
		// Tables are hidden, tagged Table and numbered in reverse, so Table0 gets id 4 and Table4
		// gets id 0. The tables array that follows starts as five null entries.
		for (int i = 0; i < 5; i++) {
			var table = Shown("Table" + i, "Table", false);
			table.AddComponent<TableBy>().id = 4 - i;
		}
		level.tables = new GameObject[5];

		level.SalutLevel = Effect("SalutLevel");
		level.DnaStarsFly = Effect("DnaStarsFly");
		level.PSPckFallField = Effect("FallField");
		level.PSPckFallConvair = Effect("FallConvair");
		level.Salut = Effect("Salut").gameObject;
		level.Lcone = Effect("LightCone");
		level.BConvf = Effect("LightConeBack");

		level.isBld = new bool[10];
		level.isBld[9] = true;
		// The order of this array fixes building indexes: 3 is the catapult and 7 the scene, as
		// the next two lines assume. Its nine entries match the nine places below.
		level.BldPrefab = new[] {
			Building<Convair>("Convair"), Building<Bank>("Bank"), Building<Chair>("Chair"),
			Building<BuildingCatapult>("Catapult"), Building<Mixer>("Mixer"), Building<Cook>("Cook"),
			Building<Shop1>("Shop"), Building<Scene>("Scene"), Building<EVO>("EVO")
		};
		// The catapult's bullet is a Stone prefab with id 79, the same id the Trash prefab gets.
		level.BldPrefab[3].GetComponent<BuildingCatapult>().bullet = Item("Stone", 79);
		level.BldPrefab[7].GetComponent<Scene>().song = Clip("song", 2);
		var places = new[] { new Vector3(230, 30, 20), new Vector3(-125, 30, 0), new Vector3(60, 30, 120), new Vector3(-90, 30, 220),
			new Vector3(-50, 30, -195), new Vector3(30, 30, -175), new Vector3(150, 30, 180), new Vector3(130, 30, -175), new Vector3(10, 30, 220) };
		// Buildings stand 100 units further along x than their light cones. The first place, (230,
		// 30, 20), becomes (330, 30, 20), while LConeTrans keeps the places unchanged.
		level.BldTrans = places.Select(p => p + new Vector3(100, 0, 0)).ToArray();
		level.Bldfallh = Many(9, i => 100f);
		level.Bldfalls = Many(9, i => 200f);
		level.LConeTrans = places;
		level.LConeScale = Many(9, i => new Vector3(10, 1, 40));
		// Hint arrow i stands 45 along x and 20 up from place 7, 5, 4, 8 or 6 in turn. Arrow 0 at
		// place 7, (130, 30, -175), ends at (175, 50, -175).
		for (int i = 0; i < 5; i++) level.HintArrows[i].position = places[new[] { 7, 5, 4, 8, 6 }[i]] + new Vector3(45, 20, 0);
		// drop zones (xmin, xmax, zmin, zmax): 0 bank area, 1 field, 2 conveyor (from xmin up), 3 catapult, 4 customer area,
		// 5 scene, 6 shop, 8 cook, 9 mixer, 10 EVO; screen point (from the top left) = (z + 400, 300 - x)
		level.Zones = new[] {
			new Vector4(-150, -100, -40, 40), new Vector4(-40, 90, -49, 84), new Vector4(200, 300, -49, 84),
			new Vector4(-120, -60, 190, 250), new Vector4(-200, -160, -40, 40), new Vector4(100, 160, -220, -130),
			new Vector4(120, 180, 147, 220), new Vector4(0, 0, 0, 0), new Vector4(0, 60, -220, -130),
			new Vector4(-80, -20, -230, -160), new Vector4(-20, 40, 190, 250)
		};

		// These tables have 100 slots, and every id made below lies under 100. Slot i sells for 10
		// + i and fetches 20 + i from merchants, so slot 44 gives 54 and 64.
		level.ResCount = new int[100];
		level.SellPrice = Many(100, i => 10 + i);
		level.MercantPrice = Many(100, i => 20 + i);
		// Twelve creatures take their ids from this table, which gives 9 to both index 9 and index
		// 11 and 0 to index 4. Each then gets an AI5.
		level.CreatPrefab = Many(12, i => Item("Creature" + i, new[] { 1, 2, 3, 4, 0, 5, 6, 8, 10, 9, 7, 9 }[i]));
		foreach (var c in level.CreatPrefab) c.AddComponent<AI5>();
		level.ResPrefab = Many(30, i => Item("Res" + (30 + i), 30 + i));
		level.MixPrefab = Many(5, i => Item("Mix" + (80 + i), 80 + i));
		level.EggsPrefab = Many(4, i => Item("Egg" + (65 + i), 65 + i));
		level.Trash = Item("Trash", 79);
		// Skip(14).Take(2) picks Res44 and Res45, the two ids merchants wish for in Config. Each
		// gets a Fruit whose prt is a sparkle emitter on a new child.
		foreach (var f in level.ResPrefab.Skip(14).Take(2)) f.AddComponent<Fruit>().prt = Child(f, "Sparkle").gameObject.AddComponent<ParticleEmitter>();
		var coin = Host.Prefab(Shown("Coin"));
		coin.AddComponent<AudioSource>();
		coin.AddComponent<CoinDrop>().salut = Effect("CoinSalut");
		level.CoinDrop = coin.transform;
		// Tree0 and Bed are placed live rather than as prefabs; only Bed gets a Gradka.
		Planted("Tree0", 0, new Vector3(30, 20, -25));
		Planted("Bed", 1, new Vector3(30, 5, 45)).AddComponent<Gradka>();
		level.water = Host.Prefab(Shown("Water")).transform;
		level.water.gameObject.AddComponent<Water>();
		level.Pirates = Host.Prefab(Shown("Pirate"));
		level.Pirates.AddComponent<AIEnemyPirates>();
		level.Mercantt = Host.Prefab(Shown("Mercant", "Mercant1")).transform;
		level.Mercantt.gameObject.AddComponent<Mercant>();
		level.Flea = Host.Prefab(Shown("Flea")).transform;
		level.Flea.gameObject.AddComponent<FleaAI>();
		level.Star = Host.Prefab(Shown("Star"));
		level.Star.AddComponent<StarFly>();

		level.AwdWnd = Host.Prefab(Shown("AwardWindow")).AddComponent<AwdWndMg>().transform;
		level.ActGj = Many(3, i => Shown("Gadget" + i));
		level.ActGj[2].AddComponent<AudioSource>();
		level.ActGj[2].AddComponent<Siren>().alarm = Clip("alarm");
		// Setting active to false only clears the flag, so the three gadgets, including the siren
		// on gadget 2, stay built but inactive.
		foreach (var g in level.ActGj) g.active = false;
	}
}
