/*
 * Deploy clears both input slots and the mixing flag, then marks the mixer as placed.
 */
using UnityEngine;

[System.Serializable]
public class Mixer : MonoBehaviour {
	public Transform dsmoke;
	public Transform slot1;
	public Transform slot2;
	public bool isMixing;
	public bool isDeployed;

	public virtual void Deploy() {
		slot1 = null;
		slot2 = null;
		isMixing = false;
		isDeployed = true;
	}
}
