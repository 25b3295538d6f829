/*
 * Holds the three sale slots that ObjectStatus and Mercant read and clear.
 */
using UnityEngine;

[System.Serializable]
public class Shop1 : MonoBehaviour {
	public Transform dsmoke;
	public Transform slot;
	public Transform slot2;
	public Transform slot3;
}
