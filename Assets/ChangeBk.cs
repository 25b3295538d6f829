/*
 * BlendBk fades the green renderer's alpha from 0 to 1 over blendtime seconds, one step per frame.
 * It then sets the alpha to exactly 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChangeBk : MonoBehaviour {
	public Renderer green;
	public float blendtime = 3.0f;

	public virtual IEnumerator BlendBk() {
		Color cl = green.material.color;
		for (float t = 0; t < blendtime; t += Time.deltaTime) {
			cl.a = t / blendtime;
			green.material.color = cl;
			yield return null;
		}
		cl.a = 1;
		green.material.color = cl;
	}
}
