/*
 * A merchant visit: on start it buys the wanted goods from the shop's three slots, then leaves
 * after mercantdeltime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mercant : MonoBehaviour {
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator Start() {
		GetGoods();
		yield return new WaitForSeconds(level.mercantdeltime);
		Destroy(gameObject);
	}

	public virtual void GetGoods() {
		level.shop1.slot = Buy(level.shop1.slot);
		level.shop1.slot2 = Buy(level.shop1.slot2);
		level.shop1.slot3 = Buy(level.shop1.slot3);
		level.UpdateGoals();
	}

	private Transform Buy(Transform good) {
		// Empty slots and unwanted goods stay. A wanted good earns its MercantPrice and is
		// uncounted, and returning null clears its slot.
		if (!good) return good;
		int id = good.GetComponent<ObjectStatus>().ObjectID;
		if (System.Array.IndexOf(level.mercantwishes, id) < 0) return good;
		level.credits += level.MercantPrice[id];
		level.ResCount[id] -= 1;
		Destroy(good.gameObject);
		return null;
	}
}
