/*
 * Activates only the greenery entry whose index equals type and deactivates the rest.
 */
using UnityEngine;

[System.Serializable]
public class GreenPositioning : MonoBehaviour {
	public GameObject[] greenery;

	public virtual void SetPositioning(byte type) {
		for (int i = 0; i < greenery.Length; i++) greenery[i].active = i == type;
	}
}
