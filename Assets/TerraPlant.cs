/*
 * Terraforming effects: stops the wind particles, fades the pond in, scatters the clouds and
 * swells the plants.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TerraPlant : MonoBehaviour {
	public ParticleEmitter wind;
	public Renderer pond;
	public Renderer[] clouds;
	public Transform[] growth;
	public float growtime = 2.0f;

	public virtual void StopWind() {
		wind.emit = false;
	}

	public virtual IEnumerator WaterPond() {
		pond.enabled = true;
		Color cl = pond.material.color;
		// Alpha rises by the frame time, so the pond fades in over about one second.
		for (cl.a = 0; cl.a < 1; cl.a += Time.deltaTime) {
			pond.material.color = cl;
			yield return null;
		}
		cl.a = 1;
		pond.material.color = cl;
	}

	public virtual void CloudsPlace() {
		for (int i = 0; i < clouds.Length; i++) {
			clouds[i].enabled = true;
			// The integer Range excludes its maximum, so x falls between 150 and 249 and z between
			// -350 and 349, at height 90.
			clouds[i].transform.position = new Vector3(Random.Range(150, 250), 90, Random.Range(-350, 350));
		}
	}

	public virtual IEnumerator EndGrowth() {
		for (float t = 0; t < growtime; t += Time.deltaTime) {
			// Growth compounds at about 10% per second; after the default 2 s each plant is about
			// 1.22 times larger.
			for (int i = 0; i < growth.Length; i++) growth[i].localScale = growth[i].localScale * (1 + 0.1f * Time.deltaTime);
			yield return null;
		}
	}
}
