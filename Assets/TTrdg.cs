/*
 * Holds the player's settings, award counters, unlocks, gadget flags and best times, and stores
 * them in PlayerPrefs for each account. Every key is prefixed with acc, the account number and a
 * dot; for example, account 2's sound volume is acc2.sndvol. Awake reloads the last account only
 * if its sndvol key exists, so a new account keeps the inspector defaults. SaveAccount writes the
 * same keys in the same formats, so the two methods must change together.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class TTrdg : MonoBehaviour {
	[Serializable]
	public class Help {
		public string[] txt;
	}
	[Serializable]
	public class Lang {
		public string[] Hinttable;
		public Help[] Helptxt;
	}
	[Serializable]
	public class BestTime {
		public int[] times = new int[2];
		public string name = "Player";
	}
	[Serializable]
	public class Scores {
		public BestTime[] BstTime;
	}
	[Serializable]
	public class Account {
		public int[] LevelAv;
		public bool[] RewardAv;
	}

	public float sndvol = 1.0f;
	public float mskvol = 1.0f;
	public bool tglfullscr;
	public bool tglcursor;
	public Resolution curres;
	public Texture2D[] makedTx;
	public int lastaccount;
	public Lang LL;
	public Scores HS;
	public Account Acc1;
	public bool[] GadjetsAv;
	public int customers;
	public int mixes;
	public int pirates;
	public int songs;
	public int evalcret;
	public int fruits;

	public virtual void Awake() {
		DontDestroyOnLoad(this);
		// The stored lastaccount wins; the serialized value is only the fallback when that key is
		// missing.
		lastaccount = PlayerPrefs.GetInt("lastaccount", lastaccount);
		string n = "acc" + lastaccount + ".";
		// sndvol marks a saved account; if it is absent, nothing else is read.
		if (!PlayerPrefs.HasKey(n + "sndvol")) return;
		sndvol = PlayerPrefs.GetFloat(n + "sndvol");
		mskvol = PlayerPrefs.GetFloat(n + "mskvol");
		tglfullscr = PlayerPrefs.GetInt(n + "tglfullscr") == 1;
		tglcursor = PlayerPrefs.GetInt(n + "tglcursor") == 1;
		curres.width = PlayerPrefs.GetInt(n + "width");
		curres.height = PlayerPrefs.GetInt(n + "height");
		curres.refreshRate = PlayerPrefs.GetInt(n + "refreshRate");
		customers = PlayerPrefs.GetInt(n + "customers");
		mixes = PlayerPrefs.GetInt(n + "mixes");
		pirates = PlayerPrefs.GetInt(n + "pirates");
		songs = PlayerPrefs.GetInt(n + "songs");
		evalcret = PlayerPrefs.GetInt(n + "evalcret");
		fruits = PlayerPrefs.GetInt(n + "fruits");
		// Lists are stored comma-joined, such as 1,0,3. An empty or malformed entry makes Parse
		// throw, which abandons the rest of Awake.
		Acc1.LevelAv = Array.ConvertAll(PlayerPrefs.GetString(n + "LevelAv").Split(','), int.Parse);
		Acc1.RewardAv = Array.ConvertAll(PlayerPrefs.GetString(n + "RewardAv").Split(','), bool.Parse);
		GadjetsAv = Array.ConvertAll(PlayerPrefs.GetString(n + "GadjetsAv").Split(','), bool.Parse);
		// Only as many best times load as HS.BstTime already holds. Each is stored as times[0],
		// times[1] and name, comma-separated, so a name containing a comma loads cut at that
		// comma.
		for (int i = 0; i < HS.BstTime.Length; i++) {
			string[] bt = PlayerPrefs.GetString(n + "BstTime" + i).Split(',');
			HS.BstTime[i].times[0] = int.Parse(bt[0]);
			HS.BstTime[i].times[1] = int.Parse(bt[1]);
			HS.BstTime[i].name = bt[2];
		}
	}

	public virtual void SaveAccount(int acc) {
		string n = "acc" + acc + ".";
		// Saving also makes acc the account that Awake loads next time.
		PlayerPrefs.SetInt("lastaccount", acc);
		PlayerPrefs.SetFloat(n + "sndvol", sndvol);
		PlayerPrefs.SetFloat(n + "mskvol", mskvol);
		PlayerPrefs.SetInt(n + "tglfullscr", tglfullscr ? 1 : 0);
		PlayerPrefs.SetInt(n + "tglcursor", tglcursor ? 1 : 0);
		PlayerPrefs.SetInt(n + "width", curres.width);
		PlayerPrefs.SetInt(n + "height", curres.height);
		PlayerPrefs.SetInt(n + "refreshRate", curres.refreshRate);
		PlayerPrefs.SetInt(n + "customers", customers);
		PlayerPrefs.SetInt(n + "mixes", mixes);
		PlayerPrefs.SetInt(n + "pirates", pirates);
		PlayerPrefs.SetInt(n + "songs", songs);
		PlayerPrefs.SetInt(n + "evalcret", evalcret);
		PlayerPrefs.SetInt(n + "fruits", fruits);
		PlayerPrefs.SetString(n + "LevelAv", string.Join(",", Acc1.LevelAv));
		// bool arrays join as True and False, which bool.Parse reads back in Awake.
		PlayerPrefs.SetString(n + "RewardAv", string.Join(",", Acc1.RewardAv));
		PlayerPrefs.SetString(n + "GadjetsAv", string.Join(",", GadjetsAv));
		for (int i = 0; i < HS.BstTime.Length; i++)
			PlayerPrefs.SetString(n + "BstTime" + i, HS.BstTime[i].times[0] + "," + HS.BstTime[i].times[1] + "," + HS.BstTime[i].name);
	}
}
