/*
 * Makes an object draggable and tracks where it sits. A press marks it picked, tells LevelStatus
 * what is dragged and clears any shop or mixer slot holding it; it also releases a store slot the
 * object occupies. Dragging keeps the object under the cursor and reports hovering, and release
 * hands it to ObjectMouseUp. Awake needs a ShadowC child.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectStatus : MonoBehaviour {
	public int ObjectID;
	public bool isBlocked;
	public bool isDrag;
	public byte inStore;
	public bool isStored;
	public bool isPicked;
	public bool isTrade1;
	public bool isTrade2;
	public bool isTrade3;
	public bool isMix1;
	public bool isMix2;
	public Vector3 MouseUpPoint;
	public float scalemult = 1.0f;
	public Vector3 localscale;
	public Vector3 shadowpos;
	public Vector3 shadowscale;
	public float lift = 60.0f;
	private LevelStatus level;

	public virtual void Awake() {
		level = (LevelStatus) FindObjectOfType(typeof(LevelStatus));
		localscale = transform.localScale;
		Transform shadow = transform.Find("ShadowC");
		shadowpos = shadow.localPosition;
		shadowscale = shadow.localScale;
	}

	public virtual void PlaySound(AudioClip clip) {
		audio.volume = level.account.sndvol;
		audio.PlayOneShot(clip);
	}

	public virtual IEnumerator SMelt() {
		// Squashes by 20% on x, stretches by 20% on z for 0.1 s, then springs back and ends at the
		// exact original scale.
		Vector3 squash = new Vector3(localscale.x * 0.8f, localscale.y, localscale.z * 1.2f);
		for (float t = 0; t < 0.1f; t += Time.deltaTime) {
			transform.localScale = Vector3.Lerp(localscale, squash, t / 0.1f);
			yield return null;
		}
		for (float t = 0; t < 0.1f; t += Time.deltaTime) {
			transform.localScale = Vector3.Lerp(squash, localscale, t / 0.1f);
			yield return null;
		}
		transform.localScale = localscale;
	}

	public virtual void OnMouseDown() {
		if (isBlocked) return;
		isPicked = true;
		level.dragobj = ObjectID;
		level.isDragObj = true;
		if (isTrade1) level.shop1.slot = null;
		if (isTrade2) level.shop1.slot2 = null;
		if (isTrade3) level.shop1.slot3 = null;
		if (isMix1) level.mixer.slot1 = null;
		if (isMix2) level.mixer.slot2 = null;
		isTrade1 = isTrade2 = isTrade3 = isMix1 = isMix2 = isStored = false;
		// inStore indexes LevelStatus.StrIns. The bounds check and the reference test confirm this
		// object really holds that slot before the bank is updated.
		if (inStore < level.StrIns.length && level.StrIns[inStore] == (object)gameObject) {
			if (isDrag) GetComponent<Resource>().StopCoroutine("Swim");
			if (GetComponent<AI5>()) GetComponent<AI5>().isStuned = false;
			isDrag = false;
			level.UpdateBank(inStore);
		}
		level.StartCoroutine("HintPopup");
	}

	public virtual void OnMouseDrag() {
		if (!isPicked) return;
		Vector3 mouse = Input.mousePosition;
		// z is the distance from the camera: the camera's y minus lift.
		mouse.z = Camera.main.transform.position.y - lift;
		transform.position = Camera.main.ScreenToWorldPoint(mouse);
		level.ObjectMouseOver(gameObject);
	}

	public virtual void OnMouseUp() {
		if (!isPicked) return;
		level.isDragObj = false;
		level.ObjectMouseUp(gameObject);
	}
}
