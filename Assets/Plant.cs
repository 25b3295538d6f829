/*
 * Growth shows the plant and stretches it along z from zero to full over growtime seconds; x and y
 * stay full throughout.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Plant : MonoBehaviour {
	public float growtime = 1.0f;

	public virtual void Growth() {
		renderer.enabled = true;
		StartCoroutine(Sprout());
	}

	private IEnumerator Sprout() {
		Vector3 full = transform.localScale;
		for (float t = 0; t < growtime; t += Time.deltaTime) {
			transform.localScale = new Vector3(full.x, full.y, full.z * t / growtime);
			yield return null;
		}
		transform.localScale = full;
	}
}
