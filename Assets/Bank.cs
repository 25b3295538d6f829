/*
 * Deploy empties the bank count and marks the bank as placed.
 */
using UnityEngine;

[System.Serializable]
public class Bank : MonoBehaviour {
	public Transform dsmoke;
	public int bankacount;
	public bool isDeployed;

	public virtual void Deploy() {
		bankacount = 0;
		isDeployed = true;
	}
}
