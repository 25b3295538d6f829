/*
 * Only holds a grass prefab and a drop sound set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ResourceRes : MonoBehaviour {
	public GameObject grass;
	public AudioClip dropSnd;
}
