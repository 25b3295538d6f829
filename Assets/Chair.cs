/*
 * Holds only a smoke transform reference and has no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Chair : MonoBehaviour {
	public Transform dsmoke;
}
