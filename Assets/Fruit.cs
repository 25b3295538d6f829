/*
 * Drives a fruit on the scene from birth to pickup, updating the shared LevelStatus as it goes.
 * Born blocks the object and clears its tag, Grow scales it back up over 100 timed steps, and
 * afterwards it is tagged as a resource, counted, and can be clicked. Objects whose ObjectStatus
 * ObjectID equals 45 take a separate path: slower growth with a color shift, detaching from their
 * Gradka parent, falling left, and adding to the fruit count. Components are reached through
 * late-bound property calls, so names such as slot1 or ammount are looked up by string at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Fruit : MonoBehaviour
{
    /// <summary>
    /// Chooses which Tree slot PickUp clears: false clears slot1, true clears slot2.
    /// </summary>
    public bool slot;

    /// <summary>
    /// Spawning parent; depending on ObjectID, it is read through its Gradka or its Tree component.
    /// </summary>
    public GameObject parenttree;

    /// <summary>
    /// Stays true from construction and Born until Grow ends; OnMouseOver ignores clicks while it
    /// is true.
    /// </summary>
    private bool isGrow;

    public ParticleEmitter prt;

    /// <summary>
    /// Static, so it is shared by every Fruit; the first Awake that finds a LevelStatus fills it
    /// and later instances reuse it.
    /// </summary>
    public static LevelStatus level;

    public Fruit()
    {
        isGrow = true;
    }

    public virtual void Awake()
    {
        if (!level)
        {
            level = (LevelStatus)FindObjectOfType(typeof(LevelStatus));
        }
        // Grow and PickUp dereference level, so without a LevelStatus the component removes
        // itself.
        if (!level)
        {
            UnityEngine.Object.Destroy(this);
        }
    }

    public virtual void Born()
    {
        isGrow = true;
        // Grow sets isBlocked back to false and the tag to "Resource" at its end.
        RuntimeServices.SetProperty(GetComponent(typeof(ObjectStatus)), "isBlocked", true);
        tag = "Null";
    }

    public virtual IEnumerator Grow()
    {
        // With 100 steps, the default 0.01 gives about one second of growth, and 0.2 gives about
        // twenty.
        float deltime = 0.01f;
        prt.emit = false;
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent(typeof(ObjectStatus)), "ObjectID"), 45))
        {
            deltime = 0.2f;
        }
        Vector3 scale = transform.localScale;
        // The x and z scale drop by 10 here, and the loop adds 0.1 a hundred times, so it ends
        // where it started; for example, 12 goes to 2 and back to 12.
        scale.x -= 10.0f;
        scale.z -= 10.0f;
        transform.localScale = scale;
        for (int i = 0; i < 100; i = checked(i + 1))
        {
            yield return new WaitForSeconds(deltime);
            scale = transform.localScale;
            scale.x += 0.1f;
            scale.z += 0.1f;
            transform.localScale = scale;
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent(typeof(ObjectStatus)), "ObjectID"), 45))
            {
                if (!parenttree)
                {
                    Destroy(gameObject);
                }
                else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(parenttree.GetComponent(typeof(Gradka)), "ammount"), 15)))
                {
                    Destroy(gameObject);
                }
                Color color = renderer.material.color;
                // Over 100 steps, red rises by 0.75 and blue by 1.0 in total.
                color.r += 0.0075f;
                color.b += 0.01f;
                renderer.material.color = color;
            }
        }
        // Particles are held off during growth and released once it ends.
        prt.emit = true;
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent(typeof(ObjectStatus)), "ObjectID"), 45))
        {
            if (parenttree)
            {
                // The slot and parenttree are cleared before the fall, so a later PickUp skips the
                // parent.
                RuntimeServices.SetProperty(parenttree.GetComponent(typeof(Gradka)), "slot1", null);
                parenttree = null;
            }
            // Waits for Fall to finish before the fruit is counted and awards are updated.
            yield return StartCoroutine_Auto(Fall());
            level.account.fruits = checked(level.account.fruits + 1);
            level.UpdateAwards();
            UnityRuntimeServices.Invoke(GetComponent(typeof(Resource)), "StartCoroutine", new object[] { "TimedDeath" }, typeof(MonoBehaviour));
        }
        isGrow = false;
        // The ObjectID is used as an index into level.ResCount, so it must fall inside that array.
        level.ResCount[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(GetComponent(typeof(ObjectStatus)), "ObjectID"))] = checked(level.ResCount[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(GetComponent(typeof(ObjectStatus)), "ObjectID"))] + 1);
        RuntimeServices.SetProperty(GetComponent(typeof(ObjectStatus)), "isBlocked", false);
        tag = "Resource";
        level.UpdateRes();
        level.UpdateGoals();
    }

    public virtual IEnumerator Fall()
    {
        // The fruit moves left at 50 units a second until it is 23 units from its start, about
        // 0.46 seconds. It is then snapped to the exact target, which removes any overshoot from
        // the last frame.
        float dest = transform.position.x - 23f;
        while (true)
        {
            if (!(transform.position.x > dest))
            {
                Vector3 end = transform.position;
                end.x = dest;
                transform.position = end;
                yield break;
            }
            Vector3 position = transform.position;
            position.x -= 50f * Time.deltaTime;
            transform.position = position;
            yield return null;
        }
    }

    public virtual void OnMouseOver()
    {
        // Acts only on the frame Fire1 is pressed while the cursor is over this object's collider.
        if (Input.GetButtonDown("Fire1") && !isGrow)
        {
            PickUp();
        }
    }

    public virtual void PickUp()
    {
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent(typeof(ObjectStatus)), "ObjectID"), 45))
        {
            if (parenttree)
            {
                RuntimeServices.SetProperty(parenttree.GetComponent(typeof(Gradka)), "slot1", null);
            }
        }
        else if (parenttree)
        {
            // Starts SetGoo on the parent Tree, then frees the slot this fruit held.
            UnityRuntimeServices.Invoke(parenttree.GetComponent(typeof(Tree)), "StartCoroutine", new object[] { "SetGoo" }, typeof(MonoBehaviour));
            if (!slot)
            {
                RuntimeServices.SetProperty(parenttree.GetComponent(typeof(Tree)), "slot1", null);
            }
            else
            {
                RuntimeServices.SetProperty(parenttree.GetComponent(typeof(Tree)), "slot2", null);
            }
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(parenttree.GetComponent(typeof(Tree)), "TreeID"), 0))
            {
                // Moves the Resource's Shadow 15 units along x. Position is a struct, so
                // PropagateValueTypeChanges writes the changed copy back into Shadow and then into
                // the Resource.
                object expression = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent(typeof(Resource)), "Shadow"), "position"), "x"), 15);
                object source = GetComponent(typeof(Resource));
                object property = UnityRuntimeServices.GetProperty(source, "Shadow");
                object property2 = UnityRuntimeServices.GetProperty(property, "position");
                RuntimeServices.SetProperty(property2, "x", expression);
                UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[2]
                {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(property, "position", property2),
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(source, "Shadow", property)
                });
                // Doubles the Shadow's localScale, written back the same way.
                object expression2 = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(GetComponent(typeof(Resource)), "Shadow"), "localScale"), 2);
                object source2 = GetComponent(typeof(Resource));
                object property3 = UnityRuntimeServices.GetProperty(source2, "Shadow");
                RuntimeServices.SetProperty(property3, "localScale", expression2);
                UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[1]
                {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(source2, "Shadow", property3)
                });
                // Sets the Shadow's material to opaque white through the renderer and material
                // chain.
                Color color = new Color(1f, 1f, 1f, 1f);
                object source3 = GetComponent(typeof(Resource));
                object property4 = UnityRuntimeServices.GetProperty(source3, "Shadow");
                object property5 = UnityRuntimeServices.GetProperty(property4, "renderer");
                object property6 = UnityRuntimeServices.GetProperty(property5, "material");
                RuntimeServices.SetProperty(property6, "color", color);
                UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[3]
                {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(property5, "material", property6),
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(property4, "renderer", property5),
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(source3, "Shadow", property4)
                });
            }
        }
    }
}
