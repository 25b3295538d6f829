/*
 * RotateAim spins the aim cursor about y at aimspeed degrees per second while the catapult is
 * armed. Because it is a do-while, it turns at least one frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelCursor : MonoBehaviour {
	public float aimspeed = 90.0f;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator RotateAim() {
		do {
			Vector3 rot = transform.eulerAngles;
			rot.y += aimspeed * Time.deltaTime;
			transform.eulerAngles = rot;
			yield return null;
		} while (level.isCtpld);
	}
}
