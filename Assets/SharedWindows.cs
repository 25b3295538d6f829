/*
 * Persistent IMGUI controller for the settings, exit, rewards and resolution windows, each drawn
 * centered while its bool flag is set. The settings come from the TTrdg account found in Awake:
 * volumes, fullscreen and cursor toggles, and the current resolution. Each frame they are compared
 * against last-seen copies, and on a change they are applied and SaveAccount is called. A
 * resolution change goes through Screen.SetResolution, then guicust.RescalePositions, then a
 * relayout of whichever screen object is present. Quit requests are intercepted to show the exit
 * window; confirming plays two sounds, unhooks SysInter and kills the process.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class SharedWindows : MonoBehaviour {
 private int btwidth=130;
 private int btheight=50;
 private int stepheight=20;
 private int stepwidth=30;
 private int rwwndwidth=(640), rwwndheight=(480);
 private int stwndwidth=(326), stwndheight=(454);
 private int exwndwidth=(402),exwndheight=(238);
 public static bool isfocus = true;
 private bool enble=true;
 private Vector2 scrollViewVector = new Vector2(0, 0);
 private Resolution[] resolutions;
 private int rsct;
 private float wndhp;
 private AudioSource[] ASarr;
 private GameObject Tmpmsk;
 /// <summary>
 /// Last applied toggle values; StWnd compares the account toggles against these so each change is
 /// acted on once.
 /// </summary>
 private bool lastfs=false, lastcr = false;
 public bool isexit=false;
 public GUISkin gSkin;
 public GUISkin sSkin;
 public GUIStyle StWndSt;
 public GUIStyle ExWndSt;
 public bool stwnd=false;
 public bool exwnd=false;
 public bool rwwnd=false;
 public bool reswnd=false;
 public AudioClip ClkSnd;
 public AudioClip QuitSnd;
 private float lstmskvol=0, lstsndvol=0;
 public TTrdg account;
 
 private StartScreen startscr;
 public InitCustomerGUI guicust;
 /// <summary>
 /// Static, so other scripts can read it. Set when a quit has been requested and the exit window
 /// opened; the exit window's cancel button clears it so the next quit attempt reopens the window.
 /// </summary>
 public static bool isallowquit=false;
	
// start Methods
 public virtual void Awake() {
	// Keeps this object across level loads, so open windows and last-seen settings survive scene
	// changes.
	DontDestroyOnLoad(this);
	// Snapshot taken once; ResWnd lists these entries and sizes its scroll area from rsct.
	resolutions = Screen.resolutions;
	rsct=resolutions.Length;
	startscr = (StartScreen) FindObjectOfType(typeof(StartScreen));
	account = (TTrdg) FindObjectOfType(typeof(TTrdg));
	if(!account) print("noconnection to account");
	audio.volume = account.sndvol;
	lastfs = account.tglfullscr;
	lstmskvol=account.mskvol;
	lstsndvol=account.sndvol;
	lastfs = account.tglfullscr;
	lastcr = account.tglcursor;
	}

 /// <summary>
 /// Gives every AudioSource the sound volume, then gives the object tagged Res the music volume.
 /// That source is also in ASarr, so the music volume has to be written last or the loop would
 /// overwrite it.
 /// </summary>
 public virtual void GatherAudioSource(){
	ASarr = (AudioSource[]) FindObjectsOfType(typeof(AudioSource));
	foreach(AudioSource as1 in ASarr){
		as1.volume=account.sndvol;
		}
	audio.volume = account.sndvol;
	Tmpmsk = GameObject.FindWithTag("Res");
	if(Tmpmsk) Tmpmsk.audio.volume=account.mskvol;
	}
	
 public virtual void OnGUI () {
	GUI.skin=gSkin;
	if(stwnd){
		GUI.skin.window=StWndSt;
		// Centered on screen: at 1024x768 the 326x454 settings window gets x = 512-163 = 349 and y
		// = 384-227 = 157.
		GUI.Window(0, new Rect(Screen.width / 2 - (stwndwidth/2)
							, Screen.height / 2 - (stwndheight/2)
							, stwndwidth
							, stwndheight), StWnd,string.Empty);
		}
	if(exwnd){
		GUI.skin.window=ExWndSt;
		GUI.Window(0, new Rect(Screen.width / 2 - (exwndwidth/2)
							, Screen.height / 2 - (exwndheight/2)
							, exwndwidth
							, exwndheight), ExWnd,string.Empty);
		}
	if(rwwnd) GUI.Window(0, new Rect(Screen.width / 2 - (rwwndwidth/2)
							, Screen.height / 2 - (rwwndheight/2)
							, rwwndwidth
							, rwwndheight), RwWnd, "Rewards");
	if(reswnd){
		GUI.skin.window=StWndSt;
		// The settings, exit and rewards windows share ID 0; the resolution window uses ID 1 and
		// is brought to front so it sits above them.
		GUI.Window(1, new Rect(Screen.width / 2 - (stwndwidth/2)
							, Screen.height / 2 - (stwndheight/2)
							, stwndwidth
							, stwndheight), ResWnd,string.Empty);
		GUI.BringWindowToFront(1);
		}
	}

 public virtual void StWnd(int windowID) {
	// The button has an empty label and a texture from account.makedTx is drawn over the same
	// rect, so the texture is what shows and the button takes the click.
	if(GUI.Button(new Rect( 63 ,354, 200 ,80),string.Empty)){
		audio.PlayOneShot(ClkSnd);
		stwnd=false;
		}
	GUI.DrawTexture(new Rect( 63, 354, 200 , 80)
					, account.makedTx[4], ScaleMode.StretchToFill, true, 0.0f);
	GUI.DrawTexture(new Rect( 65, -10, 200 , 80)
					, account.makedTx[14], ScaleMode.StretchToFill, true, 0.0f);
	// Sliders and toggles use sSkin; OnGUI sets gSkin again on the next frame.
	GUI.skin=sSkin;
	// Music
	GUI.DrawTexture(new Rect( 36, 75, 250 , 40)
					, account.makedTx[30], ScaleMode.StretchToFill, true, 0.0f);
	// Sliders and toggles write straight into the account fields; the checks at the end of StWnd
	// react to those writes.
	account.mskvol = GUI.HorizontalSlider (new Rect (20, 105, stwndwidth-40, 30),
							account.mskvol,0.0f, 1.0f);
	// SndVol
	GUI.DrawTexture(new Rect( 36, 125, 250 , 40)
					, account.makedTx[31], ScaleMode.StretchToFill, true, 0.0f);
	account.sndvol = GUI.HorizontalSlider (new Rect (20,165,stwndwidth-40,30),
							account.sndvol,0.0f, 1.0f);
	// FullScreen tgl
	GUI.DrawTexture(new Rect( 63, 195, 200 , 30)
					, account.makedTx[12], ScaleMode.StretchToFill, true, 0.0f);
	account.tglfullscr = GUI.Toggle (new Rect (33, 195, 200 , 30),
							 account.tglfullscr, string.Empty);
	//  cursor tgl
	GUI.DrawTexture(new Rect( 63, 230, 200 , 30)
					, account.makedTx[38], ScaleMode.StretchToFill, true, 0.0f);
	account.tglcursor = GUI.Toggle (new Rect (33, 230, 200 , 30),
							 account.tglcursor, string.Empty);
	// Both directions call ResetResolution, which picks the stored resolution or 800x600 based on
	// the new toggle value.
	if(account.tglfullscr!=lastfs){
		if(account.tglfullscr){
			ResetResolution();
			lastfs=account.tglfullscr;
			}else{
				ResetResolution();
				lastfs=account.tglfullscr;
				}
		account.SaveAccount(account.lastaccount);
		}
	if(account.tglcursor!=lastcr){
			// With tglcursor on, the system cursor is hidden.
			if(account.tglcursor) Screen.showCursor=false;
			else Screen.showCursor=true;
			account.SaveAccount(account.lastaccount);
			lastcr=account.tglcursor;
			}
	// Floats compared exactly, so any slider movement pushes the volumes out and saves the account
	// on that frame.
	if(account.sndvol!=lstsndvol || account.mskvol!=lstmskvol){
		GatherAudioSource();
		lstsndvol=account.sndvol;
		lstmskvol=account.mskvol;
		account.SaveAccount(account.lastaccount);
		}
	}


 /// <summary>
 /// Exit confirmation. The left button starts QuitSound; the right one cancels, clears isallowquit
 /// and hides the cursor again when SysWrapper.lvld is 1.
 /// </summary>
 public virtual void ExWnd(int windowID) {
	GUI.DrawTexture(new Rect( 100, 12, 200 , 40)
					, account.makedTx[18], ScaleMode.StretchToFill, true, 0.0f);
	GUI.DrawTexture(new Rect( 30, 90, 350 , 40)
					, account.makedTx[39], ScaleMode.StretchToFill, true, 0.0f);
	if(GUI.Button(new Rect(10, 153, 180,80),string.Empty)){
		exwnd=false;
		StartCoroutine(QuitSound());
		}
	GUI.DrawTexture(new Rect( 10, 153, 180 , 80)
					, account.makedTx[1], ScaleMode.StretchToFill, true, 0.0f);
	if(GUI.Button(new Rect(200, 153, 180,80),string.Empty)) {
		audio.PlayOneShot(ClkSnd);
		isallowquit=false;
		exwnd=false;
		if(SysWrapper.lvld==1) Screen.showCursor=false;
		}
	GUI.DrawTexture(new Rect( 200, 153, 180 , 80)
					, account.makedTx[3], ScaleMode.StretchToFill, true, 0.0f);
	
	}
	
 
 public virtual void RwWnd(int windowID) {
	if(GUI.Button(new Rect((rwwndwidth/2 - btwidth/2)
						, (rwwndheight - (btheight+stepheight)),btwidth,btheight),"Back")) {
		audio.PlayOneShot(ClkSnd);
		rwwnd=false;
		}
	}
 public virtual void ResWnd(int windowID) {
	// Title
	GUI.Label(new Rect(36, 10 , 250, 40),"Resolutions");
	scrollViewVector = GUI.BeginScrollView (new Rect (35, 75, 265, 260)
											, scrollViewVector, new Rect (0, 10, 238, rsct*37));
	for(int i=0; i<resolutions.Length;i++){
		if(GUI.Button(new Rect( 0, i*37 ,248,56), resolutions[i].width.ToString()
					+"x"+resolutions[i].height.ToString()
					)	&& account.tglfullscr){
				if(account.curres.width!=resolutions[i].width
					|| account.curres.height!=resolutions[i].height
					|| account.curres.refreshRate!=resolutions[i].refreshRate
					|| account.tglfullscr!=Screen.fullScreen){
					account.curres.width = resolutions[i].width;
					account.curres.height = resolutions[i].height;
					account.curres.refreshRate = resolutions[i].refreshRate;
					Screen.SetResolution(resolutions[i].width, resolutions[i].height
												, account.tglfullscr, resolutions[i].refreshRate);
					guicust.RescalePositions(resolutions[i].width, resolutions[i].height);
					// Only GUIGroup is relaid out here, while ResetResolution falls back to
					// MapScreen or ComicsScreen.
					var gpg = (GUIGroup) FindObjectOfType(typeof(GUIGroup));
					if(gpg) gpg.StartCoroutine(gpg.SetHeadPos());
					}
				stwnd=true;
				reswnd=false;
				}
			}
	GUI.EndScrollView ();
	if(GUI.Button(new Rect( 63, 355 ,200,80),"Back")) {
		audio.PlayOneShot(ClkSnd);
		stwnd=true;
		reswnd=false;
		}
	}

 public virtual void OnApplicationQuit () {
	// Every quit request is cancelled at the end of this method. The first request opens the exit
	// window, and the process ends only through QuitSound's Kill.
	if(SysWrapper.lvld==1) Screen.showCursor=true;
	if(!isallowquit){
		isallowquit = true;
		if(!exwnd) exwnd = true;
		}
	Application.CancelQuit();
	}

 // OnResize Window
 public virtual void ResetResolution() {
	// Looks up the screen objects, then applies either the stored resolution (fullscreen) or an
	// 800x600 window. It saves the account and relays out the first one found, in the order
	// GUIGroup, MapScreen, ComicsScreen.
	var gpg = (GUIGroup) FindObjectOfType(typeof(GUIGroup));
	var mps = (MapScreen) FindObjectOfType(typeof(MapScreen));
	var cms = (ComicsScreen) FindObjectOfType(typeof(ComicsScreen));
	if(account.tglfullscr){
		Screen.SetResolution(account.curres.width
							, account.curres.height, account.tglfullscr);
		guicust.RescalePositions(account.curres.width, account.curres.height);
		}else {
		Screen.SetResolution(800, 600, account.tglfullscr);
		guicust.RescalePositions(800, 600);
		}
	account.SaveAccount(account.lastaccount);
	if(gpg) gpg.StartCoroutine(gpg.SetHeadPos());
		else if(mps) mps.StartCoroutine(mps.DNABind());
		else if(cms) cms.ComixPos();
	}

 public virtual void OnApplicationFocus (bool focus) {
	Correction(focus);
	}
 public virtual void OnApplicationPause	(bool pause) {
	// Pause maps to inactive, so losing focus and pausing both run the same Correction path.
	Correction(!pause);
	}

 public virtual void ResetCursor() {
	// Moves the pointer to the center of account.curres; at 1280x720 that is (640, 360), with the
	// values truncated to int.
	SysInter.SetCursorPos((int)(account.curres.width*0.5f),(int)(account.curres.height*0.5f));
	}

 public virtual void Correction(bool active) {
	// When active, clears SysInter.ismin, sets SysWrapper.isact and restores AudioListener.volume
	// to 1; when inactive, all audio is muted.
	if(active){
		if(SysInter.ismin)	SysInter.ismin=!SysInter.ismin;
		SysWrapper.isact=true;
		AudioListener.volume=1f;
		}else {
		SysWrapper.isact=false;
		AudioListener.volume=0;
		}
	if(account.tglcursor){
				// With the cursor toggle on, SysInter.ShowCursor is called false then true before
				// Unity's cursor is hidden again.
				SysInter.ShowCursor(false);
				SysInter.ShowCursor(true);
				Screen.showCursor=false;
		 }
	}
 
 
 
 public virtual IEnumerator QuitSound() {
	// isexit makes any later call do nothing, so repeated clicks cannot restart the sequence.
	if(!isexit){
		isexit=true;
		audio.PlayOneShot(ClkSnd);
		// Waits for each clip's length so the click and quit sounds play in full before the
		// process ends.
		yield return new WaitForSeconds(ClkSnd.length);
		audio.PlayOneShot(QuitSnd);
		yield return new WaitForSeconds(QuitSnd.length);
		// Runs before Kill, because Kill ends the process at once with no further Unity callbacks.
		SysInter.UnHookAll();
		isallowquit=true;
		System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
	}
}
