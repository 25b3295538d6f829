/*
 * On start, asks the scene's LevelStatus to refresh its grass.
 */
using UnityEngine;

[System.Serializable]
public class Grass : MonoBehaviour {
	public virtual void Start() {
		((LevelStatus) FindObjectOfType(typeof(LevelStatus))).UpdateGrass();
	}
}
