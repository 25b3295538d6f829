/*
 * Lets a click destroy a pirate, but only while the catapult is armed. The click spends the
 * catapult's cargo and restores the default cursor. It then drops a coin tagged with this pirate's
 * id, counts the kill and refreshes awards.
 */
using UnityEngine;

[System.Serializable]
public class AIEnemyPirates : MonoBehaviour {
	public int id;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual void OnMouseDown() {
		if (!level.isCtpld) return;
		Destroy(level.catapult.cargoobject);
		level.catapult.isLoaded = false;
		level.isCtpld = false;
		level.gui.cursortx = level.gui.cursor1tx;
		Transform coin = (Transform) Instantiate(level.CoinDrop, transform.position, level.CoinDrop.rotation);
		coin.GetComponent<CoinDrop>().id = (byte) id;
		level.account.pirates++;
		level.UpdateAwards();
		Destroy(gameObject);
	}
}
