/*
 * Holds the catapult's loaded state and cargo. SpawnBullet creates the projectile one second
 * later, 30 units back on z.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BuildingCatapult : MonoBehaviour {
	public Transform dsmoke;
	public bool isLoaded;
	public float shothight = 60.0f;
	public GameObject cargoobject;
	public GameObject bullet;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator SpawnBullet() {
		yield return new WaitForSeconds(1.0f);
		Instantiate(bullet, transform.position + new Vector3(0, 0, -30), bullet.transform.rotation);
		// Each bullet is counted in ResCount under its ObjectStatus id, so the bullet prefab needs
		// that component.
		level.ResCount[bullet.GetComponent<ObjectStatus>().ObjectID] += 1;
	}
}
