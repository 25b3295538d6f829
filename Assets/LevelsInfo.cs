/*
 * Per-level settings set in the inspector, one Level entry per level. Each entry holds starting
 * credits, terraforming limits, goals and bonus tiers with time limits. It also holds switches and
 * tuning values for pirates, merchants, creatures, mixer, storage, twirls and customers.
 */
using UnityEngine;

[System.Serializable]
public class LevelsInfo : MonoBehaviour {
	[System.Serializable]
	public class Level {
		public int credits;
		public float tforminglv1max;
		public float tformingstep;
		/// <summary>
		/// goalsID and goalsQuant are read index by index up to goalsCount, so both need at least
		/// that many entries. GUIGroup lays out four counters.
		/// </summary>
		public int goalsCount;
		public int[] goalsID;
		public int[] goalsQuant;
		public int nobonus;
		public int silverbonus;
		public int goldbonus;
		/// <summary>
		/// Limits are {minutes, seconds}. GUIGroup.CalcBonus compares the elapsed time with
		/// goldtime first, then silvertime.
		/// </summary>
		public byte[] silvertime;
		public byte[] goldtime;
		public bool isBGift;
		public int[] BGift;
		public int[] BAvail;
		public bool isCreatAvail;
		public int[] CreatAvail;
		public bool ispirates;
		public byte piratprob;
		public float piratesatime;
		public int pirateslimat;
		public float piratesintmax;
		public float piratesintmin;
		public bool ismercants;
		public float mercantintmin;
		public float mercantintmax;
		public float mercantdeltime;
		public int[] mercantwishes;
		public int[] mercantwishesprob;
		public bool isSCreat;
		public byte SCreatCount;
		public int[] SCreatAvail;
		public byte SCreatLevelCountMax;
		public bool ismixer;
		public bool[] MixAvail;
		public bool isStorage;
		public int[] StorageId;
		public int[] StorageQuant;
		public bool ispiratestypes;
		public int piratestypecount;
		public int[] piratestypes;
		public int[] piratestypesprob;
		public bool ispiratespacks;
		public int piratpackmin;
		public int piratpackmax;
		public bool isbltwirl;
		public int[] bltwirl;
		public bool isfltwirl;
		public int twirlcount;
		public int twirlprice;
		public bool iscustomer;
		public bool iscustomerstd;
		public float customerint;
		public byte hintgrndtyp;
		public bool isgrasplaz;
		public int grasplaziertzahlen;
		public bool iskreatureplaz;
		public int kreaturegs;
		public int[] kreaturetyp;
		public int[] kreaturezahlen;
	}

	public byte LevelId;
	public Level[] levels;
}
