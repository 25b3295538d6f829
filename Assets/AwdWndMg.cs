/*
 * A click on this award window resumes game time and removes the window.
 */
using UnityEngine;

[System.Serializable]
public class AwdWndMg : MonoBehaviour {
	public byte id;

	public virtual void OnMouseDown() {
		Time.timeScale = 1;
		Kill();
	}

	public virtual void Kill() {
		Destroy(gameObject);
	}
}
