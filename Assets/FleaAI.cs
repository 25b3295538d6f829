/*
 * Holds one flag, isfrag, and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class FleaAI : MonoBehaviour {
	public bool isfrag;
}
