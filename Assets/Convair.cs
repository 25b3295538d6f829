/*
 * Carries an item along the conveyor and sells it at the end. ConvairMoveLeft moves the item
 * beltlength down z at beltspeed per second, so 60 at 40 takes 1.5 s. It then adds the sell price
 * to credits, lowers the resource count, blinks the credits and rechecks goals.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Convair : MonoBehaviour {
	public Transform dsmoke;
	public float beltlength = 60.0f;
	public float beltspeed = 40.0f;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator ConvairMoveLeft(GameObject go) {
		ObjectStatus os = go.GetComponent<ObjectStatus>();
		float dest = go.transform.position.z - beltlength;
		while (go && go.transform.position.z > dest) {
			// Picking the item up ends the ride with no sale.
			if (os.isPicked) yield break;
			Vector3 pos = go.transform.position;
			pos.z -= beltspeed * Time.deltaTime;
			go.transform.position = pos;
			yield return null;
		}
		if (!go) yield break;
		level.credits += level.SellPrice[os.ObjectID];
		level.ResCount[os.ObjectID] -= 1;
		level.gui.StartCoroutine(level.gui.CreditsBlink(true));
		Destroy(go);
		level.UpdateGoals();
	}
}
