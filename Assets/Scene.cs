/*
 * Sing blocks dragging of the singer during the song. Afterwards it counts the song, refreshes
 * awards and frees the stage.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Scene : MonoBehaviour {
	public Transform dsmoke;
	public bool isOccupied;
	public Transform Singer;
	public AudioClip song;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
	}

	public virtual IEnumerator Sing() {
		isOccupied = true;
		Singer.GetComponent<ObjectStatus>().isBlocked = true;
		audio.PlayOneShot(song);
		yield return new WaitForSeconds(song.length);
		level.account.songs += 1;
		level.UpdateAwards();
		// The singer is checked first because it may be gone when the song ends.
		if (Singer) Singer.GetComponent<ObjectStatus>().isBlocked = false;
		Singer = null;
		isOccupied = false;
	}
}
