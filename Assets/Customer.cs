/*
 * Only holds the ishelp and isLanded flags and has no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Customer : MonoBehaviour {
	public bool ishelp;
	public bool isLanded;
}
