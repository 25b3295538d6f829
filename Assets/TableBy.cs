/*
 * Holds only an id and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class TableBy : MonoBehaviour {
	public int id;
}
