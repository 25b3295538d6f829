/*
 * Holds a stun flag, which ObjectStatus clears when the object is picked from a store slot.
 */
using UnityEngine;

[System.Serializable]
public class AI5 : MonoBehaviour {
	public bool isStuned;
}
