/*
 * Tints the building with the highlight colour on zone enter and resets it to white on exit.
 */
using UnityEngine;

[System.Serializable]
public class BuildingSelect : MonoBehaviour {
	public Color highlight = new Color(1.3f, 1.3f, 1.3f, 1.0f);

	public virtual void MouseEnterZone() {
		renderer.material.color = highlight;
	}

	public virtual void MouseExitZone() {
		renderer.material.color = Color.white;
	}
}
