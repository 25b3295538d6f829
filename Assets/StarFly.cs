/*
 * Fly moves the object straight to dest at speed units per second and destroys it on arrival.
 * TimedDeath destroys it after t seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StarFly : MonoBehaviour {
	public virtual void Fly(Vector3 dest, float speed) {
		StartCoroutine(FlyTo(dest, speed));
	}

	private IEnumerator FlyTo(Vector3 dest, float speed) {
		while (transform.position != dest) {
			transform.position = Vector3.MoveTowards(transform.position, dest, speed * Time.deltaTime);
			yield return null;
		}
		Destroy(gameObject);
	}

	public virtual void TimedDeath(float t) {
		Destroy(gameObject, t);
	}
}
