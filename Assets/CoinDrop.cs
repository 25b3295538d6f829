/*
 * Drives a coin that pops out where it spawns. On Start it plays a sound and grows in. It hops
 * along z in an arc while cycling a 4x4 texture sheet, then pulses, sways along x, blinks and
 * fades out after 12 seconds. Clicking it before it is picked stops the hop, flies it toward a
 * fixed point and adds a bonus to the level's credits. Coroutines that other code stops (Jump,
 * Swim, Expire, Blink) are started by string name, since StopCoroutine(string) only halts
 * coroutines started that way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CoinDrop : MonoBehaviour
{
    /// <summary>
    /// Index into piratesbonus; values 0 to 3 give 100, 150, 200 or 400 credits, and any other
    /// value throws when the coin is collected.
    /// </summary>
    public byte id;
    private float offsetX;
    private float offsetY;
    private Vector3 shootp;
    private Vector3 dest;
    /// <summary>
    /// Base travel speed; Jump multiplies it by 5, so the default 10 moves the coin 50 units per
    /// second.
    /// </summary>
    private float flyspeed;
    private float lengthjump;
    private float heightjumpcoeff;
    /// <summary>
    /// Random 0 or 1 from Jump; 0 flips lengthjump so the hop goes toward negative z.
    /// </summary>
    private byte dirjump;
    private float oldx;
    private float scoeff;
    /// <summary>
    /// Set by a click and by Disappear so OnMouseOver ignores further clicks.
    /// </summary>
    private bool isPicked;
    private int[] piratesbonus;
    public virtual void Awake()
    {
        // Runs in Awake so level is set before Start and every coroutine reads from it.
        level = (LevelStatus) UnityEngine.Object.FindObjectOfType(typeof(LevelStatus));
    }
    public Transform salut;
    private LevelStatus level;
    public CoinDrop()
    {
        flyspeed = 10f;
        lengthjump = 35f;
        heightjumpcoeff = 1f;
        piratesbonus = new int[]
        {
            100,
            150,
            200,
            400
        };
    }
    public virtual IEnumerator Start()
    {
        audio.volume = level.account.sndvol;
        audio.PlayOneShot(level.MoneyAppSnd);
        StartCoroutine(AnimationLoop());
        StartCoroutine(Growth());
        // Start waits for the hop to land before it begins the pulse, sway, expiry and blink.
        yield return StartCoroutine("Jump");
        StartCoroutine(SMelt());
        StartCoroutine("Swim");
        StartCoroutine("Expire");
        StartCoroutine("Blink");
    }
    public virtual IEnumerator Growth()
    {
        // ss is one tenth of the prefab scale. The coin starts at that size, grows at 20*ss per
        // second to 1.2x, then shrinks at 10*ss per second and is clamped to the full size.
        Vector3 ss = transform.localScale/10;
        transform.localScale = ss;
        while (true)
        {
            if (!(transform.localScale.x < ss.x*12))
            {
                break;
            }
            transform.localScale = transform.localScale + (ss*20)*Time.deltaTime;
            yield return null;
        }
        while (true)
        {
            if (!(transform.localScale.x > ss.x*10))
            {
                transform.localScale = ss*10;
                yield break;
            }
            transform.localScale = transform.localScale - (ss*10)*Time.deltaTime;
            yield return null;
        }
    }
    public virtual IEnumerator SMelt()
    {
        // Same overshoot as Growth but at 40*ss per second, giving a quick pulse on landing.
        Vector3 ss = transform.localScale/10;
        while (true)
        {
            if (!(transform.localScale.x < ss.x*12))
            {
                transform.localScale = ss*12;
                break;
            }
            transform.localScale = transform.localScale + (ss*40)*Time.deltaTime;
            yield return null;
        }
        while (true)
        {
            if (!(transform.localScale.x > ss.x*10))
            {
                transform.localScale = ss*10;
                yield break;
            }
            transform.localScale = transform.localScale - (ss*40)*Time.deltaTime;
            yield return null;
        }
    }
    public virtual IEnumerator Swim()
    {
        oldx = transform.position.x;
        // Random phase so coins spawned together do not sway in step; the sway period is 2π/1.5,
        // about 4.2 seconds, with a 1.7 unit amplitude.
        scoeff = UnityEngine.Random.Range(0.0f, 90f);
        while (true)
        {
            Vector3 pos = transform.position;
            pos.x = oldx + Mathf.Sin(Time.time*1.5f + scoeff)*1.7f;
            transform.position = pos;
            yield return null;
        }
    }
    public virtual IEnumerator Blink()
    {
        while (true)
        {
            while (true)
            {
                // Brightens RGB by 0.35 per second up to 1.15, then dims to 0.9, so each half
                // cycle takes about 0.71 seconds; alpha is kept.
                if (!(renderer.material.color.r < 1.15f))
                {
                    renderer.material.color = new Color(1.15f, 1.15f, 1.15f, renderer.material.color.a);
                    break;
                }
                renderer.material.color = new Color(renderer.material.color.r + Time.deltaTime*0.35f, renderer.material.color.g + Time.deltaTime*0.35f, renderer.material.color.b + Time.deltaTime*0.35f, renderer.material.color.a);
                yield return null;
            }
            while (true)
            {
                if (!(renderer.material.color.r > 0.9f))
                {
                    renderer.material.color = new Color(0.9f, 0.9f, 0.9f, renderer.material.color.a);
                    break;
                }
                renderer.material.color = new Color(renderer.material.color.r - Time.deltaTime*0.35f, renderer.material.color.g - Time.deltaTime*0.35f, renderer.material.color.b - Time.deltaTime*0.35f, renderer.material.color.a);
                yield return null;
            }
            yield return null;
        }
    }
    public virtual IEnumerator Disappear()
    {
        // One tenth of the current scale. Times 10 per second, it shrinks the coin by its full
        // size each second, but only once alpha drops below 0.5. The fade runs at 0.7 per second
        // and stops at 0.1.
        Vector3 sstep = transform.localScale/10;
        isPicked = true;
        while (true)
        {
            if (!(renderer.material.color.a > 0.1f))
            {
                yield break;
            }
            if (!(renderer.material.color.a >= 0.5f) && !(transform.localScale.x <= 0.01f))
            {
                transform.localScale = transform.localScale - (sstep*Time.deltaTime)*10;
            }
            renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a - Time.deltaTime*0.7f);
            yield return null;
        }
    }
    public virtual IEnumerator Expire()
    {
        yield return new WaitForSeconds(12f);
        yield return StartCoroutine(Disappear());
        // Stops the sway and blink so they do not fight the fade before the object is destroyed.
        StopCoroutine("Swim");
        StopCoroutine("Blink");
        UnityEngine.Object.Destroy(gameObject);
    }
    public virtual IEnumerator Jump()
    {
        // Range with int bounds excludes the maximum, so the result is 0 or 1.
        dirjump = (byte) (UnityEngine.Random.Range(0, 2));
        if (dirjump == 0)
        {
            lengthjump = -lengthjump;
        }
        shootp = transform.position;
        dest = shootp + new Vector3(0f, 0f, lengthjump);
        var lowv = shootp;
        var dir = dest - shootp;
        dir.Normalize();
        // Chosen so the peak lift equals distance times heightjumpcoeff: with L=35, 35*1/17.5² ≈
        // 0.114, and the peak of highv, 17.5² = 306.25, times 0.114 gives 35.
        var hcoeff = Vector3.Distance(shootp, dest)*heightjumpcoeff/Mathf.Pow(Vector3.Distance(shootp, dest)*0.5f, 2f);
        while (true)
        {
            var testdir = dest - lowv;
            testdir.Normalize();
            // dir has no x part. Once lowv passes dest, testdir reverses and dir.z - testdir.z
            // becomes ±2, which ends the hop; at 50 units per second a 35 unit hop takes about 0.7
            // seconds.
            if (Mathf.Abs(dir.x - testdir.x) > 1f || !(Mathf.Abs(dir.z - testdir.z) <= 1f))
            {
                UnityEngine.Object.Instantiate(level.PSPckFallField, transform.position + new Vector3(-10f, 0f, 0f), level.PSPckFallField.rotation);
                break;
            }
            lowv = lowv + (dir*flyspeed*Time.deltaTime)*5;
            transform.position = lowv;
            // Parabola -d² + d*|L| along the path; it is zero at the start and at distance |L| and
            // largest at the midpoint.
            var highv = -(Vector3.Distance(shootp, lowv)*Vector3.Distance(shootp, lowv)) + Vector3.Distance(shootp, lowv)*Mathf.Abs(lengthjump);
            Vector3 pos = transform.position;
            // The arc height is added on x, and position is reset to lowv each frame first, so it
            // does not build up.
            pos.x = transform.position.x + highv*hcoeff;
            transform.position = pos;
            yield return null;
        }
        isPicked = false;
    }
    public virtual IEnumerator FlyUp()
    {
        Transform tmp = (Transform) UnityEngine.Object.Instantiate(level.DnaStarsFly, transform.position, level.DnaStarsFly.rotation);
        tmp.parent = transform;
        StopCoroutine("Swim");
        StopCoroutine("Expire");
        // Target keeps the current y, so the flight moves only in x and z.
        var dir = new Vector3(270, transform.position.y, 150f) - transform.position;
        dir.Normalize();
        while (true)
        {
            // Only x is tested, so a coin already at or past x=270 pays out at once.
            if (!(transform.position.x < 270f))
            {
                level.gui.StartCoroutine(level.gui.CreditsBlink(true));
                // checked makes an int overflow throw instead of wrapping.
                level.credits = checked(level.credits + piratesbonus[id]);
                if (level.account.GadjetsAv[10])
                {
                    level.credits = checked(level.credits + 20);
                }
                level.UpdateGoals();
                break;
            }
            // 390 units per second along the fixed direction computed once above.
            transform.position = transform.position + dir*390*Time.deltaTime;
            yield return null;
        }
        audio.PlayOneShot(level.mnyspnd);
        // Waits for the payout sound to finish before destroying the object, because destroying it
        // would cut the sound off.
        yield return new WaitForSeconds(level.mnyspnd.length);
        UnityEngine.Object.Destroy(gameObject);
    }
    public virtual void OnMouseOver()
    {
        if (Input.GetButtonDown("Fire1") && !isPicked)
        {
            audio.PlayOneShot(level.MoneyClickSnd);
            isPicked = true;
            // Works only because Start launched Jump by name.
            StopCoroutine("Jump");
            UnityEngine.Object.Instantiate(salut, transform.position, salut.rotation);
            StartCoroutine(FlyUp());
        }
    }
    public virtual IEnumerator AnimationLoop()
    {
        while (true)
        {
            // Rows run from offsetY 0.75 down to 0 and columns from 0 to 0.75; 16 frames at 0.05
            // seconds each make a 0.8 second cycle.
            for (int i = 3; i > -1; i += -1)
            {
                offsetY = i*0.25f;
                for (int j = 0; j < 4; j += 1)
                {
                    // The wait comes before each offset is set, so the first frame shows after
                    // 0.05 seconds.
                    yield return new WaitForSeconds(0.05f);
                    offsetX = j*0.25f;
                    renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
                }
            }
            yield return null;
        }
    }
}
