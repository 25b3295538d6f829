/*
 * Make plays the birth sound and keeps the station occupied for evotime seconds. It then counts
 * one evolved creature in the account and refreshes awards.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EVO : MonoBehaviour {
	public Transform dsmoke;
	public bool isOccupied;
	public float evotime = 3.0f;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator Make(int id) {
		isOccupied = true;
		audio.PlayOneShot(level.BornCreatSnd);
		yield return new WaitForSeconds(evotime);
		level.account.evalcret += 1;
		level.UpdateAwards();
		isOccupied = false;
	}
}
