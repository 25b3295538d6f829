/*
 * DNABind waits one frame, then sets area to the full current screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MapScreen : MonoBehaviour {
	public Rect area;

	public virtual IEnumerator DNABind() {
		yield return null;
		area = new Rect(0, 0, Screen.width, Screen.height);
	}
}
