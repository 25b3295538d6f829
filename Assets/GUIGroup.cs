/*
 * Draws the level HUD in OnGUI from LevelStatus data and its own fields: credits, a
 * minutes:seconds clock, goal counters, the intro and end windows, a sliding communicator panel
 * and a custom cursor. Its coroutines only change fields such as wnd, goalpos, creditsclr and
 * commpos, and OnGUI reads them on the next frame. Nothing is drawn until istbeladen is true. The
 * intro window's Start button starts the level and the Timer. CalcBonus later turns the elapsed
 * time into the bonus that the end window shows.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIGroup : MonoBehaviour {
	public Rect headpos = new Rect(250, 0, 300, 90);
	public Texture cursortx;
	public Texture cursor1tx;
	public Texture cursor5tx;
	public Texture cursor6tx;
	public bool istbeladen;
	public bool[] wnd = new bool[3];
	public int minutes;
	public int seconds;
	public Rect[] goalpos;
	public bool[] goaldone;
	public Color creditsclr = Color.white;
	public bool istformmsg;
	public float commpos;
	public bool nextbten;
	public bool nxtbtrdy;
	public bool clsbtrdy;
	public bool istlklips;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
		cursortx = cursor1tx;
		goalpos = new Rect[4];
		goaldone = new bool[4];
		// Goal markers start in a column at x 20, spaced 60 pixels apart; for example, goal 2 sits
		// at y 220.
		for (int i = 0; i < goalpos.Length; i++) goalpos[i] = new Rect(20, 100 + i * 60, 50, 50);
	}

	public virtual void OnGUI() {
		if (!istbeladen) return;
		GUI.color = creditsclr;
		GUI.Label(new Rect(headpos.x, headpos.y, 100, 30), level.credits.ToString());
		GUI.color = Color.white;
		GUI.Label(new Rect(headpos.x + 200, headpos.y, 100, 30), minutes.ToString("00") + ":" + seconds.ToString("00"));
		// goalsCount must not exceed the four goalpos slots created in Awake.
		for (int i = 0; i < level.goalsCount; i++) GUI.Label(goalpos[i], level.goalsQuant[i].ToString());
		if (istformmsg) GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 20, 300, 40), "Terraforming complete!");
		if (wnd[0]) GUI.Window(0, new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), IntroWnd, string.Empty);
		if (wnd[2]) GUI.Window(2, new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300), EndWnd, string.Empty);
		if (commpos > 0) {
			// commpos runs from 0 to 1 and slides the panel up from the bottom edge; at 0.5 its
			// top is 75 pixels above the bottom.
			Rect comm = new Rect(Screen.width / 2 - 300, Screen.height - 150 * commpos, 600, 150);
			GUI.Label(new Rect(comm.x + 120, comm.y + 20, 460, 80), level.tempstr);
			// The buttons only raise nxtbtrdy and clsbtrdy; CommunicatorDeploy(true) clears both
			// flags again.
			if (nextbten && GUI.Button(new Rect(comm.x + 480, comm.y + 100, 100, 40), "Next")) nxtbtrdy = true;
			if (GUI.Button(new Rect(comm.x + 560, comm.y + 5, 35, 35), "X")) clsbtrdy = true;
		}
		// Mouse y is flipped because Input counts from the bottom and GUI counts from the top.
		GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 32, 32), cursortx);
	}

	public virtual void IntroWnd(int windowID) {
		for (int i = 0; i < level.goalsCount; i++) GUI.Label(new Rect(30, 40 + i * 40, 340, 30), level.goalsQuant[i] + " x " + level.goalsID[i]);
		if (GUI.Button(new Rect(150, 230, 100, 50), "Start")) {
			audio.PlayOneShot(level.ResClkSnd);
			wnd[0] = false;
			level.StartLevel();
			// The Timer is started by name, so it can also be stopped by name.
			StartCoroutine("Timer");
		}
	}

	public virtual void EndWnd(int windowID) {
		GUI.Label(new Rect(30, 40, 340, 30), "Level complete " + minutes.ToString("00") + ":" + seconds.ToString("00"));
		GUI.Label(new Rect(30, 80, 340, 30), "Bonus " + level.curbonus);
	}

	public virtual IEnumerator AppearWnd(int id) {
		yield return new WaitForSeconds(0.5f);
		wnd[id] = true;
	}

	public virtual IEnumerator Timer() {
		while (true) {
			yield return new WaitForSeconds(1.0f);
			seconds++;
			if (seconds == 60) {
				seconds = 0;
				minutes++;
			}
		}
	}

	public virtual void CalcBonus() {
		// Times are compared in whole seconds. A goldtime of {1, 30} means 90 s, so 1:30 or faster
		// earns goldbonus; otherwise silver is checked next, then nobonus.
		int time = minutes * 60 + seconds;
		if (time <= level.goldtime[0] * 60 + level.goldtime[1]) level.curbonus = level.goldbonus;
		else if (time <= level.silvertime[0] * 60 + level.silvertime[1]) level.curbonus = level.silverbonus;
		else level.curbonus = level.nobonus;
	}

	public virtual IEnumerator FlyGoals(int i) {
		audio.PlayOneShot(level.DnaCollectSnd);
		// Moves the marker up 300 pixels per second until it reaches the top; a marker at y 220
		// takes about 0.73 s.
		while (goalpos[i].y > 0) {
			goalpos[i].y -= 300 * Time.deltaTime;
			yield return null;
		}
		goaldone[i] = true;
	}

	public virtual IEnumerator CreditsBlink(bool up) {
		creditsclr = up ? Color.green : Color.red;
		yield return new WaitForSeconds(0.5f);
		creditsclr = Color.white;
	}

	public virtual IEnumerator TformingMessage() {
		istformmsg = true;
		yield return new WaitForSeconds(3.0f);
		istformmsg = false;
	}

	public virtual IEnumerator SetHeadPos() {
		yield return null;
		// Runs one frame late, then centres the header on the current screen width.
		headpos = new Rect(Screen.width / 2 - headpos.width / 2, 0, headpos.width, headpos.height);
	}

	public virtual IEnumerator CommunicatorDeploy(bool open) {
		if (open) {
			nxtbtrdy = false;
			clsbtrdy = false;
			// commpos moves 2 per second either way, so a full open or close takes half a second.
			while (commpos < 1) {
				commpos = Mathf.Min(1, commpos + 2 * Time.deltaTime);
				yield return null;
			}
		} else while (commpos > 0) {
			commpos = Mathf.Max(0, commpos - 2 * Time.deltaTime);
			yield return null;
		}
	}

	public virtual IEnumerator Talking() {
		while (true) {
			// Flips the lip flag every 0.15 s until the coroutine is stopped.
			istlklips = !istlklips;
			yield return new WaitForSeconds(0.15f);
		}
	}
}
