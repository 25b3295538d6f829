/*
 * Shows or hides the renderer of each direct child of this transform.
 */
using UnityEngine;

[System.Serializable]
public class CombineChildren : MonoBehaviour {
	public virtual void Visibility(bool on) {
		foreach (Transform child in transform) child.renderer.enabled = on;
	}
}
