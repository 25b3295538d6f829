/*
 * UnHide toggles the renderer. Grow scales the object uniformly from zero to its starting scale
 * over growtime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlantsAnimation : MonoBehaviour {
	public float growtime = 0.5f;

	public virtual void UnHide(bool on) {
		renderer.enabled = on;
	}

	public virtual IEnumerator Grow() {
		Vector3 full = transform.localScale;
		for (float t = 0; t < growtime; t += Time.deltaTime) {
			transform.localScale = full * (t / growtime);
			yield return null;
		}
		transform.localScale = full;
	}
}
