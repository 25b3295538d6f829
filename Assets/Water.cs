/*
 * Plays a 16-frame animation from a 4 by 4 texture sheet, one frame every 0.02 s, then destroys
 * its own object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Water : MonoBehaviour
{
   private float offsetX;
   private float offsetY;
   private float frameoffset;
   private float moffset;

   public Water()
   {
      frameoffset = 0.25f;
   }

   void Awake ()
   {
      StartCoroutine(Grow());
   }

   IEnumerator Grow ()
   {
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

      // Removes the effect as soon as the last frame, in the bottom row and right column, has been
      // shown.
      Destroy(gameObject);
   }
}
