/*
 * StartSiren loops the alarm until StopSiren. SetAlarm plays n overlapping one-shots at once.
 */
using UnityEngine;

[System.Serializable]
public class Siren : MonoBehaviour {
	public AudioClip alarm;
	public int alarms;

	public virtual void StartSiren() {
		audio.clip = alarm;
		audio.loop = true;
		audio.Play();
	}

	public virtual void SetAlarm(int n) {
		alarms = n;
		for (int i = 0; i < n; i++) audio.PlayOneShot(alarm);
	}

	public virtual void StopSiren() {
		audio.Stop();
	}
}
