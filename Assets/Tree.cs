/*
 * Runs one tree's life cycle. Awake picks a normal or mirrored sprite and plays the growth
 * animation, which then starts a 15-second starvation countdown and fruit spawning. Fruit spawning
 * fills empty slots with fruit prefabs from level. Starvation drains points and the status bar,
 * starts a fading shrink at two points and destroys the tree at zero. Clicking the tree with
 * enough credits spawns a water effect and refills points and the bar; if the fade had begun,
 * Arise reverses it and restarts spawning, using the step count that Death leaves in condition.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tree : MonoBehaviour
{
   public int TreeID;
   private float offsetX;
   private float offsetY;
   private float frameoffset;
   private float moffset;
   private int Starpoints;
   private int MaxStarpoints;

   private int flip;

   public Transform slot1;
   public Transform slot2;

   private GameObject FruitClone;

   private bool isDying;
   private float statusbarstep;
   private Vector3 stdscale;

   private Vector3[] fruitpos;

   private int condition;
   private float deltime;

   private Transform StatusBar;
   private LevelStatus level;
   private GUIGroup gui;

   /// <summary>
   /// The texture sheet is read as a 4 by 4 grid, so one cell spans 0.25 of the texture on each
   /// axis; points start full at 5.
   /// </summary>
   public Tree()
   {
      frameoffset = 0.25f;
      Starpoints = 5;
      MaxStarpoints = 5;
      // Spawn offsets from the tree position: indexes 0 and 1 are the two fruit slots of a tree
      // with TreeID 0, and index 2 is the single fruit of other trees.
      fruitpos = new Vector3[] { new Vector3(-1.4f, -0.5f, 15.3f), new Vector3(-1.4f, -0.5f, -15.3f), new Vector3(-5f, 0.5f, 0f), new Vector3(0f, -0.5f, -15f) };
   }

   void Awake ()
   {
      StatusBar = transform.Find("Status");
      // Each lost point shrinks the bar by one fifth of its starting width; for example, a width
      // of 10 gives steps of 2.
      statusbarstep = StatusBar.localScale.x / MaxStarpoints;
      level = (LevelStatus)FindObjectOfType(typeof(LevelStatus));
      gui = (GUIGroup)FindObjectOfType(typeof(GUIGroup));
      
      stdscale = transform.localScale;

      // Delay that each SetGoo run waits before spawning: 7 s for TreeID 0, 10 s otherwise.
      if (TreeID == 0) deltime = 7f; else deltime = 10f;
      
      flip = Random.Range(0, 2);
      
      if (flip == 1)
      {
         // A negative x scale mirrors the sprite, and a moffset of one cell makes the sampled
         // range run from a cell's right edge back to its left, so Grow still lands on the same
         // cells.
         renderer.material.mainTextureScale = new Vector2(-frameoffset, frameoffset);
         moffset = frameoffset;
      }
      else
      {
         renderer.material.mainTextureScale = new Vector2(frameoffset, frameoffset);
         moffset = 0;
      }

      StartCoroutine(Grow());
   }

   IEnumerator Grow ()
   {
      // Plays 16 frames, rows from the top (offset 0.75) down to 0 and columns left to right, one
      // frame every 0.02 s, about 0.32 s in all.
      for (int i = 3; i > -1; i --)
      {

         offsetY = i * frameoffset;

         for (int j = 0; j < 4; j ++)
         {
            yield return new WaitForSeconds(0.02f);
            offsetX = j * frameoffset + moffset;

            renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
         }
      }


      StartCoroutine(Starvation());

      // SetGoo spawns at most one fruit per run, so TreeID 0 starts it twice, 3 s apart, to fill
      // both of its slots.
      if (TreeID > 0) StartCoroutine("SetGoo");
      else
      {
         StartCoroutine("SetGoo");
         yield return new WaitForSeconds(3f);
         StartCoroutine("SetGoo");
      }
   }

   IEnumerator SetGoo ()
   {
      yield return new WaitForSeconds(deltime);


      // A slot counts as empty once its fruit object is destroyed, since Unity compares destroyed
      // objects as null.
      if (!slot1 || !slot2)
      {
         if (TreeID == 0)
         {
            if (!slot1 && !slot2)
            {
               // With both slots empty the side is picked at random; the Fruit slot flag is false
               // for slot1 and true for slot2.
               byte dir = (byte)Random.Range(0, 2);

               if (dir == 0)
               {
                  FruitClone = (GameObject)Instantiate(level.ResPrefab[14], transform.position +  fruitpos[0], level.ResPrefab[14].transform.rotation);
                  ((Fruit)FruitClone.GetComponent(typeof(Fruit))).slot = false;
                  slot1 = FruitClone.transform;
               }
               else
               {
                  FruitClone = (GameObject)Instantiate(level.ResPrefab[14], transform.position +  fruitpos[1], level.ResPrefab[14].transform.rotation);
                  ((Fruit)FruitClone.GetComponent(typeof(Fruit))).slot = true;
                  slot2 = FruitClone.transform;
               }
            }
            else if (!slot1)
            {
               FruitClone = (GameObject)Instantiate(level.ResPrefab[14], transform.position +  fruitpos[0], level.ResPrefab[14].transform.rotation);
               ((Fruit)FruitClone.GetComponent(typeof(Fruit))).slot = false;
               slot1 = FruitClone.transform;
            }
            else if (!slot2)
            {
               FruitClone = (GameObject)Instantiate(level.ResPrefab[14], transform.position +  fruitpos[1], level.ResPrefab[14].transform.rotation);
               ((Fruit)FruitClone.GetComponent(typeof(Fruit))).slot = true;
               slot2 = FruitClone.transform;
            }

            ((Fruit)FruitClone.GetComponent(typeof(Fruit))).parenttree = gameObject;

            ((Fruit)FruitClone.GetComponent(typeof(Fruit))).Born();
            ((Fruit)FruitClone.GetComponent(typeof(Fruit))).StartCoroutine("Grow");

            Resource res = (Resource)FruitClone.GetComponent(typeof(Resource));
            // The new fruit's shadow is shifted 15 to the left, halved in size and drawn at 0.3
            // alpha; Starvation changes it back if the tree dies with the fruit still in place.
            Vector3 shadowPos = res.Shadow.position;
            shadowPos.x = shadowPos.x - 15;
            res.Shadow.position = shadowPos;
            res.Shadow.localScale = res.Shadow.localScale / 2;
            res.Shadow.renderer.material.color = new Color(1, 1, 1, 0.3f);
         }
         else
         {
            if (!slot1)
            {
               FruitClone = (GameObject)Instantiate(level.ResPrefab[15], transform.position +  fruitpos[2], level.ResPrefab[15].transform.rotation);
               ((Fruit)FruitClone.GetComponent(typeof(Fruit))).slot = false;
               slot1 = FruitClone.transform;
               // The one fruit fills both slots, so the empty test fails and no second fruit
               // spawns until it is gone.
               slot2 = FruitClone.transform;
            }

            FruitClone.tag = "Null";
            level.UpdateRes();
            
            ((Fruit)FruitClone.GetComponent(typeof(Fruit))).parenttree = gameObject;
            ((Fruit)FruitClone.GetComponent(typeof(Fruit))).Born();
            ((Fruit)FruitClone.GetComponent(typeof(Fruit))).StartCoroutine("Grow");
         }
      }
   }

   IEnumerator Starvation ()
   {
      // Every 15 s one point is lost: from 5 points, Death starts at the third tick (45 s) and the
      // tree is destroyed at the fifth (75 s).
      while (Starpoints > 0)
      {
         yield return new WaitForSeconds(15);

         Starpoints --;
         Vector3 barscale = StatusBar.localScale;
         barscale.x -= statusbarstep;
         StatusBar.localScale = barscale;

         if (Starpoints <= 2 && !isDying) StartCoroutine("Death");
         else if (Starpoints <= 0)
         {
            // Before the tree goes, any remaining fruit gets a full-size opaque shadow and moves
            // 15 to the left.
            if (TreeID == 0)
            {
               if (slot1)
               {
                  Resource res1 = (Resource)slot1.GetComponent(typeof(Resource));
                  res1.Shadow.localScale = res1.Shadow.localScale * 2;
                  Vector3 shadowPos1 = res1.Shadow.position;
                  shadowPos1.x = shadowPos1.x + 24;
                  res1.Shadow.position = shadowPos1;
                  res1.Shadow.renderer.material.color = new Color(1, 1, 1, 1);
                  Vector3 pos1 = slot1.position;
                  pos1.x = pos1.x - 15;
                  slot1.position = pos1;
               }

               if (slot2)
               {
                  Resource res2 = (Resource)slot2.GetComponent(typeof(Resource));
                  res2.Shadow.localScale = res2.Shadow.localScale * 2;
                  Vector3 shadowPos2 = res2.Shadow.position;
                  shadowPos2.x = shadowPos2.x + 20;
                  res2.Shadow.position = shadowPos2;
                  res2.Shadow.renderer.material.color = new Color(1, 1, 1, 1);
                  Vector3 pos2 = slot2.position;
                  pos2.x = pos2.x - 15;
                  slot2.position = pos2;
               }
            }

            Destroy(gameObject);
         }
      }
   }

   IEnumerator Death ()
   {
      condition = 0;

      isDying = true;

      // Stopping by name ends the pending SetGoo runs started by name, so no fruit spawns while
      // the tree fades; Arise starts them again.
      StopCoroutine("SetGoo");
      StopCoroutine("SetGoo");

      // 100 steps of 0.05 s, about 5 s, each shrinking x and z by 0.1 and shifting the tint;
      // condition counts finished steps so that an interrupted fade can be undone exactly.
      for (int i = 0; i < 100; i ++)
      {

         yield return new WaitForSeconds(0.05f);

         renderer.material.color = new Color(1f, 1f - 0.004f*i, 1f - i*0.01f, 1f - i*0.0002f);
         Vector3 s = transform.localScale;
         s.x = s.x - 0.1f;
         s.z = s.z - 0.1f;
         transform.localScale = s;

         condition ++;
      }
   }

   IEnumerator Arise ()
   {
      // Replays the fade backwards for the number of steps Death completed, faster at 0.02 s per
      // step, adding back the per-step scale and colour change.
      for (int i = 0; i < condition; i ++)
      {
         yield return new WaitForSeconds(0.02f);

         renderer.material.color = renderer.material.color + new Color(0, 0.004f, 0.01f, 0.0002f);
         Vector3 s = transform.localScale;
         s.x = s.x + 0.1f;
         s.z = s.z + 0.1f;
         transform.localScale = s;
      }

      if (TreeID > 0) StartCoroutine("SetGoo");
      else
      {
         StartCoroutine("SetGoo");
         yield return new WaitForSeconds(3f);
         StartCoroutine("SetGoo");
      }

      condition = 0;
   }

   void OnMouseOver()
   {
      // While level.isCtpld is set, the tree ignores hover and clicks and leaves the cursor alone.
      if (!level.isCtpld)
      {
         gui.cursortx = gui.cursor6tx;

         // A click counts only if credits cover level.waterprice; credits are then reduced by that
         // price.
         if (Input.GetButtonDown("Fire1")  && level.credits >= level.waterprice)
         {
            Instantiate(level.water, transform.position + new Vector3(-25, 1, 0), level.water.rotation);
            level.credits -= level.waterprice;

            Starpoints = MaxStarpoints;
            Vector3 barscale = StatusBar.localScale;
            // Bar width is computed from points rather than restored from a saved scale, so it
            // returns to full after any number of lost steps.
            barscale.x = statusbarstep * Starpoints;
            StatusBar.localScale = barscale;

            // Stopping Death freezes the fade where it is, and Arise then reverses exactly
            // condition steps; a tree that is not dying only gets the refill.
            StopCoroutine("Death");
            if (isDying) StartCoroutine("Arise");
            isDying = false;
         }
      }
   }

   void OnMouseExit ()
   {
      if (!level.isCtpld) gui.cursortx = gui.cursor1tx;

   }
}
