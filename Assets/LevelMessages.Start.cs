/*
 * Picks the scripted message sequence for the current level. An LvID past the end of lvinfo.levels
 * runs DemoMessage. LvID 9, 14, 24 and 46 start MessagesLv10, 15, 25 and 47. The coroutines are
 * started by name, so ResetArrow can stop ArrowHint by name; it also hides that arrow and clears
 * the level's help flag.
 */
using UnityEngine;
using System.Collections;

public partial class LevelMessages : MonoBehaviour
{
	public LevelStatus level;
	public string[] messages1;
	public string[] messages2;
	public string[] messages3;
	public string[] messages4;
	public string[] messages5;
	public string[] messages6;
	public string[] messages7;
	public string[] messages8;
	public string[] messages9;
	public string[] messages10;
	public string[] messages15;
	public bool jmp;
	public float accum;
	public float tmdel = 3.0f;
	public Transform[] HintArrows;
	public Vector3[] HintArrowPos;
	public Vector2[] SnapArrHintPos;
	public byte crsnp;

	public virtual void Start()
	{
		level = (LevelStatus)FindObjectOfType(typeof(LevelStatus));
		if (level.LvID >= level.lvinfo.levels.Length) StartCoroutine("DemoMessage");
		else if (level.LvID == 9) StartCoroutine("MessagesLv10");
		else if (level.LvID == 14) StartCoroutine("MessagesLv15");
		else if (level.LvID == 24) StartCoroutine("MessagesLv25");
		else if (level.LvID == 46) StartCoroutine("MessagesLv47");
	}

	public virtual void ResetArrow(int id)
	{
		StopCoroutine("ArrowHint");
		HintArrows[id].renderer.enabled = false;
		level.isHelp = false;
	}
}
