/*
 * Runs one level of the game. Awake reads the level's settings from the LevelsInfo and TTrdg
 * objects in the scene into these fields. Start opens the doors and shows window 0. StartLevel
 * launches the long-running coroutines: pirates, fleas, stars, terraforming decay, building
 * drop-ins, day and night, and snow. During play, other objects report back through UpdateGrass,
 * UpdateTforming and the storage methods, and UpdateGoals ends the level once every goal is met.
 * Dropped objects are sorted into numbered zones by ObjectMouseOver, and ObjectMouseUp then
 * places, stores or hands them to the matching building.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class LevelStatus : MonoBehaviour {
	public CursorStatus cstatus;
	public string tempstr = "";
	/// <summary>
	/// Index into the cres background and tree texture arrays, also passed to GreenPositioning.
	/// Values 2 and 3 skip the star coroutines in StartLevel, 4 starts SnowCircle, and 0 lets the
	/// pond appear when terraforming completes.
	/// </summary>
	public byte hintgrndtyp;
	public Material[] Hintergrmat;
	public bool isHelp;
	public Renderer FMount;
	
	public bool[] MixAvail;
	/// <summary>
	/// Shuffled once in Start. AppearPlants then reveals them in fixed index groups 0–6, 7–13,
	/// 14–20, 21–27 and 28–36, so the array needs at least 37 entries. Which plants fall into each
	/// group changes from play to play.
	/// </summary>
	public Transform[] overallplants;
	
	public Transform[] treesctrl;
	public Transform  trees; 
	public Transform[] treesgrass1;
	public Transform[] treesgrass2;
	/// <summary>
	/// One-shot latches for UpdateTforming, so the tree and tree-grass growth animations start only
	/// once per level.
	/// </summary>
	private bool istrees;
	private bool istreesgrass;
	
	public byte LvID;
	public int goalsCount = 4;
	public int[] goalsQuant;
	public int[] goalsID;
	public bool[] goalsCmp;
	/// <summary>
	/// Holds two time parts and a name. LevelVariablesSetUp overwrites them from the account's
	/// best-time record and pads each time part to two characters.
	/// </summary>
	public Array besttime  = new Array("01", "13", "Player");
	/// <summary>
	/// Awake writes defaults into these two arrays. LevelVariablesSetUp then replaces both arrays
	/// with the level's own, so the defaults survive only when setup returns before loading level
	/// data.
	/// </summary>
	public byte[] silvertime = new byte[2];
	public  byte[] goldtime = new byte[2];
	/// <summary>
	/// Filled in Awake after LevelVariablesSetUp: gold first, then silver. It therefore refers to
	/// whichever time arrays are current at that moment.
	/// </summary>
	public Array times  = new Array();
	
	public int nobonus = 5;
	public int silverbonus = 50;
	public int goldbonus = 100;
	public int curbonus;
	
	public Transform SalutLevel;
	public bool isCreatAvail = true;
	/// <summary>
	/// Inspector default, kept when the level's isCreatAvail is false.
	/// </summary>
	public int[] CreatAvail = {0, 1, 10, 2, 3, 8, 11, 9};
	public Transform DnaStarsFly;
	public Transform DnaSalutes;
	
	public Transform PSPckFallField;
	public Transform PSPckFallConvair;
	public Transform PSPckSelect;
	public Transform PSPckFollow;
	public AudioClip WindSound;
	public AudioClip NightSnd;
	public AudioClip TformSnd;
	public AudioClip FleaDeath;
	public AudioClip DnaAppSnd;
	public AudioClip DnaClickSnd;
	public AudioClip DnaCollectSnd;
	public AudioClip MoneyAppSnd;
	public AudioClip MoneyClickSnd;
	
	public AudioClip EggBreak;
	public AudioClip BankBreak;
	public AudioClip BankWater;
	public AudioClip SpawnCrSnd;
	public AudioClip BornCreatSnd;
	public AudioClip ResAppSnd;
	public AudioClip ColPckSnd;
	public AudioClip ColPutSnd;
	public AudioClip ColIdleSnd;
	public AudioClip ResClkSnd;
	public AudioClip ResFallConvairSnd;
	
	private bool ispirates = true;
	/// <summary>
	/// Each pirate cycle rolls Random.Range(0, piratprob) and attacks only on 0, so the chance per
	/// cycle is 1 in piratprob. With 1, every cycle attacks; with 4, about one cycle in four.
	/// </summary>
	public byte piratprob = 1;
	public float piratesatime = 300;
	/// <summary>
	/// Number of attack waves before EventPirateAttack stops itself. 0 means unlimited waves.
	/// </summary>
	public int pirateslimat;
	public float piratesintmax = 2;
	public float piratesintmin = 1;
	public bool ispiratestypes;
	public int piratestypecount = 1;
	public int[] piratestypes;
	public int[] piratestypesprob;
	
	public bool ispiratespacks;
	public int piratpackmin = 1;
	public int piratpackmax = 4;
	
	private bool ismercants;
	public float mercantintmin = 10;
	public float mercantintmax = 20;
	public float mercantdeltime = 15;
	public int[] mercantwishes = {29};
	public int[] mercantwishesprob = {100};
	
	private bool isbltwirl;
	public int[] bltwirl;
	private bool isfltwirl;
	private int twirlcount = 2;
	public int twirlprice = 100;
	public Transform Twirl;
	public Transform[] Twirls;

	/// <summary>
	/// Count of creatures spawned by CreatureSpawn. Spawning stops once it reaches
	/// SCreatLevelCountMax.
	/// </summary>
	private int SCreatQ;
	public bool isSCreat = true;
	private int[] SCreatAvail = {0, 1};
	/// <summary>
	/// SCreatCount is the number of creatures per spawn (1 or 2 act). SCreatLevelCount is the grass
	/// count that triggers the next spawn, and it grows by SCreatLevel, which itself grows by 1
	/// each time. From 4 and 3 the thresholds run 4, 7, 11, 16, 22.
	/// </summary>
	private byte SCreatCount=2;
	private byte SCreatLevel = 3;
	private byte SCreatLevelCount = 4;
	public GameObject Salut;
	private byte SCreatLevelCountMax = 100;

	public Transform[] HintArrows;
	public bool[] isHintArr;
	public bool ishelp;
	public Vector2[] HintTablePositions;
	public Transform HintTable;
	public GUIText HintTableText;
	public string[] HintTabletxt;

	public Transform rdoor;
	public Transform ldoor;
	
	public bool iscustomer = true;
	public bool iscustomerstd;
	public float customerint = 1.0f;
	
	public TerraPlant terraplant;
	
	public Array arr = new Array();
	public Array terrarr  = new Array();
	public Array resarr  = new Array();

	public Bank bank;
	public GUIGroup gui;
	public Convair convair;
	public BuildingCatapult catapult;
	public Scene scene;
	public Customer customer;
	public Shop1 shop1;
	public Cook cook;
	public Mixer mixer;
	public EVO evo;
	public TTrdg account;
	public LevelsInfo lvinfo;
	public LevelMessages lvmess;
	public LevelCursor cursor;
	public ResourceRes res;
	public CreatureRes cres;
	public GreenPositioning greenp;
	
	public Color Strtxtclr = new Color(1.0f,0,0,1);
	public Array StrArr  = new Array();
	public Array StrIns  = new Array();
	/// <summary>
	/// Z position of each storage slot, written by SortStorage and read by StorageUP. With 10
	/// entries, the shelf can hold at most 10 slots.
	/// </summary>
	private float[] StrArrPos  = new float[10];
	public GUIText[] StrTxt;
	public Renderer StrUnder;
	public Transform StrUnderR;
	public Transform StrUnderL;
	private float StrRpos;
	private float StrLpos;
	public byte gdsmax = 10;

	public bool isComplete;
	public bool isReady;
	public ParticleEmitter[] Salutes;
	public int goo;
	public int food = 3;
	public int credits = 10500;
	public bool isFoodPlace = true;
	
	/// <summary>
	/// Set per building id by BuildBuilding once that building has landed. ObjectMouseOver checks
	/// these flags before a building's zone accepts drops.
	/// </summary>
	public bool[] isBld;
	public bool isCtpld;
	public Vector3[] BldTrans;
	public float[] Bldfallh;
	public float[] Bldfalls;
	public Transform Lcone;
	public Transform BConvf;
	public Vector3[] LConeTrans;
	public Vector3[] LConeScale;
	public float[] LConeStretch;
	
	public Transform FlyGrass;
	
	/// <summary>
	/// dragobj is the id of the object being dragged, read by DownHint. dragzone is the zone
	/// ObjectMouseUp last chose, read by FallDown and ObjectTranslate to decide on dust effects.
	/// </summary>
	public int dragobj;
	public bool isDragObj;
	public int dragzone = -1;
	/// <summary>
	/// Code of the building last highlighted, used by BuildingDeHighLight. Its numbering differs
	/// from the zone numbers: scene 1, cook 3, mixer 4, catapult 5, evo 6, shop 7.
	/// </summary>
	public byte lstbhlt;
	public byte lstzone = 255;
	
	public GameObject Star;
	public GameObject StarClone;
	public Transform StarTrail;
	private Transform CloneStarTrail;
	
	public int Grasscount;
	public int Terracount;
	public int Testcount;
	public Vector4[] Zones;
	public int[] ResCount;
	public int[] SellPrice;
	public int[] MercantPrice;
	public int[] CreatPrice;
	public int[] ResPrice;
	public int[] EggsPrice;
	public int res1price = 300;
	public int res2price = 400;
	public int waterprice = 113;
	public int bankaprice = 15;
	public AudioClip mnyspnd;
	public AudioClip blddeploy;
	public AudioClip bldlight;
	public GameObject[] tables;
	private GameObject[] temptables;
	
	public int[] BldCost;
	public bool isBGift = true;
	public int[] BGift;
	public int[] BAvail;
	public Transform[] BldPrefab;
	public GameObject[] CreatPrefab;
	public GameObject[] ResPrefab;
	public GameObject[] MixPrefab;
	public GameObject[] EggsPrefab;
	public GameObject Trash;
	public GameObject Resource2prefab;
	public GameObject Building1prefab;
	public Transform water;
	
	private GameObject mercant;
	public GameObject Pirates;
	public Transform Mercantt;
	public Transform CoinDrop;
	
	/// <summary>
	/// These drive the plant stages in UpdateTforming. Each stage fires when the terraforming
	/// fraction reaches tformstageit, which then grows by tformstagest, and tformstagest grows by
	/// 0.05. From 0.1 and 0.15, stages fire at fractions 0.1, 0.25, 0.45, 0.7 and 1.0. The wind
	/// stops at tformwndstop.
	/// </summary>
	private float tformstagest = 0.15f;
	private byte tformstage;
	private float tformstageit = 0.1f;
	private float tformwndstop = 0.45f;
	
	public ParticleEmitter flowers;
	public ParticleEmitter flowers2;

	private bool windGoal;
	public bool tformingGoal;
	public float tforminglv1;
	public float tforminglv1max = 7.0f;
	public float tformingstep = 1.0f;

	private float prevtforming;
	private int restformingstep;
	private bool ischeat;
	public Transform Flea;
	
	public bool isgrasplaz;
	public int grasplaziertzahlen;
	
	public bool iskreatureplaz;
	public int kreaturegs;
	public int[] kreaturetyp;
	public int[] kreaturezahlen;
	
	public Transform AwdWnd;
	public Transform TmpAward;
	
	public GameObject[] ActGj;
	public ParticleEmitter[] RainPrtcls;
	
	public ParticleEmitter SnowParticle;
	
	public ParticleEmitter[] PiratHitParticle;
	
	public Transform EggArt;
	public Transform GrainArt;
	
	private GameObject starsst1;
	private GameObject starsst2;
	private GameObject starsst3;
	public Light highlight;
	
	/// <summary>
	/// Order matters: lvinfo and account must be found before LvID, the volumes and help texts are
	/// read. LevelVariablesSetUp must run before the tables and twirls use BAvail and bltwirl.
	/// </summary>
	public void Awake () {
	// With runInBackground false, the player does not run while the application lacks focus.
	Application.runInBackground = false;
	lvinfo = (LevelsInfo)FindObjectOfType(typeof(LevelsInfo));
	starsst1 = GameObject.FindWithTag("MpScrSt1");
	starsst2 = GameObject.FindWithTag("MpScrSt2");
	starsst3 = GameObject.FindWithTag("MpScrSt3");
	
	// Star meshes tagged for the map screen are hidden while a level is played.
	if (starsst1) starsst1.GetComponent<CombineChildren>().Visibility(false);
	if (starsst2) starsst2.GetComponent<CombineChildren>().Visibility(false);
	if (starsst3) starsst3.GetComponent<CombineChildren>().Visibility(false);
	
	account = (TTrdg)FindObjectOfType(typeof(TTrdg));
	audio.volume = account.sndvol;
	gui.audio.volume = account.sndvol;
	cres = (CreatureRes)FindObjectOfType(typeof(CreatureRes));
	
	HintTabletxt = account.LL.Hinttable;
	
	LvID = lvinfo.LevelId;
	// Selects which LevelMessages field receives this level's help text. Levels 0 to 9 each have
	// their own field, and the listed later levels share messages15. From LvID 20 on, the Helptxt
	// index differs from LvID: LvID 20 reads Helptxt[15]. Level 2 also turns on the customer's
	// help.
	if ( LvID == 0 ) lvmess.messages1 = account.LL.Helptxt[0].txt;
	else if ( LvID == 1 ) lvmess.messages2 = account.LL.Helptxt[1].txt;
	else if ( LvID == 2 ) {
		lvmess.messages3 = account.LL.Helptxt[2].txt;
		customer.ishelp = true;
	}
	else if ( LvID == 3 ) lvmess.messages4 = account.LL.Helptxt[3].txt;
	else if ( LvID == 4 ) lvmess.messages5 = account.LL.Helptxt[4].txt;
	else if ( LvID == 5 ) lvmess.messages6 = account.LL.Helptxt[5].txt;
	else if ( LvID == 6 ) lvmess.messages7 = account.LL.Helptxt[6].txt;
	else if ( LvID == 7 ) lvmess.messages8 = account.LL.Helptxt[7].txt;
	else if ( LvID == 8 ) lvmess.messages9 = account.LL.Helptxt[8].txt;
	else if ( LvID == 9 ) lvmess.messages10 = account.LL.Helptxt[9].txt;
	else if ( LvID == 14 ) lvmess.messages15 = account.LL.Helptxt[14].txt;
	else if ( LvID == 11 ) lvmess.messages15 = account.LL.Helptxt[11].txt;
	else if ( LvID == 20 ) lvmess.messages15 = account.LL.Helptxt[15].txt;
	else if ( LvID == 24 ) lvmess.messages15 = account.LL.Helptxt[16].txt; 
	else if ( LvID == 29 ) lvmess.messages15 = account.LL.Helptxt[17].txt; 
	else if ( LvID == 31 ) lvmess.messages15 = account.LL.Helptxt[18].txt; 
	else if ( LvID == 37 ) lvmess.messages15 = account.LL.Helptxt[19].txt; 
	else if ( LvID == 41 ) lvmess.messages15 = account.LL.Helptxt[20].txt; 
	else if ( LvID == 45 ) lvmess.messages15 = account.LL.Helptxt[21].txt; 
	else if ( LvID == 46 ) lvmess.messages15 = account.LL.Helptxt[22].txt;
	
	cstatus = CursorStatus.free;
	
	silvertime[0] = 2;
	silvertime[1] = 37;
	goldtime[0] = 1;
	goldtime[1] = 35;
	
	// Storage count labels get their colour and stay hidden until StorageUP fills a slot.
	for ( int i = 0; i < StrTxt.Length; i++ ){
		StrTxt[i].material.color = Strtxtclr;
		StrTxt[i].enabled = false;
	}
	// Base x positions of the two underlay ends, so SortStorage can widen the underlay from them
	// on each re-layout instead of accumulating offsets.
	StrRpos = StrUnderR.localPosition.x;
	StrLpos = StrUnderL.localPosition.x;
	
	LevelVariablesSetUp();
	// The level's gold and silver arrays are appended here, after setup has replaced them.
	times.Add(goldtime);
	times.Add(silvertime);
	prevtforming = tforminglv1;
	
	temptables = GameObject.FindGameObjectsWithTag("Table");
	// Needs at least five objects tagged Table whose TableBy id runs 0 to 4. Each found table is
	// filed under its id, so tables ends up ordered by id rather than by search order.
	for ( int i = 0; i < 5; i++ ) tables[temptables[i].GetComponent<TableBy>().id] = temptables[i];
	
	for ( int i = 0; i < 5; i++ ) if ( BAvail[i] == 1 ) tables[i].renderer.enabled = true;
	
	// When the level has twirls, each slot with bltwirl 1 shows its twirl instead of the table,
	// and every other twirl object is destroyed. Without twirls, all five are destroyed.
	if (isbltwirl){
		for ( int i = 0; i < 5; i++ )
			if ( bltwirl[i] == 1 ) {
			if ( BAvail[i] == 1 ) tables[i].renderer.enabled = false;
			Twirls[i].renderer.enabled = true;
		} else Destroy(Twirls[i].gameObject);
	} else for ( int i = 0; i < 5; i++ ) Destroy(Twirls[i].gameObject);
	
	// Floating twirls are scattered at random positions at height 5, twirlcount of them.
	if (isfltwirl)
		for ( int i = 0; i < twirlcount; i++ ) Instantiate(Twirl, new Vector3(Random.Range(-60,80), 5, Random.Range(90,-90)), Twirl.rotation);
	
	}
	
	/// <summary>
	/// Does nothing without lvinfo. For an LvID past the end of lvinfo.levels, it only sets
	/// background type 1 and keeps all inspector defaults.
	/// </summary>
	public void LevelVariablesSetUp (){
	if (!lvinfo) return;
	
	if (LvID>=lvinfo.levels.Length){
		hintgrndtyp = 1;
		Hintergrmat[0].mainTexture = cres.MisungHintergrund[hintgrndtyp];
		Hintergrmat[1].mainTexture = cres.Hintergrund[hintgrndtyp];
		Hintergrmat[2].mainTexture = cres.Hintergrund[hintgrndtyp];
		if (hintgrndtyp>0) FMount.renderer.enabled = false;
		
		return;
	}
		
		// The best-time parts are converted to strings, and a single digit gets a leading zero, so
		// 7 becomes "07".
		besttime[0] = "" + account.HS.BstTime[LvID].times[0];
        besttime[1] = "" + account.HS.BstTime[LvID].times[1];
        besttime[2] = account.HS.BstTime[LvID].name;
		
		if (((string)besttime[0]).Length == 1) besttime[0] = "0" + besttime[0];
		if (((string)besttime[1]).Length == 1) besttime[1] = "0" + besttime[1];
		
		// Arrays read here are array references shared with the lvinfo level entry. goalsCmp is
		// not loaded and must already hold at least goalsCount entries.
		credits = lvinfo.levels[LvID].credits;
		tforminglv1max = lvinfo.levels[LvID].tforminglv1max;
		tformingstep = lvinfo.levels[LvID].tformingstep;
		goalsCount = lvinfo.levels[LvID].goalsCount;
		goalsID = lvinfo.levels[LvID].goalsID;
		goalsQuant = lvinfo.levels[LvID].goalsQuant;
		nobonus = lvinfo.levels[LvID].nobonus;
		silverbonus = lvinfo.levels[LvID].silverbonus;
		goldbonus = lvinfo.levels[LvID].goldbonus;
		silvertime = lvinfo.levels[LvID].silvertime;
		goldtime = lvinfo.levels[LvID].goldtime;
		
		isBGift = lvinfo.levels[LvID].isBGift;
		// Each optional feature flag decides whether its group of fields is overwritten. When a
		// flag is off, the inspector defaults for that group stay in place.
		if (isBGift) BGift = lvinfo.levels[LvID].BGift;
		BAvail = lvinfo.levels[LvID].BAvail;
		isCreatAvail = lvinfo.levels[LvID].isCreatAvail;
		if (isCreatAvail) CreatAvail = lvinfo.levels[LvID].CreatAvail;
		ispirates = lvinfo.levels[LvID].ispirates;
		if (ispirates) {
			piratprob = lvinfo.levels[LvID].piratprob;
			piratesatime = lvinfo.levels[LvID].piratesatime;
			pirateslimat = lvinfo.levels[LvID].pirateslimat;
			piratesintmax = lvinfo.levels[LvID].piratesintmax;
			piratesintmin = lvinfo.levels[LvID].piratesintmin;
		}
		ismercants = lvinfo.levels[LvID].ismercants;
		if (ismercants){
			mercantintmin = lvinfo.levels[LvID].mercantintmin;
			mercantintmax = lvinfo.levels[LvID].mercantintmax;
			mercantdeltime = lvinfo.levels[LvID].mercantdeltime;
			mercantwishes = lvinfo.levels[LvID].mercantwishes;
			mercantwishesprob = lvinfo.levels[LvID].mercantwishesprob;
		}
		
		isSCreat = lvinfo.levels[LvID].isSCreat;
		if (isSCreat) {
			SCreatCount = lvinfo.levels[LvID].SCreatCount;
			SCreatAvail = lvinfo.levels[LvID].SCreatAvail;
			SCreatLevelCountMax = lvinfo.levels[LvID].SCreatLevelCountMax;
		}
		
		if (lvinfo.levels[LvID].ismixer) MixAvail = lvinfo.levels[LvID].MixAvail;
		
		// Each StorageId/StorageQuant pair becomes one shelf entry holding an id and a quantity.
		// The quantity is also added to ResCount, so preset stock counts toward goals. StorageUP
		// with replace false spawns the object and appends the slot. StorageQuant needs at least
		// as many entries as StorageId.
		if (lvinfo.levels[LvID].isStorage){
			for ( int i=0; i<lvinfo.levels[LvID].StorageId.Length; i++ ){
				Array temparr = new Array(2);
				temparr[0] = lvinfo.levels[LvID].StorageId[i];
				temparr[1] = lvinfo.levels[LvID].StorageQuant[i];
				ResCount[System.Convert.ToInt32(temparr[0])] += System.Convert.ToInt32(temparr[1]);
				StrArr.Add(temparr);
				StorageUP(System.Convert.ToInt32(temparr[0]), (byte)i, false);
			}
		}
		
		ispiratestypes = lvinfo.levels[LvID].ispiratestypes;
		if (ispiratestypes){
			piratestypecount = lvinfo.levels[LvID].piratestypecount;
			piratestypes = lvinfo.levels[LvID].piratestypes;
			piratestypesprob = lvinfo.levels[LvID].piratestypesprob;
		}
		
		ispiratespacks = lvinfo.levels[LvID].ispiratespacks;
		if (ispiratespacks){
			piratpackmin = lvinfo.levels[LvID].piratpackmin;
			piratpackmax = lvinfo.levels[LvID].piratpackmax;
		}
		
		isbltwirl = lvinfo.levels[LvID].isbltwirl;
		if (isbltwirl){
			bltwirl = lvinfo.levels[LvID].bltwirl;
			// Floating twirls are only read from level data when slot twirls are enabled.
			isfltwirl = lvinfo.levels[LvID].isfltwirl;
			if (isfltwirl) twirlcount = lvinfo.levels[LvID].twirlcount;
			twirlprice = lvinfo.levels[LvID].twirlprice;
		}
		
		iscustomer = lvinfo.levels[LvID].iscustomer;
		iscustomerstd = lvinfo.levels[LvID].iscustomerstd;
		customerint = lvinfo.levels[LvID].customerint;
		
		
		
		hintgrndtyp = lvinfo.levels[LvID].hintgrndtyp;
		// Sets the back tree textures per background type. Types 1 and 4 change only one of the
		// two tree controls and leave the other as set in the scene.
		if ( hintgrndtyp == 0 ) {
			treesctrl[2].renderer.material.mainTexture = cres.TreesBk[0];
			treesctrl[3].renderer.material.mainTexture = cres.TreesBk[0];
		} else if ( hintgrndtyp == 1 ) {
			treesctrl[2].renderer.material.mainTexture = cres.TreesBk[2];
		} else if ( hintgrndtyp == 2 ) {
			treesctrl[2].renderer.material.mainTexture = cres.TreesBk[2];
			treesctrl[3].renderer.material.mainTexture = cres.TreesBk[2];
		} else if ( hintgrndtyp == 3 ) {
			treesctrl[2].renderer.material.mainTexture = cres.TreesBk[1];
			treesctrl[3].renderer.material.mainTexture = cres.TreesBk[1];
		} else if ( hintgrndtyp == 4 ){
			treesctrl[3].renderer.material.mainTexture = cres.TreesBk[2];
		}
		greenp.SetPositioning(hintgrndtyp);
		
		
		isgrasplaz = lvinfo.levels[LvID].isgrasplaz;
		if (isgrasplaz) grasplaziertzahlen = lvinfo.levels[LvID].grasplaziertzahlen;
		
		iskreatureplaz = lvinfo.levels[LvID].iskreatureplaz;
		if (iskreatureplaz){
			kreaturegs = lvinfo.levels[LvID].kreaturegs;
			kreaturetyp = lvinfo.levels[LvID].kreaturetyp;
			kreaturezahlen = lvinfo.levels[LvID].kreaturezahlen;
		}
		
		Hintergrmat[0].mainTexture = cres.MisungHintergrund[hintgrndtyp];
		Hintergrmat[1].mainTexture = cres.Hintergrund[hintgrndtyp];
		Hintergrmat[2].mainTexture = cres.Hintergrund[hintgrndtyp];
		if (hintgrndtyp>0) FMount.renderer.enabled = false;

		// Scatters preset grass across roughly -80..80 on x and z at height -0.5.
		if (isgrasplaz)
			for ( int i = 0; i < grasplaziertzahlen; i++ ) Instantiate(res.grass, new Vector3(Random.Range(-80,80), -0.5f, Random.Range(-80,80)), res.grass.transform.rotation);
		
		
		
		// Preset creatures come in kreaturegs groups. Group i spawns kreaturezahlen[i] copies of
		// the prefab at index kreaturetyp[i].
		if (iskreatureplaz)
			for (int i = 0; i < kreaturegs; i++)
				for (int j = 0; j < kreaturezahlen[i]; j++)
					Instantiate(CreatPrefab[kreaturetyp[i]], new Vector3(Random.Range(-80,80), 0, Random.Range(-80,80)), CreatPrefab[kreaturetyp[i]].transform.rotation);
	}
	
	/// <summary>
	/// Window 0 appears only after the door animation has finished. The plants are shuffled before
	/// any AppearPlants call can run.
	/// </summary>
	public IEnumerator Start () {
		yield return StartCoroutine(OpenDoors(true));
		gui.istbeladen = true;
		gui.StartCoroutine(gui.AppearWnd(0));
		ShufflePlants();
		UpdateGoals();
	}
	
	/// <summary>
	/// Coroutines started by string name can be stopped by name: EventPirateAttack stops itself,
	/// and UpdateTforming stops TerraDeplete. Buildings 0 and 1 always drop in, 2 depends on the
	/// account's LevelAv entry, 3 comes with pirates, and gift ids come from BGift.
	/// </summary>
	public void StartLevel () {
		if (ispirates) StartCoroutine("EventPirateAttack");
		StartCoroutine(EventInsectsAttack());
		
		if (hintgrndtyp!=2 && hintgrndtyp!=3){
			StartCoroutine(EventStarFly());
			StartCoroutine(EventStarShow());
		}
		
		if (tformingstep>0) StartCoroutine("TerraDeplete");
		StartCoroutine(BuildBuilding(0));
		StartCoroutine(BuildBuilding(1));
		if (account.Acc1.LevelAv[4]>=2) StartCoroutine(BuildBuilding(2));
		if (ispirates) StartCoroutine(BuildBuilding(3));
		if (isBGift)
			for ( int i = 0; i < BGift.Length; i++ )
				StartCoroutine(BuildBuilding(BGift[i]));
		StartCoroutine(SunCircle());
		if (hintgrndtyp == 4) StartCoroutine(SnowCircle());
		// Gadget objects are switched on when the account owns them; two of them only on levels
		// with pirates.
		if (account.GadjetsAv[6] && ispirates) ActGj[0].active = true;
		if (account.GadjetsAv[4]) ActGj[1].active = true;
		if (account.GadjetsAv[11] && ispirates) ActGj[2].active = true;
		
	}
		
	
	/// <summary>
	/// With open true, both doors first snap to x -1.66 (left) and 1.6 (right). They then slide in
	/// opposite directions at 3 units per second until the left one passes 1.00879. The right door
	/// travels 2.74 against the left door's 2.67, so the final snap also moves it its last 0.07.
	/// With open false, they slide back at 6 units per second.
	/// </summary>
	public IEnumerator OpenDoors(bool open)
	{
		Vector3 pos;

		if (open)
		{
			pos =  ldoor.localPosition;
			pos.x = -1.66f;
			ldoor.localPosition = pos;
			
			pos =  rdoor.localPosition;
			pos.x = 1.6f;
			rdoor.localPosition = pos;
			
			while ( ldoor.localPosition.x < 1.00879f )
			{
				pos =  ldoor.localPosition;
				pos.x += 3 * Time.deltaTime;
				ldoor.localPosition = pos;
				
				pos =  rdoor.localPosition;
				pos.x -= 3 * Time.deltaTime;
				rdoor.localPosition = pos;
				yield return null;
			}
			
			pos =  ldoor.localPosition;
			pos.x = 1.00879f;
			ldoor.localPosition = pos;
			
			pos =  rdoor.localPosition;
			pos.x = -1.13952f;
			rdoor.localPosition = pos;
		} 
		else
		{
			while ( ldoor.localPosition.x > -1.66f )
			{
				pos =  ldoor.localPosition;
				pos.x -= 6 * Time.deltaTime;
				ldoor.localPosition = pos;
				
				pos =  rdoor.localPosition;
				pos.x += 6 * Time.deltaTime;
				rdoor.localPosition = pos;
				yield return null;
			}
			
			pos =  ldoor.localPosition;
			pos.x = -1.66f;
			ldoor.localPosition = pos;
			
			pos =  rdoor.localPosition;
			pos.x = 1.6f;
			rdoor.localPosition = pos;
		}
	}
	
	public void ShufflePlants() 
	{
		byte index;
		Transform temppl;
		
		// Makes 200 swaps, each exchanging a random entry with the last one. The byte cast limits
		// this to arrays of at most 256 entries.
		for ( int i = 0; i < 200; i++ )
		{
			index = (byte)Random.Range(0, overallplants.Length);
			temppl = overallplants[overallplants.Length-1];
			overallplants[overallplants.Length-1] = overallplants[index];
			overallplants[index] = temppl;
		}
	}
	
	public IEnumerator AppearPlants(byte id)
	{
		PlantsAnimation anim;
		
		// Each plant's Grow must finish before the next plant in the group starts, so a group
		// appears one plant at a time. Ids above 4 do nothing.
		if (id == 0)
			for ( int i = 0; i < 7; i++ ){
				anim = overallplants[i].GetComponent<PlantsAnimation>();
				anim.UnHide(true);
				yield return anim.StartCoroutine(anim.Grow());
			}
		else if (id == 1)
			for ( int i = 7; i < 14; i++ ){
				anim = overallplants[i].GetComponent<PlantsAnimation>();
				anim.UnHide(true);
				yield return anim.StartCoroutine(anim.Grow());
			}
		else if (id == 2)
			for ( int i = 14; i < 21; i++ ){
				anim = overallplants[i].GetComponent<PlantsAnimation>();
				anim.UnHide(true);
				yield return anim.StartCoroutine(anim.Grow());
			}
		else if (id == 3)
			for ( int i = 21; i < 28; i++ ){
				anim = overallplants[i].GetComponent<PlantsAnimation>();
				anim.UnHide(true);
				yield return anim.StartCoroutine(anim.Grow());
			}
		else if (id == 4)
			for ( int i = 28; i < 37; i++ ){
				anim = overallplants[i].GetComponent<PlantsAnimation>();
				anim.UnHide(true);
				yield return anim.StartCoroutine(anim.Grow());
			}
		else yield break;
	}
	
	/// <summary>
	/// Recounts grass by tag. The resulting arr also decides TerraDeplete's decay rate. Each call
	/// starts a separate CreatureSpawn attempt when spontaneous creatures are enabled.
	/// </summary>
	public void UpdateGrass ()
	{
		arr = new Array(GameObject.FindGameObjectsWithTag("Grass"));
		Grasscount = arr.length;
		if (isSCreat) StartCoroutine(CreatureSpawn());
	}
	
	public void UpdateTerra ()
	{
		terrarr = new Array(GameObject.FindGameObjectsWithTag("Terra"));
		Terracount = terrarr.length;
	}
	
	public void UpdateRes ()
	{
		resarr = new Array(GameObject.FindGameObjectsWithTag("Resource"));
	}
	
	/// <summary>
	/// Every threshold here compares the fraction tforminglv1/tforminglv1max, so it is called after
	/// each change to tforminglv1, by TerraDeplete and presumably by growth elsewhere.
	/// </summary>
	public void UpdateTforming (){
		
		// The wind stops once, when the fraction first reaches tformwndstop (0.45).
		if (!windGoal && tforminglv1/tforminglv1max >= tformwndstop) {
		terraplant.StopWind();
		windGoal = true;
		}
	
		// Runs once when terraforming is full. It stops the decay, blends the background, adds the
		// pond on type 0, places clouds and runs the final growth.
		if (tforminglv1>=tforminglv1max && !tformingGoal) {
			ChangeBk cb = (ChangeBk)FindObjectOfType(typeof(ChangeBk));
			tformingGoal = true;
			StopCoroutine("TerraDeplete");
			gui.StartCoroutine(gui.TformingMessage());
			cb.StartCoroutine(cb.BlendBk());
			if ( hintgrndtyp == 0 ) terraplant.StartCoroutine(terraplant.WaterPond());
			terraplant.CloudsPlace();
			terraplant.StartCoroutine(terraplant.EndGrowth());
		}
		
		// At most one plant stage advances per call, so a jump across two thresholds reveals the
		// second group on the next call. Worked through the defaults: at a fraction of 0.3, stage
		// 0 fires now and stage 1 on the following call.
		if ( tforminglv1/tforminglv1max >= tformstageit && tformstage < 5 )
		{
			tformstageit += tformstagest;
			tformstagest += 0.05f;
			StartCoroutine(AppearPlants(tformstage));
			tformstage += 1;
		}
		
		// Trees grow at half the maximum, the tree grass earlier at 0.4.
		if ( tforminglv1/tforminglv1max >= 0.5f && !istrees )
		{
		istrees = true;
		PlantsAnimation anim = trees.GetComponent<PlantsAnimation>();
		anim.UnHide(true);
		anim.StartCoroutine(anim.Grow());
		}
		
		if ( tforminglv1/tforminglv1max >= 0.4f && !istreesgrass )
		{
		istreesgrass = true;
		PlantsAnimation anim = treesgrass1[0].GetComponent<PlantsAnimation>();
		anim.UnHide(true);
		anim.StartCoroutine(anim.Grow());
		anim = treesgrass1[1].GetComponent<PlantsAnimation>();
		anim.UnHide(true);
		anim.StartCoroutine(anim.Grow());
		treesgrass2[1].GetComponent<Plant>().Growth();
		treesgrass2[0].GetComponent<Plant>().Growth();
		treesgrass2[2].GetComponent<Plant>().Growth();
		}
		
		// Rechecked here so a goal of type 27 completes as soon as the maximum is reached.
		UpdateGoals();
	}
	
	/// <summary>
	/// Goal id 28 compares goalsQuant against credits, and id 27 needs full terraforming. Any other
	/// id indexes ResCount, for example goalsID 30 with goalsQuant 5 needs ResCount[30] &gt;= 5. A
	/// goal once met stays met even if the count later drops. With goalsCount 0, the first call
	/// completes the level.
	/// </summary>
	public void UpdateGoals()
	{
		if ( isComplete == false )
		{
			for ( int i = 0; i < goalsCount; i++ )
			{
				if ( goalsCmp[i] == false )
				{
				    if ( goalsID[i] == 28 )
					{
						if (goalsQuant[i] <= credits)
						{
							goalsCmp[i] = true;
							gui.StartCoroutine(gui.FlyGoals(i));
						}
					} else if (goalsID[i] == 27)
					{
						if (tforminglv1>=tforminglv1max)
						{
							goalsCmp[i] = true;
							gui.StartCoroutine(gui.FlyGoals(i));
						}
					} else
					{
						if (goalsQuant[i] <= ResCount[goalsID[i]])
						{
							goalsCmp[i] = true;
							gui.StartCoroutine(gui.FlyGoals(i));
						}
					}
				}   
			}
			
			// Any unmet goal ends the check. Otherwise the level completes once: the timer stops,
			// the bonus is calculated, fireworks start and window 2 appears.
			for ( int i = 0; i < goalsCount; i++ )
			{
				if ( goalsCmp[i] == false ) return;
			}
			
			isComplete = true;
			gui.StopCoroutine("Timer");
			gui.CalcBonus();
			StartCoroutine(EndSalut());
			gui.StartCoroutine(gui.AppearWnd(2));
			
		}
	}
	
	/// <summary>
	/// Each award is granted at most once, when its account counter passes its threshold. The
	/// account is saved on every call, whether or not anything changed.
	/// </summary>
	public void UpdateAwards()
	{
		if (!account.Acc1.RewardAv[0] && account.customers>=300) {
		account.Acc1.RewardAv[0] = true;
		ShowAward(0);
		}
		if (!account.Acc1.RewardAv[1] && account.mixes>=450) {
		account.Acc1.RewardAv[1] = true;
		ShowAward(1);
		}
		if (!account.Acc1.RewardAv[7] && account.pirates>=220) {
		account.Acc1.RewardAv[7] = true;
		ShowAward(7);
		}
		if (!account.Acc1.RewardAv[8] && account.songs>=150) {
		ShowAward(8);
		account.Acc1.RewardAv[8] = true;
		}
		if (!account.Acc1.RewardAv[10] && account.evalcret>=300) {
		ShowAward(10);
		account.Acc1.RewardAv[10] = true;
		}
		if (!account.Acc1.RewardAv[9] && account.fruits>=410) {
		ShowAward(9);
		account.Acc1.RewardAv[9] = true;
		}
		account.SaveAccount(account.lastaccount);
	}
	
	/// <summary>
	/// AwdWnd serves as a template: its id, position, scale and rotation are set, then a copy is
	/// made, and an earlier copy is killed first. Time.timeScale stays 0 until other code restores
	/// it. Coroutines waiting on WaitForSeconds, including the EndSalut just started, pause
	/// meanwhile.
	/// </summary>
	public void ShowAward(byte id){
		StartCoroutine(EndSalut());
		AwdWnd.GetComponent<AwdWndMg>().id = id;
		AwdWnd.position = new Vector3(25,84,0);
		AwdWnd.localScale = new Vector3(-300,1,-150);
		Vector3 rot = AwdWnd.eulerAngles;
		rot.y = 90;
		AwdWnd.eulerAngles = rot;
		
		if (TmpAward) TmpAward.GetComponent<AwdWndMg>().Kill();
		TmpAward = (Transform)Instantiate(AwdWnd, AwdWnd.position, AwdWnd.rotation);
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Removes one item from shelf slot inStore. While the count stays above zero, StorageUP
	/// replace true puts a fresh object in the same slot. At zero, the slot is dropped from both
	/// lists, the labels are rebuilt, and each remaining object gets its new index. With slots A:3
	/// and B:1, taking from B removes it and leaves A alone at index 0.
	/// </summary>
	public void UpdateBank(byte inStore)
	{
		IList entry = (IList)StrArr[inStore];
		int id = System.Convert.ToInt32(entry[0]);
		entry[1] = System.Convert.ToInt32(entry[1]) - 1;
		
		StrTxt[inStore].text = entry[1] + "";
		
		if ( System.Convert.ToInt32(entry[1]) <= 0 )
		{
			// Hidden here. SortStorage turns the underlay back on when any slot remains.
			StrUnder.enabled = false;
			StrArr.RemoveAt(inStore);
			StrIns.RemoveAt(inStore);
			for ( int i = 0; i < StrTxt.Length; i++ ) StrTxt[i].enabled = false;
			for ( int i = 0; i < StrArr.length; i++ )
			{
				((GameObject)StrIns[i]).GetComponent<ObjectStatus>().inStore = (byte)i;
				StrTxt[i].enabled = true;
				StrTxt[i].text = ((IList)StrArr[i])[1] + "";
			}
			if ( StrArr.length > 0 ) SortStorage();
		} else StorageUP(id, inStore, true);
	}

	/// <summary>
	/// The id range picks the prefab array: 65–68 eggs (id-65), 30–59 resources (id-30), 79 trash,
	/// above 79 mixes (id-80), below 29 creatures. Non-creature copies are re-tagged Null, so tag
	/// searches such as UpdateRes do not pick up shelf objects.
	/// </summary>
	public void StorageUP ( int ID, byte inStore, bool replace)
	{
		GameObject go = null;
		
		if ( ID <= 68 && ID >= 65 ) go = (GameObject)Instantiate(EggsPrefab[ID-65], new Vector3(-137,55,StrArrPos[inStore]), EggsPrefab[ID-65].transform.rotation);
		else if ( ID < 60 && ID > 29 )
		{
			go = (GameObject)Instantiate(ResPrefab[ID-30], new Vector3(-137,55,StrArrPos[inStore]), ResPrefab[ID-30].transform.rotation);
			go.tag = "Null";
			if (go.GetComponent<ObjectStatus>().ObjectID == 44 || go.GetComponent<ObjectStatus>().ObjectID == 45) go.GetComponent<ObjectStatus>().isBlocked = false;
		}
		else if ( ID == 79 )
		{
			go = (GameObject)Instantiate(Trash, new Vector3(-137,55,StrArrPos[inStore]), Trash.transform.rotation);
			go.tag = "Null";
		}
		else if ( ID > 79 )
		{
			go = (GameObject)Instantiate(MixPrefab[ID-80], new Vector3(-137,55,StrArrPos[inStore]), MixPrefab[ID-80].transform.rotation);
			go.tag = "Null";
		}
		
		if ( ID < 29 )
		{
		// Creature ids map to prefab indexes through this table rather than directly: 0 uses
		// prefab 4, 1–4 use 0–3, 7 uses 10, 8 uses 7, 9 uses 11 and 10 uses 8.
		if ( ID == 1 ) go = (GameObject)Instantiate(CreatPrefab[0], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[0].transform.rotation);
		else if ( ID == 2 ) go = (GameObject)Instantiate(CreatPrefab[1], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[1].transform.rotation);
		else if ( ID == 3 ) go = (GameObject)Instantiate(CreatPrefab[2], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[2].transform.rotation);
		else if ( ID == 4 ) go = (GameObject)Instantiate(CreatPrefab[3], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[3].transform.rotation);
		else if ( ID == 0 ) go = (GameObject)Instantiate(CreatPrefab[4], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[4].transform.rotation);
		else if ( ID == 5 ) go = (GameObject)Instantiate(CreatPrefab[5], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[5].transform.rotation);
		else if ( ID == 6 ) go = (GameObject)Instantiate(CreatPrefab[6], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[6].transform.rotation);
		else if ( ID == 7 ) go = (GameObject)Instantiate(CreatPrefab[10], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[10].transform.rotation);
		else if ( ID == 8 ) go = (GameObject)Instantiate(CreatPrefab[7], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[7].transform.rotation);
		else if ( ID == 10 ) go = (GameObject)Instantiate(CreatPrefab[8], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[8].transform.rotation);
		else if ( ID == 9 ) go = (GameObject)Instantiate(CreatPrefab[11], new Vector3(-137,55,StrArrPos[inStore]), CreatPrefab[11].transform.rotation);
		else go = null;
		
		// Shelf creatures are stunned so they stay put on the shelf.
		if (go) go.GetComponent<AI5>().isStuned = true;
		
		} else {
			// Shelf items are marked as dragged and run their Swim coroutine.
			go.GetComponent<ObjectStatus>().isDrag = true;
			go.GetComponent<Resource>().StartCoroutine("Swim");
		}
		
		// Replace keeps the slot index and only swaps the object. Appending shows the label at the
		// new last index and re-lays the whole shelf.
		if ( replace ) StrIns[inStore] = go;
		else
		{
			StrIns.Add(go);
			StrTxt[StrIns.length - 1].enabled = true;
			StrTxt[StrIns.length - 1].text = ((IList)StrArr[StrIns.length - 1])[1] + "";
			SortStorage();
		}
		
		// The object keeps its slot index so UpdateBank can find its entry when it is taken.
		go.GetComponent<ObjectStatus>().inStore = inStore;
	}
	
	public void SortStorage()
	{
		Vector3 underpos;
		
		// Slots are spaced 26 apart in z around a middle of z 10, starting at ht = 10 + 13·(n-1).
		// With 3 entries, ht is 36 and the slots sit at 36, 10 and -16. Needs at least one entry,
		// since slot 0 is placed unconditionally.
		float ht = 10 + 13 * (StrArr.length - 1);
		StrArrPos[0] = ht;
		
		((GameObject)StrIns[0]).transform.position = new Vector3(-137,55,ht);
		StrTxt[0].transform.position = ToGUITxt (new Vector3(-155.5f,55,ht));
		
		StrUnder.enabled = true;
		underpos = StrUnderR.localPosition;
		underpos.x = StrRpos;
		StrUnderR.localPosition = underpos;
		underpos = StrUnderL.localPosition;
		underpos.x = StrLpos;
		StrUnderL.localPosition = underpos;
		
		if ( StrArr.length > 1){
			for ( int i = 1; i < StrArr.length; i++ )
			{
				StrArrPos[i] = ht-i*26;
				((GameObject)StrIns[i]).transform.position = new Vector3(-137,55, ht-i*26);
				StrTxt[i].transform.position = ToGUITxt (new Vector3(-155.5f,55,ht-i*26));
			}
			underpos = StrUnderR.localPosition;
			// Each extra entry moves both underlay ends 0.0046 further out from their recorded
			// base positions.
			underpos.x = StrRpos + 0.0046f*(StrArr.length - 1);
			StrUnderR.localPosition = underpos;
			underpos = StrUnderL.localPosition;
			underpos.x = StrLpos - 0.0046f*(StrArr.length - 1);
			StrUnderL.localPosition = underpos;
		}
	}
	
	/// <summary>
	/// Repeats only the label part of the SortStorage layout. ToGUITxt depends on the camera and
	/// screen size, so labels must be re-projected when these change, while the objects keep their
	/// world positions.
	/// </summary>
	public void ScaleTxts() {
		if (StrArr.length <= 0) return;

		float ht = 10 + 13 * (StrArr.length - 1);
		for ( int i = 0; i < StrArr.length; i++ ) StrTxt[i].transform.position = ToGUITxt (new Vector3(-155.5f,55,ht-i*26));
	}
	
	/// <summary>
	/// Projects a world point to screen pixels, then divides by the screen size. This gives the 0–1
	/// viewport coordinates a GUIText position uses. For example, x = 512 on a 1024-wide screen
	/// becomes 0.5.
	/// </summary>
	public Vector3 ToGUITxt(Vector3 ps)
	{
		Vector3 pos = Camera.main.WorldToScreenPoint(ps);
		pos.x = pos.x / Screen.width;
		pos.y = pos.y / Screen.height;
		
		return pos;
	}
	
	public IEnumerator EndSalut(){
		float randsz;
		byte zdir;
		// Launches 30 fireworks 0.2 to 0.7 seconds apart, each on one of two far z sides chosen at
		// random. The whole show lasts roughly 13 seconds.
		for ( int i = 0; i < 30; i ++ ) {
			zdir = (byte)Random.Range(0,2);
			if (zdir == 0) randsz = Random.Range(-200,-250);
			else randsz = Random.Range(200,250);
			Instantiate(SalutLevel, new Vector3(Random.Range(-100,100), 80, randsz), SalutLevel.rotation);
			yield return new WaitForSeconds(Random.Range(0.2f, 0.7f));
		}
	}
	
	public IEnumerator FlowersFly(){
		flowers.emit = true;
		flowers2.emit = true;
		yield return new WaitForSeconds(0.5f);
		flowers.emit = false;
		flowers2.emit = false;
	}
	
	/// <summary>
	/// Spawns the light cone and its partner effect around the building's drop point, then widens
	/// both in ten steps of +10 on x. After that, the building falls by Bldfallh[id] at
	/// Bldfalls[id] units per second. All per-id arrays must cover the id, and the prefab needs an
	/// AudioSource.
	/// </summary>
	public IEnumerator BuildBuilding ( int id )
	{
		Transform tr1;
		Transform flf;
		Transform bcf;
		Vector3 scl;
		Vector3 pos;
		
		flf = (Transform)Instantiate(Lcone, LConeTrans[id] - new Vector3(0, 5, 0), Lcone.rotation);
		bcf = (Transform)Instantiate(BConvf, LConeTrans[id] + new Vector3(0, 5, 0), BConvf.rotation);
		flf.localScale = LConeScale[id];
		bcf.localScale = LConeScale[id];
		tr1 = (Transform)Instantiate(BldPrefab[id], BldTrans[id], BldPrefab[id].rotation);
		
		for ( int i = 0; i < 10; i++ ) 
		{
			scl = flf.localScale;
			scl.x += 10;
			flf.localScale = scl;
			scl = bcf.localScale;
			scl.x += 10;
			bcf.localScale = scl;
			yield return new WaitForSeconds (0.01f);
		}
		
		tr1.audio.volume = account.sndvol;
		tr1.audio.PlayOneShot(bldlight);
		yield return StartCoroutine(BuildingFall(tr1, Bldfallh[id], Bldfalls[id]));
		
		tr1.audio.PlayOneShot(blddeploy);
		Destroy( flf.gameObject );
		Destroy( bcf.gameObject );
		
		// Each case stores the scene's instance of that building type in its field and sets isBld,
		// which makes its drop zone active. It then runs smoke for a second. Some cases lower the
		// building by 5 afterwards. The mixer is first placed at a fixed height before Deploy, the
		// shop starts merchant visits, and the catapult starts loading bullets.
		switch ( id )
		{
			case 0:
				convair = (Convair)FindObjectOfType(typeof(Convair));
				isBld[id] = true;
				tr1.GetComponent<Convair>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Convair>().dsmoke.particleEmitter.emit = false;
			break;
			
			case 1:
				bank = (Bank)FindObjectOfType(typeof(Bank));
				isBld[id] = true;
				tr1.GetComponent<Bank>().Deploy();
				tr1.GetComponent<Bank>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Bank>().dsmoke.particleEmitter.emit = false;
			break;
			
			case 2:
				isBld[id] = true;
				tr1.GetComponent<Chair>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Chair>().dsmoke.particleEmitter.emit = false;
				pos = tr1.position;
				pos.y -= 5;
				tr1.position = pos;
			break;
			
			case 3:
				catapult = (BuildingCatapult)FindObjectOfType(typeof(BuildingCatapult));
				isBld[id] = true;
				tr1.GetComponent<BuildingCatapult>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<BuildingCatapult>().dsmoke.particleEmitter.emit = false;
				pos = tr1.position;
				pos.y -= 5;
				tr1.position = pos;
				catapult.StartCoroutine(catapult.SpawnBullet());
			break;
			
			case 4:
				mixer = (Mixer)FindObjectOfType(typeof(Mixer));
				isBld[id] = true;
				pos = tr1.position;
				pos.y = 43.65f;
				tr1.position = pos;
				tr1.GetComponent<Mixer>().Deploy();
				tr1.GetComponent<Mixer>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Mixer>().dsmoke.particleEmitter.emit = false;
				pos = tr1.position;
				pos.y -= 5;
				tr1.position = pos;
			break;
			
			case 5:
				cook = (Cook)FindObjectOfType(typeof(Cook));
				isBld[id] = true;
				tr1.GetComponent<Cook>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Cook>().dsmoke.particleEmitter.emit = false;
				pos = tr1.position;
				pos.y -= 5;
				tr1.position = pos;
			break;
			
			case 6:
				shop1 = (Shop1)FindObjectOfType(typeof(Shop1));
				isBld[id] = true;
				tr1.GetComponent<Shop1>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Shop1>().dsmoke.particleEmitter.emit = false;
				StartCoroutine(EventMerchant1Arrive());
			break;
			
			case 7:
				scene = (Scene)FindObjectOfType(typeof(Scene));
				isBld[id] = true;
				tr1.GetComponent<Scene>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<Scene>().dsmoke.particleEmitter.emit = false;
			break;
			
			case 8:
				evo = (EVO)FindObjectOfType(typeof(EVO));
				isBld[id] = true;
				tr1.GetComponent<EVO>().dsmoke.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				tr1.GetComponent<EVO>().dsmoke.particleEmitter.emit = false;
				yield return new WaitForSeconds(0.3f);
				pos = tr1.position;
				pos.y -= 5;
				tr1.position = pos;
			break;
		}
		yield return null;
	}
	
	public IEnumerator SalutesStart(int id)
	{
		float deltime;
		// Salute 3 lasts a full second and also fires salute 4. All others emit for half a second.
		if ( id == 3 ) deltime = 1;
		else deltime = 0.5f;
		
		Salutes[id].emit = true;
		
		if ( id == 3 ) Salutes[4].emit = true;
		
		yield return new WaitForSeconds (deltime);
		
		if ( id == 3 ) Salutes[4].emit = false;
		
		Salutes[id].emit = false;
	}
	
	/// <summary>
	/// Every 0.5 seconds, terraforming drops by tformingstep·0.003 when the last grass count found
	/// none, otherwise by tformingstep·0.001, and is clamped to 0..max. With step 1, that is 0.006
	/// per second without grass and 0.002 with grass. Because arr is only refreshed by UpdateGrass,
	/// the rate follows the last recount.
	/// </summary>
	public IEnumerator TerraDeplete()
	{
		float normalDepTime = 0.5f;
		
		while ( true )
		{
			yield return new WaitForSeconds(normalDepTime);
			if ( arr.length == 0 )
			{
				tforminglv1 -= tformingstep * 0.003f;
				tforminglv1 = Mathf.Clamp(tforminglv1, 0, tforminglv1max);
			}
			else
			{
				tforminglv1 -= tformingstep * 0.001f;
				tforminglv1 = Mathf.Clamp(tforminglv1, 0, tforminglv1max);
			}
			UpdateTforming();    
		}
	}
	
	public IEnumerator CreatureSpawn()
	{
		GameObject CreatClone = null;
		// The quota is checked before the wait, and the grass threshold after it, against the
		// grass count at that moment. Overlapping calls each check on their own.
		if (SCreatQ>=SCreatLevelCountMax) yield break;
		yield return new WaitForSeconds(Random.Range(2.5f,5f));
		if (Grasscount >= SCreatLevelCount)
		{
			// The threshold rises before spawning, so a count above SCreatLevelCount spawns once
			// per call, not once per threshold crossed.
			SCreatLevelCount += SCreatLevel;
			SCreatLevel ++;
			if (SCreatCount == 1)
			{
				CreatClone = (GameObject)Instantiate(CreatPrefab[SCreatAvail[0]], new Vector3(Random.Range(-60,60), 1, Random.Range(-100,100)), CreatPrefab[SCreatAvail[0]].transform.rotation);
				CreatClone.GetComponent<AI5>().isStuned = false;
				audio.PlayOneShot(SpawnCrSnd);
				Instantiate(Salut, CreatClone.transform.position + new Vector3(0, 40, 0), Salut.transform.rotation);
				SCreatQ = SCreatQ + 1; 
			} else if (SCreatCount == 2)
			{
				CreatClone = (GameObject)Instantiate(CreatPrefab[SCreatAvail[0]], new Vector3(Random.Range(-60,60), 1, Random.Range(-100,100)), CreatPrefab[SCreatAvail[0]].transform.rotation);
				CreatClone.GetComponent<AI5>().isStuned = false;
				audio.PlayOneShot(SpawnCrSnd);
				Instantiate(Salut, CreatClone.transform.position + new Vector3(0, 40, 0), Salut.transform.rotation);
				
				yield return new WaitForSeconds(Random.Range(1f,1.7f));
				
				CreatClone = (GameObject)Instantiate(CreatPrefab[SCreatAvail[1]], new Vector3(Random.Range(-60,60), 1, Random.Range(-100,100)), CreatPrefab[SCreatAvail[1]].transform.rotation);
				CreatClone.GetComponent<AI5>().isStuned = false;
				audio.PlayOneShot(SpawnCrSnd);
				Instantiate(Salut, CreatClone.transform.position + new Vector3(0, 40, 0), Salut.transform.rotation);
				
				SCreatQ = SCreatQ + 2; 
			}
		}
	}
	
	public IEnumerator EventInsectsAttack()
	{
		// The first flea comes after 5 seconds. isfrag is cleared on the template before cloning
		// so each new flea starts with it false. Later fleas come 20 to 34 seconds apart.
		yield return new WaitForSeconds(5);
		
		while ( true )
		{
			int x = Random.Range(0,1);
			if ( x == 0 )
			{
				Flea.GetComponent<FleaAI>().isfrag = false;
				Instantiate(Flea, Flea.position, Flea.rotation);
			}
			
			float delaytime = Random.Range(20,35);
			yield return new WaitForSeconds(delaytime);
			yield return null;
		}
	}
	
	public IEnumerator EventMerchant1Arrive()
	{
		while ( true )
		{
			float delaytime = Random.Range(mercantintmin,mercantintmax);
			yield return new WaitForSeconds(delaytime);
			
			// Merchants start only once the shop exists, and only one at a time: a new one is
			// created only when none tagged Mercant1 is present.
			if (shop1){
			mercant = GameObject.FindWithTag("Mercant1");
			if (!mercant) Instantiate(Mercantt, Mercantt.position, Mercantt.rotation);}
			yield return null;
		}
	}
	
	public IEnumerator EventPirateAttack()
	{
		bool islim = false;
		int counter = pirateslimat;
		bool isinstant = false;
		int x = Random.Range(0, piratprob);
		int pckgr = 1;
		
		// A minimum interval of 5 or less switches to instant mode. The siren is started once for
		// the whole level, and no per-wave 3-second warning is given.
		if ( piratesintmin <= 5 ) {
			isinstant = true;
			if (account.GadjetsAv[11]) ActGj[2].GetComponent<Siren>().StartSiren();
		}
		
		// With no limit, counter is fixed at 1 and never decremented, so attacks continue for the
		// whole level.
		if ( pirateslimat == 0 ) {
			islim = false;
			counter = 1;
		} else islim = true;
		
		while ( true )
		{
			float delaytime = Random.Range(piratesintmin,piratesintmax);
			// Without instant mode, the wait is shortened by 3 seconds because a successful roll
			// then adds a 3-second alarm. The total gap stays near delaytime.
			if (!isinstant) yield return new WaitForSeconds(delaytime - 3);
			else yield return new WaitForSeconds(delaytime);
			x = Random.Range(0, piratprob);
			
			int rnd;	int stp;	int endp;
			
			if ( x == 0 ) {
				if ( counter > 0 ) {
					
					// The int Range excludes its upper bound, hence the +1. With packs of 1 to 4,
					// all four sizes can occur.
					if (ispiratespacks) pckgr = Random.Range(piratpackmin,piratpackmax+1);
					else pckgr = 1;
					
					if (!isinstant){
					if (account.GadjetsAv[11]) ActGj[2].GetComponent<Siren>().SetAlarm(pckgr);
					yield return new WaitForSeconds(3);}
					
					for ( int i = 0; i < pckgr; i ++ ){
					if (ispiratestypes) {
					
					// Weighted choice over piratestypesprob, whose weights should sum to 100. With
					// weights 70 and 30, rolls 0–69 pick piratestypes[0] and rolls 70–99 pick
					// piratestypes[1].
					rnd = Random.Range(0,100);
					stp = 0;
					endp = 0;
					
					for ( int j = 0; j < piratestypecount; j ++ ) {
					
					endp += piratestypesprob[j];
					if (rnd >= stp && rnd <= endp-1) {
					// The id is written on the prefab template just before Instantiate, so each
					// clone takes the chosen type.
					Pirates.GetComponent<AIEnemyPirates>().id = piratestypes[j];
					break;
					}
					stp += piratestypesprob[j];
					}
					
					} else Pirates.GetComponent<AIEnemyPirates>().id = 0;
					
					Instantiate(Pirates, new Vector3(300,70,Random.Range(-250,250)), Pirates.transform.rotation);}
					if ( islim ) counter--;
				} else {
					if (isinstant && account.GadjetsAv[11]) ActGj[2].GetComponent<Siren>().StopSiren();
					StopCoroutine( "EventPirateAttack" );
				}
			}
			yield return null;
		}
	}
	
	public IEnumerator EventStarFly()
	{
		while ( true )
		{
			float delaytime = Random.Range(2f,7f);
			yield return new WaitForSeconds(delaytime);
			
			// Each shooting star starts at a random z and flies to a random z on the opposite side
			// of z 0, at 250 to 399 units per second.
			Vector3 starpos = new Vector3(Random.Range(206,242), -3.5f, Random.Range(-190,215));
			Vector3 stardest = new Vector3(Random.Range(206,242), -3.5f, 0);
			if (starpos.z>0) stardest.z = Random.Range(-190,-140);
			else stardest.z = Random.Range(160,215);
			float starspeed = Random.Range(250,400);
			
			StarClone = (GameObject)Instantiate(Star, starpos, Star.transform.rotation);
			
			float starscl = Random.Range(2f,4f);
			StarClone.transform.localScale = new Vector3(starscl, starscl, starscl);
			StarClone.renderer.material.color = new Color(2,2,2,1);
			StarClone.GetComponent<StarFly>().Fly(stardest, starspeed);
		}
	}
	
	public IEnumerator EventStarShow()
	{
		while ( true )
		{
			// Short-lived stars appear 0.3 to 1 second apart and each disappears after 3 to 5
			// seconds.
			float delaytime = Random.Range(0.3f,1f);
			yield return new WaitForSeconds(delaytime);
			
			Vector3 starpos = new Vector3(Random.Range(206,242), -3.5f, Random.Range(-190,215));
			
			StarClone = (GameObject)Instantiate(Star, starpos, Star.transform.rotation);
			float starscl = Random.Range(2f,4f);
			StarClone.transform.localScale = new Vector3(starscl, starscl, starscl);
			StarClone.GetComponent<StarFly>().TimedDeath(Random.Range(3f,5f));
			yield return null;
		}
	}
	
	public void BuildingDeHighLight()
	{
		// lstbhlt is not reset afterwards, so repeated calls send the exit again to the same
		// building. A value of 0 does nothing.
		if ( lstbhlt == 1 ) scene.GetComponent<BuildingSelect>().MouseExitZone();
		else if ( lstbhlt == 4 ) mixer.GetComponent<BuildingSelect>().MouseExitZone();
		else if ( lstbhlt == 6 ) evo.GetComponent<BuildingSelect>().MouseExitZone();
		else if ( lstbhlt == 7 ) shop1.GetComponent<BuildingSelect>().MouseExitZone();
		else if ( lstbhlt == 5 ) catapult.GetComponent<BuildingSelect>().MouseExitZone();
		else if ( lstbhlt == 3 ) cook.GetComponent<BuildingSelect>().MouseExitZone();
	}
	
	/// <summary>
	/// The first matching test wins, so order matters. Zones entries read x as min x, y as max x, z
	/// as min z and w as max z. Zone 12's two fixed strips are tested before zone 2, and zone 2 has
	/// no upper x bound. Building zones also highlight their building and record lstbhlt. No match
	/// clears the highlight and returns 0.
	/// </summary>
	public int ObjectMouseOver( GameObject go ) {
		int zn;	
		if (((go.transform.position.x >= -50 && go.transform.position.z >= 85 && go.transform.position.z <= 146 && isBld[0]) ||
		(go.transform.position.x >= -50 && go.transform.position.z >= -128 && go.transform.position.z <= -50 && isBld[0])))
		{
			zn = 12;
		} else
		if (go.transform.position.x >= Zones[2].x && go.transform.position.z >= Zones[2].z && go.transform.position.z <= Zones[2].w && isBld[0]) {
			zn = 2;
		} else
		if (go.transform.position.x >= Zones[5].x && go.transform.position.x <= Zones[5].y && go.transform.position.z >= Zones[5].z && go.transform.position.z <= Zones[5].w && isBld[7]) {
			BuildingDeHighLight();
			scene.GetComponent<BuildingSelect>().MouseEnterZone();
			lstbhlt = 1;
			zn = 5;
		} else
		if (Vector3.Distance(new Vector3(10,70,0), go.transform.position) < 160 &&
			go.transform.position.x >= Zones[1].x && go.transform.position.x <= Zones[1].y && go.transform.position.z >= Zones[1].z && go.transform.position.z <= Zones[1].w) {
			BuildingDeHighLight();
			zn = 1;
		} else
		if (go.transform.position.x >= Zones[3].x && go.transform.position.x <= Zones[3].y && go.transform.position.z >= Zones[3].z && go.transform.position.z <= Zones[3].w && isBld[3]) {
			BuildingDeHighLight();
			catapult.GetComponent<BuildingSelect>().MouseEnterZone();
			lstbhlt = 5;
			zn = 3;
		} else
		if (go.transform.position.x >= Zones[4].x && go.transform.position.x <= Zones[4].y && go.transform.position.z >= Zones[4].z && go.transform.position.z <= Zones[4].w && isBld[9] && customer.isLanded) {
			zn = 4;
		} else
		if (go.transform.position.x >= Zones[6].x && go.transform.position.x <= Zones[6].y && go.transform.position.z >= Zones[6].z && go.transform.position.z <= Zones[6].w && isBld[6]) {
			BuildingDeHighLight();
			shop1.GetComponent<BuildingSelect>().MouseEnterZone();
			lstbhlt = 7;
			zn = 6;
		} else
		if (go.transform.position.x >= Zones[8].x && go.transform.position.x <= Zones[8].y && go.transform.position.z >= Zones[8].z && go.transform.position.z <= Zones[8].w && isBld[5]) {
			BuildingDeHighLight();
			cook.GetComponent<BuildingSelect>().MouseEnterZone();
			lstbhlt = 3;
			zn = 8;
		} else
		if (go.transform.position.x >= Zones[9].x && go.transform.position.x <= Zones[9].y && go.transform.position.z >= Zones[9].z && go.transform.position.z <= Zones[9].w && isBld[4]) {
			BuildingDeHighLight();
			mixer.GetComponent<BuildingSelect>().MouseEnterZone();
			lstbhlt = 4;
			zn = 9;
		} else
		if (go.transform.position.x >= Zones[10].x && go.transform.position.x <= Zones[10].y && go.transform.position.z >= Zones[10].z && go.transform.position.z <= Zones[10].w && isBld[8]) {
			BuildingDeHighLight();
			evo.GetComponent<BuildingSelect>().MouseEnterZone();
			lstbhlt = 6;
			zn = 10;
		} else if (go.transform.position.x >= Zones[0].x && go.transform.position.x <= Zones[0].y && go.transform.position.z >= Zones[0].z && go.transform.position.z <= Zones[0].w && isBld[1]) {
			zn = 11;
		} else {
			BuildingDeHighLight();
			zn = 0;
		}
		return zn;
	}	
	
	/// <summary>
	/// Returns 0 when the drop is not handled, 1 when the object lands on the field, 2 when the
	/// convair takes it, and the zone number when a building takes it.
	/// </summary>
	public int ObjectMouseUp( GameObject go )
	{
		if ( !go ) return 0; 
		
		int zn;
		int rnd;
		int rx;
		int ry;
		Vector3 pos;
		Vector3 scl;
		
		zn = ObjectMouseOver(go);
		
		// A drop cancels any pending HintPopup, which therefore must be started by name. Zones 4
		// and above then show arrows for better targets.
		StopCoroutine("HintPopup");
		if (zn>=4) DownHint(zn);
		
		BuildingDeHighLight();
		
		if ( zn == 0 )
		{
		dragzone = 0;
		// A fall with zero height lands on its first frame. ObjectTranslate then pushes the object
		// out to the ring at distance 140.
		StartCoroutine(FallDown(go, 0, 0, 0.99f));
		go.transform.position = ObjectTranslate(go);
		return 1;
		} else if ( zn == 1 )
		{
		dragzone = 1;
		StartCoroutine(FallDown(go, 25, 200, 0.99f));
		return zn;
		}
		else if ( zn == 2 )
		{
		dragzone = 2;
		go.GetComponent<ObjectStatus>().isStored = true;
		StartCoroutine(FallDown(go, 0, 200, 0.99f));
		// The object is set onto the convair belt at height 33, and the convair carries it away.
		rnd = Random.Range(-90,-105);
		pos = go.transform.position;
		pos.x = rnd;
		pos.y = 33;
		go.transform.position = pos;
		Instantiate(PSPckFallConvair, go.transform.position + new Vector3(-5,2,0), PSPckFallConvair.rotation);
		convair.StartCoroutine(convair.ConvairMoveLeft(go));
		return 2;
		} else if ( zn == 12 )
		{
		dragzone = 12;
		go.GetComponent<ObjectStatus>().isStored = true;
		StartCoroutine(FallDown(go, 0, 200, 0.99f));
		
		// An object in the negative-z strip is moved to z 85, and one in the positive-z strip to z
		// -66, before the belt takes it.
		if (go.transform.position.z<0){
			rnd = Random.Range(-90,-105);
			pos = go.transform.position;
			pos.z = 85;
			go.transform.position = pos;
		}
		else {
			rnd = Random.Range(-100,-105);
			pos = go.transform.position;
			pos.z = -66;
			go.transform.position = pos;
		}
		pos = go.transform.position;
		pos.x = rnd;
		pos.y = 33;
		go.transform.position = pos;
		Instantiate(PSPckFallConvair, go.transform.position + new Vector3(-5,2,0), PSPckFallConvair.rotation);
		convair.StartCoroutine(convair.ConvairMoveLeft(go));
		return 2;
		} else if ( zn == 3 )
		{
			dragzone = 3;
			// An empty catapult takes the object: its ResCount drops by one, the aim cursor starts
			// and the catapult counts as loaded. A loaded catapult bounces the drop onto the field
			// at (-30, 129).
			if ( !catapult.isLoaded ) {
				if (go.GetComponent<ObjectStatus>().ObjectID == 61) bank.bankacount--;
				cursor.StartCoroutine("RotateAim");
				pos = go.transform.position;
				pos.x = -85;
				pos.z = 220;
				pos.y = catapult.shothight;
				go.transform.position = pos;
				StartCoroutine(FallDown(go, 0, 200, 0.99f));
				
				ResCount[go.GetComponent<ObjectStatus>().ObjectID] -= 1;
				catapult.cargoobject = go;
				catapult.isLoaded = true;
				isCtpld = true;
				gui.cursortx = gui.cursor5tx;
				return zn;
			} else {
				StartCoroutine(FallDown(go, 0, 200, 0.99f));
				pos = go.transform.position;
				pos.x = -30;
				pos.z = 129;
				go.transform.position = pos;
				Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
				return 1;
			}
		} else if ( zn == 4 )
		{
		dragzone = 4;
		StartCoroutine(FallDown(go, 0, 200, 0.99f));
		
		rx = Random.Range(-15,15);
		ry = Random.Range(0,30);
		pos = go.transform.position;
		pos.x = 71 + rx;
		pos.z = -101 + ry;
		go.transform.position = pos;
		go.GetComponent<ObjectStatus>().MouseUpPoint = go.transform.position;
		Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
		return 1;
		} else if ( zn == 5 )
		{
			dragzone = 5;
			// Only ids below 25 can perform. If the scene is busy, or the id is too high, the
			// object lands on the field near x 62, z -125.
			if ( go.GetComponent<ObjectStatus>().ObjectID < 25 ){
				StartCoroutine(FallDown(go, 0, 200, 0.99f));
				pos = go.transform.position;
				pos.x = 128;
				pos.z = -125;
				pos.y = 38;
				go.transform.position = pos;
				
				if(!scene.isOccupied) {
					scene.Singer = go.transform;
					scene.StartCoroutine(scene.Sing());
					
					mercant = GameObject.FindWithTag("Mercant1");
					if (mercant) mercant.GetComponent<Mercant>().GetGoods();
					
					return zn;
				} else {
					StartCoroutine(FallDown(go, 0, 200, 0.99f));
					pos = go.transform.position;
					pos.x = 62;
					pos.z = -125;
					go.transform.position = pos;
					Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
					return 1;
				}
				
				
		} else {
		StartCoroutine(FallDown(go, 0, 200, 0.99f));
		rx = Random.Range(-15,15);
		ry = Random.Range(0,30);
		pos = go.transform.position;
		pos.x = 62 + rx;
		pos.z = -125 + ry;
		go.transform.position = pos;
		go.GetComponent<ObjectStatus>().MouseUpPoint = go.transform.position;
		Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
		return 1;}
		} else if ( zn == 6 )
		{
		dragzone = 6;
		StartCoroutine(FallDown(go, 0, 200, 0.99f));
		go.GetComponent<ObjectStatus>().isStored = true;
		// The shop has three slots, filled in order. If all are taken, the object lands at (68,
		// 137). Otherwise the merchant, if present, is told to re-check the goods.
		if ( shop1.slot != null && shop1.slot2 != null && shop1.slot3 != null )
		{
			StartCoroutine(FallDown(go, 0, 200, 0.99f));
			pos = go.transform.position;
			pos.x = 68;
			pos.z = 137;
			go.transform.position = pos;
			if (go.GetComponent<ObjectStatus>().ObjectID == 61) bank.bankacount--;
			Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
			return 1;
		} else {
		if ( shop1.slot == null )
		{
			shop1.slot = go.transform;
			go.GetComponent<ObjectStatus>().isTrade1 = true;
			pos = go.transform.position;
			pos.x = 142;
			pos.z = 170;
			pos.y = 10;
			go.transform.position = pos;
		} else if ( shop1.slot2 == null )
		{
			shop1.slot2 = go.transform;
			go.GetComponent<ObjectStatus>().isTrade2 = true;
			pos = go.transform.position;
			pos.x = 146;
			pos.z = 151;
			pos.y = 10;
			go.transform.position = pos;
		} else if ( shop1.slot3 == null )
		{
			shop1.slot3 = go.transform;
			go.GetComponent<ObjectStatus>().isTrade3 = true;
			pos = go.transform.position;
			pos.x = 149;
			pos.z = 130;
			pos.y = 10;
			go.transform.position = pos;
		}
		mercant = GameObject.FindWithTag("Mercant1");
		if (mercant) mercant.GetComponent<Mercant>().GetGoods();
		return zn;}
		} else if ( zn == 8 )
		{
		dragzone = 8;
		// The cook only takes ids 30–36 while free. The item is consumed and its ResCount drops by
		// one.
		if (!cook.isOccupied && go.GetComponent<ObjectStatus>().ObjectID >= 30 && go.GetComponent<ObjectStatus>().ObjectID <= 36)
		{
			ResCount[go.GetComponent<ObjectStatus>().ObjectID] -= 1;
			cook.StartCoroutine(cook.Make(go.GetComponent<ObjectStatus>().ObjectID));
			Destroy(go);
			return zn;
		} else {
			StartCoroutine(FallDown(go, 0, 200, 0.99f));
			rx = Random.Range(-15,15);
			ry = Random.Range(0,30);
			pos = go.transform.position;
			pos.x = 24 + rx;
			pos.z = -143 + ry;
			go.transform.position = pos;
			go.GetComponent<ObjectStatus>().MouseUpPoint = go.transform.position;
			Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
			return 1;
		}
		} else if ( zn == 9 )
		{
		dragzone = 9;
		
		Transform Slt;
		// Slt holds slot2 when slot1 is filled, and otherwise the empty slot1.
		if (Slt = mixer.slot1) Slt = mixer.slot2;
		
		// Ids below 30 bounce onto the field near (-17, -138). So do drops made while mixing with
		// Slt empty.
		if (!Slt && mixer.isMixing || go.GetComponent<ObjectStatus>().ObjectID < 30){
			StartCoroutine(FallDown(go, 0, 200, 0.99f));
			pos = go.transform.position;
			pos.x = -17;
			pos.z = -138;
			go.transform.position = pos;
			Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
			return 1;
		}
		
		// The first free slot is filled, the object shrinks to 0.88 in x and z, and it sits at a
		// fixed point. Slot 2 sits 25 further along z. With both filled, or while mixing, the drop
		// returns 0.
		if (!mixer.isMixing && !mixer.slot1){
			StartCoroutine(FallDown(go, 0, 0, 0.99f));
			mixer.slot1 = go.transform;
			go.GetComponent<ObjectStatus>().isMix1 = true;
			go.GetComponent<ObjectStatus>().isStored = true;
			scl = go.transform.localScale;
			scl.x = go.transform.localScale.x * 0.88f;
			scl.z = go.transform.localScale.z * 0.88f;
			go.transform.localScale = scl;
			pos = go.transform.position;
			pos.x = -50;
			pos.y = 40;
			pos.z = -181;
			go.transform.position = pos;
			
			if (go.GetComponent<ObjectStatus>().ObjectID == 61) bank.bankacount--;
			return zn;
		} else if ( !mixer.isMixing && mixer.slot1 && !mixer.slot2 ) {
			StartCoroutine(FallDown(go, 0, 0, 0.99f));
			mixer.slot2 = go.transform;
			go.GetComponent<ObjectStatus>().isMix2 = true;
			go.GetComponent<ObjectStatus>().isStored = true;
			scl = go.transform.localScale;
			scl.x = go.transform.localScale.x * 0.88f;
			scl.z = go.transform.localScale.z * 0.88f;
			go.transform.localScale = scl;
			pos = go.transform.position;
			pos.x = -50;
			pos.y = 40;
			pos.z = -206;
			go.transform.position = pos;
			if (go.GetComponent<ObjectStatus>().ObjectID == 61) bank.bankacount--;
			return zn;
		} else return 0;
		} else if ( zn == 10 )
		{
		dragzone = 10;
		// EVO only takes ids 1–4 while free. The object is moved under the building, blocked, and
		// destroyed after 1.5 seconds.
		if (!evo.isOccupied && go.GetComponent<ObjectStatus>().ObjectID >= 1 && go.GetComponent<ObjectStatus>().ObjectID <= 4)
		{
			ResCount[go.GetComponent<ObjectStatus>().ObjectID] -= 1;
			evo.StartCoroutine(evo.Make(go.GetComponent<ObjectStatus>().ObjectID));
			StartCoroutine(FallDown(go, 0, 0, 0.99f));
			pos = go.transform.position;
			pos.x = 10;
			pos.y = 40;
			pos.z = 220;
			go.transform.position = pos;
			go.GetComponent<ObjectStatus>().isBlocked = true;
			Destroy(go, 1.5f);
			return zn;
		} else {
			StartCoroutine(FallDown(go, 0, 200, 0.99f));
			rx = Random.Range(-15,15);
			ry = Random.Range(0,30);
			pos = go.transform.position;
			pos.x = 27 + rx;
			pos.z = 140 - ry;
			go.transform.position = pos;
			go.GetComponent<ObjectStatus>().MouseUpPoint = go.transform.position;
			Instantiate(PSPckFallField, go.transform.position + new Vector3(-5,2,0), PSPckFallField.rotation);
			return 1;
		}
		} else if ( zn == 11 ) {
		dragzone = 11;
		StartCoroutine(FallDown(go, 0, 0, 0.99f));
		go.transform.position = ObjectTranslate(go);
		return 1;
		} else return 0;
	}
	
	public void DownHint( int zn ){
		// Arrows depend on the dragged id range: 1–4; 0 and 5–29; 30–36; 37–61; and above 61. They
		// are skipped when the drop zone already suits that range. An arrow shows when its
		// building exists or its BAvail entry is 1. Arrow ids: 0 scene, 1 cook, 2 mixer, 3 evo, 4
		// shop.
		if ( dragobj <= 4 && dragobj >= 1 && zn != 5 && zn != 6 && zn != 10 && zn != 12 ) {
			if ((scene || BAvail[3] == 1)) StartCoroutine(ArrowHint(0));
			if ((evo || BAvail[4] == 1)) StartCoroutine(ArrowHint(3));
			if ((shop1 || BAvail[2] == 1)) StartCoroutine(ArrowHint(4));
		} else if ( (dragobj == 0 && zn != 5 && zn != 6 && zn != 10) || (dragobj <= 29 && dragobj > 4 && zn != 5 && zn != 6 && zn != 10 && zn != 12) ) {
			if ((scene || BAvail[3] == 1)) StartCoroutine(ArrowHint(0));
			if ((shop1 || BAvail[2] == 1)) StartCoroutine(ArrowHint(4));
		} else if ( dragobj <= 36 && dragobj >= 30 && zn != 6 && zn != 8 && zn != 9 && zn != 12 ){
			if ((cook || BAvail[1] == 1)) StartCoroutine(ArrowHint(1));
			if ((mixer || BAvail[0] == 1)) StartCoroutine(ArrowHint(2));
			if ((shop1 || BAvail[2] == 1)) StartCoroutine(ArrowHint(4));
		} else if ( dragobj <= 61 && dragobj > 36 && zn != 6 && zn != 9 && zn != 12){
			if ((mixer || BAvail[0] == 1)) StartCoroutine(ArrowHint(2));
			if ((shop1 || BAvail[2] == 1)) StartCoroutine(ArrowHint(4));
		} else if ( dragobj > 61 && zn != 6 && zn != 12){
			if ((shop1 || BAvail[2] == 1)) StartCoroutine(ArrowHint(4));
		}
	}
	
	public IEnumerator HintPopup(){
		yield return new WaitForSeconds (5);
		// After 5 idle seconds, DownHint(0) behaves as if the object were in no useful zone.
		DownHint(0);
		yield return null;
	}
	
	public IEnumerator ArrowHint(int id){
		// A per-arrow flag stops overlapping pulses, and help mode suppresses them. Each pulse
		// raises alpha from 0.5 to 1.0 and back and grows the scale by 0.05 and back, 20 steps of
		// 0.02 seconds. Two pulses take about 0.8 seconds, after which colour and scale return to
		// their start.
		if (isHintArr[id] || isHelp) yield break;
		else {
		isHintArr[id] = true;
		HintArrows[id].renderer.enabled = true;
		Color cl = HintArrows[id].renderer.material.color;
		cl.a = 0.5f;
		HintArrows[id].renderer.material.color = cl;
		Vector3 scl;
		for ( int j = 0; j < 2; j++ ) {
		for ( int i = 0; i < 10; i++ )
		{	
			cl = HintArrows[id].renderer.material.color;
			cl.a += 0.05f;
			cl.r += 0.02f;
			cl.g += 0.02f;
			cl.b += 0.02f;
			HintArrows[id].renderer.material.color = cl;
			scl = HintArrows[id].localScale;
			scl.x += 0.005f;
			scl.y += 0.005f;
			HintArrows[id].localScale = scl;
			yield return new WaitForSeconds(0.02f);
		}
		for ( int i = 0; i < 10; i++ )
		{	
			cl = HintArrows[id].renderer.material.color;
			cl.a -= 0.05f;
			cl.r -= 0.02f;
			cl.g -= 0.02f;
			cl.b -= 0.02f;
			HintArrows[id].renderer.material.color = cl;
			scl = HintArrows[id].localScale;
			scl.x -= 0.005f;
			scl.y -= 0.005f;
			HintArrows[id].localScale = scl;
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
		}
		HintArrows[id].renderer.enabled = false;
		isHintArr[id] = false;}
	}
	
	public IEnumerator FallDown(GameObject go, float fallheight, float fallspeed, float scalespeed)
	{
		Vector3 destination;
		float startscale;
		Vector3 scalestep;
		Transform str = null;
		ObjectStatus os = null;
		Vector3 pos;
		
		go.GetComponent<ObjectStatus>().isPicked = false;
		os = go.GetComponent<ObjectStatus>();
		str = go.transform.Find("ShadowC");
		startscale = go.transform.localScale.x;
		scalestep = go.transform.localScale;
		go.GetComponent<ObjectStatus>().MouseUpPoint = go.transform.position;
		
		destination = go.transform.position - new Vector3(fallheight, 0, 0);
		
		// With scalemult 2 and a scale of 10, scalestep is 10/(2·0.1) = 50. The scale shrinks by
		// 50·0.2 = 10 per second until it is no more than 10/2 = 5.
		scalestep /= os.scalemult * 0.1f;
		while ( true )
		{
			// Stops silently if the object was destroyed or picked up again mid-fall.
			if ( !go || os.isPicked ) yield break;
			else if ( go.transform.position.x <= destination.x || fallheight <= 0 )
			{
				go.GetComponent<ObjectStatus>().PlaySound(res.dropSnd);
				pos = go.transform.position;
				pos.x = destination.x;
				go.transform.position = pos;
				go.transform.localScale = os.localscale;
				str.localPosition = os.shadowpos;
				str.localScale = os.shadowscale;
				str.renderer.material.color = new Color(1, 1, 1, 1);
				if (os.ObjectID != 61 && os.ObjectID < 65 || os.ObjectID > 68 ) if ( dragzone == 1 ) Instantiate(PSPckFallField, go.transform.position + new Vector3(-10,2,0), PSPckFallField.rotation);
				os.StartCoroutine("SMelt");
				yield break;
			}
			
			pos = go.transform.position;
			pos.x -= fallspeed * Time.deltaTime;
			go.transform.position = pos;
			
			if ( go.transform.localScale.x > startscale / os.scalemult ) 
			go.transform.localScale = go.transform.localScale - scalestep * Time.deltaTime * 0.2f;
			yield return null;
		}
	}
	
	public IEnumerator BuildingFall(Transform tr, float high, float spd)
	{
		// The building drops along -x, the axis this scene uses as height. It moves at spd units
		// per second and snaps to the target once past it.
		Vector3 dest = tr.position;
		Vector3 pos;
		dest.x = dest.x - high;
		while (true)
		{
			if ( tr.position.x >= dest.x) {
			pos = tr.position;
			pos.x -= spd * Time.deltaTime;
			tr.position = pos;
			}
			else {
			tr.position = dest;
			yield break;
			}
			yield return null;
		}
	}
	
	public Vector3 ObjectTranslate( GameObject go )
	{
		// Steps the point outward from (10, y, 0) along the object's own normalised position until
		// it is at least 140 away. An object at (100, 0, 0) ends at (150, 0, 0). Objects starting
		// at x ≤ 120 near either z edge are held at x 120, except id 61.
		Vector3 pos = go.transform.position;
		pos.Normalize();
		Vector3 dest = new Vector3(10, go.transform.position.y, 0);
		
		while ( Vector3.Distance(dest, new Vector3(10, go.transform.position.y, 0)) < 140 )
		{
			dest += pos;
		}
		if ((go.transform.position.x <= 120 && (go.transform.position.z <= -75 || go.transform.position.z >= 80) ) && go.GetComponent<ObjectStatus>().ObjectID != 61) dest.x = 120;
		
		go.GetComponent<ObjectStatus>().MouseUpPoint = dest;
		// Dust appears here only for ids 1–4 dropped in zone 0.
		if ( go.GetComponent<ObjectStatus>().ObjectID <= 4 && go.GetComponent<ObjectStatus>().ObjectID >= 1 ) if ( dragzone == 0 ) Instantiate(PSPckFallField, dest + new Vector3(-10,2,0), PSPckFallField.rotation);
		return dest;
	}
	
	public IEnumerator SunCircle()
	{
	Color amb;
	while ( true ) {
	// Each 720-second day, red fades by 0.0022 per second and green by 0.0032. From 1 they reach
	// 0.78 and 0.68 in about 100 seconds. The night sound then loops for 360 seconds, and the same
	// rates bring both back to 1. Blue is never changed.
	yield return new WaitForSeconds (720);
	while ( true ) {
	if ( RenderSettings.ambientLight.r <= 0.78f ) {
	amb = RenderSettings.ambientLight;
	amb.r = 0.78f;
	amb.g = 0.68f;
	RenderSettings.ambientLight = amb;
	break;
	} else {
	amb = RenderSettings.ambientLight;
	amb.r -= Time.deltaTime * 0.22f * 0.01f;
	amb.g -= Time.deltaTime * 0.32f * 0.01f;
	RenderSettings.ambientLight = amb;
	}
	yield return null;
	}
	
	audio.loop = true;
	audio.clip = NightSnd;
	audio.Play();
	
	yield return new WaitForSeconds (360);
	
	audio.Stop();
	
	while ( true ) {
	if ( RenderSettings.ambientLight.r >= 1 ) {
	amb = RenderSettings.ambientLight;
	amb.r = 1;
	amb.g = 1;
	RenderSettings.ambientLight = amb;
	break;
	} else {
	amb = RenderSettings.ambientLight;
	amb.r += Time.deltaTime * 0.22f * 0.01f;
	amb.g += Time.deltaTime * 0.32f * 0.01f;
	RenderSettings.ambientLight = amb;
	}
	yield return null;
	}
	}
	}
	
	public IEnumerator SnowCircle()
	{
	while ( true ) {
	// Every 80 to 100 seconds there is an even chance of a 30 to 45 second snowfall.
	yield return new WaitForSeconds (Random.Range(80f,100f));
	if (Random.Range(0,2)==0){
	SnowParticle.emit = true;
	yield return new WaitForSeconds (Random.Range(30f,45f));
	SnowParticle.emit = false;}
	}
	}
	
	public IEnumerator FlashLight()
	{
	Color amb;
	// Ambient light rises from 1 to 2 and falls back at 1 per second, each ramp taking about a
	// second. The cycle repeats after a 2-second pause.
	while ( true ) {
	while ( true ) {
		if ( RenderSettings.ambientLight.r >= 2 ) {
		amb = RenderSettings.ambientLight;
		amb.r = 2;
		amb.g = 2;
		amb.b = 2;
		RenderSettings.ambientLight = amb;
		break;
		} else {
		amb = RenderSettings.ambientLight;
		amb.r += Time.deltaTime * 1;
		amb.g += Time.deltaTime * 1;
		amb.b += Time.deltaTime * 1;
		RenderSettings.ambientLight = amb;
		}
	yield return null;
	}
	while ( true ) {
		if ( RenderSettings.ambientLight.r <= 1 ) {
		amb = RenderSettings.ambientLight;
		amb.r = 1;
		amb.g = 1;
		amb.b = 1;
		RenderSettings.ambientLight = amb;
		break;
		} else {
		amb = RenderSettings.ambientLight;
		amb.r -= Time.deltaTime * 1;
		amb.g -= Time.deltaTime * 1;
		amb.b -= Time.deltaTime * 1;
		RenderSettings.ambientLight = amb;
		}
	yield return null;
	}
	yield return new WaitForSeconds (2);
	}
	}
}
