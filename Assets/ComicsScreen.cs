/*
 * ComixPos resizes area to cover the whole current screen.
 */
using UnityEngine;

[System.Serializable]
public class ComicsScreen : MonoBehaviour {
	public Rect area;

	public virtual void ComixPos() {
		area = new Rect(0, 0, Screen.width, Screen.height);
	}
}
