/*
 * Only holds texture arrays set in the inspector and has no logic.
 */
using UnityEngine;

[System.Serializable]
public class CreatureRes : MonoBehaviour {
	public Texture[] MisungHintergrund;
	public Texture[] Hintergrund;
	public Texture[] TreesBk;
}
