/*
 * Gives a resource a sideways bob and a limited lifetime.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Resource : MonoBehaviour {
	public Transform Shadow;
	public float lifetime = 30.0f;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
		Shadow = transform.Find("ShadowC");
	}

	public virtual IEnumerator Swim() {
		float x = transform.position.x;
		while (true) {
			Vector3 pos = transform.position;
			// Swings up to one unit either side of the starting x; a full cycle takes about 3.14
			// s.
			pos.x = x + Mathf.Sin(Time.time * 2.0f);
			transform.position = pos;
			yield return null;
		}
	}

	public virtual IEnumerator TimedDeath() {
		yield return new WaitForSeconds(lifetime);
		ObjectStatus os = GetComponent<ObjectStatus>();
		// A resource that is picked or stored when its time runs out survives; any other is
		// uncounted and destroyed, and the display refreshes.
		if (os.isPicked || os.isStored) yield break;
		level.ResCount[os.ObjectID] -= 1;
		Destroy(gameObject);
		level.UpdateRes();
	}
}
