/*
 * Runs scripted dialogue sequences for particular levels as Unity coroutines, and drives a
 * communicator GUI through flags on level.gui. Each sequence opens the communicator. Then, for
 * each message, it sets level.tempstr, starts the GUI's "Talking" coroutine, waits tmdel, enables
 * the next button, and waits up to about two seconds or for a next press. If next was not pressed
 * in that window, it waits with no time limit for next or close. A close press at any of these
 * waits retracts the communicator and ends the sequence. jmp and accum are fields shared by every
 * sequence, so two sequences running together would overwrite each other's values. ArrowHint is a
 * separate endless coroutine that pulses a hint arrow for MessagesLv10.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System;
using Object = UnityEngine.Object;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public partial class LevelMessages : MonoBehaviour
{
	/// <summary>
	/// Plays messages10[0] through messages10[4]. The fourth step does not use the next button: it
	/// shows hint arrow 0 and waits until a shop slot holds an object whose ObjectID is 37.
	/// </summary>
	public virtual IEnumerator MessagesLv10()
	{
		// tempstr is cleared before deploying so the communicator opens with no text. Yielding on
		// the nested coroutine holds this sequence until CommunicatorDeploy(true) has finished.
		yield return new WaitForSeconds(1f);
		level.tempstr = string.Empty;
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(true));
		level.tempstr = messages10[0];
		// "Talking" is started by name on level.gui, so it can only be stopped by name on that
		// same component, as done after each wait below.
		level.gui.StartCoroutine("Talking");
		// jmp records whether next was pressed during the timed window. accum counts the seconds
		// spent in that window.
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		// nxtbtrdy is cleared as the button is enabled, so a press left over from an earlier step
		// is not taken as a press for this message.
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		// Checked once per frame: close takes priority over next, and the loop ends without
		// setting jmp once accum reaches 2. For example, at 60 fps (deltaTime about 0.0167) it
		// runs about 120 frames.
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			// accum is tested before it is increased, so the break happens on the frame after the
			// sum first reaches 2 seconds.
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		// Lip animation state is reset whether the window ended by timeout or by a next press.
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		// Only after a timeout: nextbten was left true, so the button stays usable while this loop
		// waits with no time limit.
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		// Second message, handled the same way as the first.
		level.tempstr = messages10[1];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		// Third message, handled the same way.
		level.tempstr = messages10[2];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		// Fourth message. Here the talking animation gets a fixed two seconds instead of the
		// next-button window.
		level.tempstr = messages10[3];
		level.gui.StartCoroutine("Talking");
		// HintArrowPos[15] packs the x position in its x, the z position in its y, and the y
		// rotation in its z. Each field goes through a Vector3 copy because Transform.position and
		// eulerAngles return values, not references.
		Vector3 position = HintArrows[0].position;
		position.x = HintArrowPos[15].x;
		HintArrows[0].position = position;
		position = HintArrows[0].position;
		position.z = HintArrowPos[15].y;
		HintArrows[0].position = position;
		Vector3 eulerAngles = HintArrows[0].eulerAngles;
		eulerAngles.y = HintArrowPos[15].z;
		HintArrows[0].eulerAngles = eulerAngles;
		// ArrowHint is started by name with id 0 on this component. ArrowHint itself loops forever
		// and keeps the arrow following SnapArrHintPos[crsnp].
		StartCoroutine("ArrowHint", 0);
		yield return new WaitForSeconds(2f);
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		// Polls each frame until close is pressed or a purchase is made. Both exits call
		// ResetArrow(0) before going on.
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				ResetArrow(0);
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			// Each slot is first tested with Unity's object truth check. Its ObjectStatus ObjectID
			// is then read through late-bound property lookup and compared with 37 using runtime
			// equality, and any one of the three slots is enough.
			if ((level.shop1.slot && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(level.shop1.slot.GetComponent(typeof(ObjectStatus)), "ObjectID"), 37))
				|| (level.shop1.slot2 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(level.shop1.slot2.GetComponent(typeof(ObjectStatus)), "ObjectID"), 37))
				|| (level.shop1.slot3 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(level.shop1.slot3.GetComponent(typeof(ObjectStatus)), "ObjectID"), 37)))
			{
				ResetArrow(0);
				break;
			}
			yield return null;
		}
		// Fifth and last message, shown after the purchase condition is met.
		level.tempstr = messages10[4];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		// Reached only through a next press on the last message. It retracts the communicator the
		// same way the close path does.
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
	}

	/// <summary>
	/// Shows one message, messages15[0], with the standard next/close wait, then retracts.
	/// </summary>
	public virtual IEnumerator MessagesLv15()
	{
		yield return new WaitForSeconds(1f);
		level.tempstr = string.Empty;
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(true));
		level.tempstr = messages15[0];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
	}

	/// <summary>
	/// Shows messages15[0] and then messages15[1], each with the standard next/close wait, then
	/// retracts.
	/// </summary>
	public virtual IEnumerator MessagesLv25()
	{
		yield return new WaitForSeconds(1f);
		level.tempstr = string.Empty;
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(true));
		level.tempstr = messages15[0];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		level.tempstr = messages15[1];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
	}

	/// <summary>
	/// Shows messages15[0] through messages15[2], each with the standard next/close wait, then
	/// retracts.
	/// </summary>
	public virtual IEnumerator MessagesLv47()
	{
		yield return new WaitForSeconds(1f);
		level.tempstr = string.Empty;
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(true));
		level.tempstr = messages15[0];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		level.tempstr = messages15[1];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		level.tempstr = messages15[2];
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
	}

	/// <summary>
	/// Makes HintArrows[id] visible, sets level.isHelp, and keeps moving the arrow to the world
	/// point under screen position SnapArrHintPos[crsnp] while pulsing its colour and scale. It
	/// never exits on its own, so it runs until something stops it.
	/// </summary>
	public virtual IEnumerator ArrowHint(int id)
	{
		level.isHelp = true;
		// The screen point is projected at the near clip plane depth. Only x and z of the result
		// are copied, so the arrow keeps its own height.
		Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(SnapArrHintPos[crsnp].x, SnapArrHintPos[crsnp].y, Camera.main.nearClipPlane));
		Vector3 position = HintArrows[id].position;
		position.x = target.x;
		HintArrows[id].position = position;
		position = HintArrows[id].position;
		position.z = target.z;
		HintArrows[id].position = position;
		// The renderer is enabled and alpha is set to 0.5 before the pulse starts. The pulse below
		// moves alpha up from this base.
		HintArrows[id].renderer.enabled = true;
		Color color = HintArrows[id].renderer.material.color;
		color.a = 0.5f;
		HintArrows[id].renderer.material.color = color;
		while (true)
		{
			// First half of a pulse: 10 steps 0.02 s apart raise alpha by 0.05 (0.5 to 1.0), each
			// RGB channel by 0.02 (0.2 in total), and x/y scale by 0.005 (0.05 in total).
			for (int i = 0; i < 10; i++)
			{
				// The position is recomputed every step, so a change of crsnp or of the camera
				// moves the arrow within 0.02 s.
				target = Camera.main.ScreenToWorldPoint(new Vector3(SnapArrHintPos[crsnp].x, SnapArrHintPos[crsnp].y, Camera.main.nearClipPlane));
				position = HintArrows[id].position;
				position.x = target.x;
				position.z = target.z;
				HintArrows[id].position = position;
				color = HintArrows[id].renderer.material.color;
				color.a += 0.05f;
				color.r += 0.02f;
				color.g += 0.02f;
				color.b += 0.02f;
				HintArrows[id].renderer.material.color = color;
				Vector3 scale = HintArrows[id].localScale;
				scale.x += 0.005f;
				scale.y += 0.005f;
				HintArrows[id].localScale = scale;
				yield return new WaitForSeconds(0.02f);
			}
			// Second half reverses the same amounts over 10 steps, so colour and scale return to
			// their cycle-start values, aside from float rounding.
			for (int j = 0; j < 10; j++)
			{
				target = Camera.main.ScreenToWorldPoint(new Vector3(SnapArrHintPos[crsnp].x, SnapArrHintPos[crsnp].y, Camera.main.nearClipPlane));
				position = HintArrows[id].position;
				position.x = target.x;
				position.z = target.z;
				HintArrows[id].position = position;
				color = HintArrows[id].renderer.material.color;
				color.a -= 0.05f;
				color.r -= 0.02f;
				color.g -= 0.02f;
				color.b -= 0.02f;
				HintArrows[id].renderer.material.color = color;
				Vector3 scale = HintArrows[id].localScale;
				scale.x -= 0.005f;
				scale.y -= 0.005f;
				HintArrows[id].localScale = scale;
				yield return new WaitForSeconds(0.02f);
			}
			// One extra frame between cycles. A full cycle therefore lasts about 0.4 s plus one
			// frame.
			yield return null;
		}
	}

	/// <summary>
	/// Shows two fixed demo-end texts with the standard next/close wait, retracts the communicator,
	/// then waits for a key combination and plays itself again.
	/// </summary>
	public virtual IEnumerator DemoMessage()
	{
		yield return new WaitForSeconds(1f);
		level.tempstr = string.Empty;
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(true));
		// The text is set directly as a literal, not taken from a message array.
		level.tempstr = "Demo version levels are completed.";
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		// The empty assignment is overwritten on the next line, so only the literal that follows
		// is shown.
		level.tempstr = string.Empty;
		level.tempstr = "This level is made just for familiarization with creatures and other content that is currently done.";
		level.gui.StartCoroutine("Talking");
		jmp = false;
		accum = 0f;
		yield return new WaitForSeconds(tmdel);
		level.gui.nextbten = true;
		level.gui.nxtbtrdy = false;
		while (true)
		{
			if (level.gui.clsbtrdy)
			{
				level.gui.nextbten = false;
				yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
				yield break;
			}
			if (level.gui.nxtbtrdy)
			{
				jmp = true;
				level.gui.nextbten = false;
				level.gui.nxtbtrdy = false;
				break;
			}
			if (!(accum < 2f))
				break;
			accum += Time.deltaTime;
			yield return null;
		}
		level.gui.StopCoroutine("Talking");
		level.gui.istlklips = false;
		if (!jmp)
			while (true)
			{
				if (level.gui.clsbtrdy)
				{
					level.gui.nextbten = false;
					yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
					yield break;
				}
				if (level.gui.nxtbtrdy)
				{
					level.gui.nextbten = false;
					level.gui.nxtbtrdy = false;
					break;
				}
				yield return null;
			}
		// After retracting, the sequence does not end yet but waits for the key combination below.
		yield return level.gui.StartCoroutine_Auto(level.gui.CommunicatorDeploy(false));
		// The loop keeps yielding while either key is up. It exits only on a frame where End and
		// F5 are both held.
		while (!Input.GetKey(KeyCode.End) || !Input.GetKey(KeyCode.F5))
			yield return null;
		// Restarts the whole sequence by name on this component, including the one-second delay
		// and the deploy. The current instance then ends.
		StartCoroutine("DemoMessage");
	}
}
