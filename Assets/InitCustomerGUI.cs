/*
 * Stores the new screen size and, if the scene has a LevelStatus, makes it rescale its text.
 */
using UnityEngine;

[System.Serializable]
public class InitCustomerGUI : MonoBehaviour {
	public int scrwidth = 800;
	public int scrheight = 600;

	public virtual void RescalePositions(int w, int h) {
		scrwidth = w;
		scrheight = h;
		LevelStatus level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
		if (level) level.ScaleTxts();
	}
}
