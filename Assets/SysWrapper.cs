/*
 * Persists across scene loads. It ends the process when SysInter.IsOnlyInstance is false, and
 * otherwise calls SysInter's setup. Each frame, a raised SysInter.iswndmdtgl flag becomes one
 * fullscreen toggle and resolution reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SysWrapper : MonoBehaviour {
	public static int lvld;
	public static bool isact = true;

	public virtual void Awake() {
		DontDestroyOnLoad(this);
		if(!SysInter.IsOnlyInstance()) System.Diagnostics.Process.GetCurrentProcess().Kill();
		else {
			SysInter.GetWHandle();
			SysInter.HookAll();
			}
	}

	public virtual void Update() {
		if(SysInter.iswndmdtgl){
			SysInter.iswndmdtgl=false;
			var sw = (SharedWindows) FindObjectOfType(typeof(SharedWindows));
			sw.account.tglfullscr = !sw.account.tglfullscr;
			sw.ResetResolution();
			}
	}
}
