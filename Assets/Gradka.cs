/*
 * Only holds an amount, default 100, and one slot transform.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gradka : MonoBehaviour {
	public int ammount = 100;
	public Transform slot1;
}
