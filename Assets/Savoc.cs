/*
 * Hides the cursor and pre-runs 12 seconds of each particle emitter, then after 0.3 seconds lets
 * Escape, Space or Return load StartScreen, unless SysInter.iswndmdtgl is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class Savoc : MonoBehaviour {
	private bool isint = true;
	public ParticleEmitter[] prt;

	public virtual void Awake() {
		Screen.showCursor=false;
		SysWrapper.lvld=1;
		for(int i=0; i<prt.Length; i++) prt[i].Simulate(12);
	}
	public virtual IEnumerator Start() {
		yield return new UnityEngine.WaitForSeconds(0.3f);
		isint=false;
	}
	
	public virtual void Update () {
		if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return)) if(!isint && !SysInter.iswndmdtgl){
			// Set again so a held key cannot trigger another load on later frames.
			isint=true;
			Application.LoadLevel("StartScreen");
			}
		if(Input.GetKey(KeyCode.X) && Input.GetKey(KeyCode.P) && (Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.P))) Application.LoadLevel("MiniGame1");
	}
}
