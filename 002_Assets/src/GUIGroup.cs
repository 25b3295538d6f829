using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIGroup : MonoBehaviour {
	public Rect headpos = new Rect(250, 0, 300, 90);

	public virtual IEnumerator SetHeadPos() {
		yield return null;
		headpos = new Rect(Screen.width / 2 - headpos.width / 2, 0, headpos.width, headpos.height);
	}
}
