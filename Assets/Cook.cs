/*
 * Make keeps the cook occupied and smoking for cooktime seconds, then adds one food to the level.
 * isOccupied stays true for the whole wait.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cook : MonoBehaviour {
	public Transform dsmoke;
	public bool isOccupied;
	public float cooktime = 3.0f;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator Make(int id) {
		isOccupied = true;
		dsmoke.particleEmitter.emit = true;
		yield return new WaitForSeconds(cooktime);
		dsmoke.particleEmitter.emit = false;
		level.food += 1;
		isOccupied = false;
	}
}
