/*
 * Lets the player select a box by clicking it and then nudge it with the direction buttons, but
 * only while an object tagged "BM" exists. Selection is shared through the static
 * newBaumeister.target. A click sets it to this transform, and any box that finds another
 * transform there drops its own selection in its next FixedUpdate. As a result, the last box
 * clicked is the one shown red and moved.
 */
using System;
using UnityEngine;

[Serializable]
public class newKiste : MonoBehaviour
{
    private bool angeklickt;

    private Vector3 pos;

    private bool jump;

    public virtual void Awake()
    {
        pos = transform.position;
    }

    public virtual void OnMouseDown()
    {
        newBaumeister.target = transform;
        angeklickt = true;
    }

    public virtual void FixedUpdate()
    {
        // pos is re-read from the transform every step so that physics motion between steps, such
        // as falling, is not overwritten by a stale value.
        pos = transform.position;
        if (GameObject.FindWithTag("BM"))
        {
            if (angeklickt)
            {
                GetComponent<Renderer>().material.color = Color.red;
                if (newBaumeister.target != transform)
                {
                    angeklickt = false;
                }
                if (Input.GetButton("vorne"))
                {
                    pos.z = pos.z + 0.05f;
                    jump = true;
                }
                if (Input.GetButton("hinten"))
                {
                    pos.z = pos.z - 0.05f;
                    jump = true;
                }
                if (Input.GetButton("rechts"))
                {
                    pos.x = pos.x + 0.05f;
                    jump = true;
                }
                if (Input.GetButton("links"))
                {
                    pos.x = pos.x - 0.05f;
                    jump = true;
                }
                // Holding "hoch" switches gravity off so the box climbs 0.05 per step instead of
                // falling back; gravity is restored whenever the button is released.
                if (Input.GetButton("hoch"))
                {
                    GetComponent<Rigidbody>().useGravity = false;
                    pos.y = pos.y + 0.05f;
                    jump = true;
                }
                else
                {
                    GetComponent<Rigidbody>().useGravity = true;
                }
                if (Input.GetButton("runter"))
                {
                    // Lowering stops once y is below 0.55: from 0.56 one step gives 0.51, and
                    // after that presses are ignored.
                    if (!(pos.y < 0.55f))
                    {
                        pos.y = pos.y - 0.05f;
                        jump = true;
                    }
                }
                // The transform is written only when a button changed pos, so a selected but idle
                // box is left to physics.
                if (jump)
                {
                    transform.position = pos;
                    jump = false;
                }
            }
            else
            {
                GetComponent<Renderer>().material.color = Color.white;
            }
        }
        else
        {
            // With no "BM" object the selection is cleared, so the box needs a new click before it
            // moves again.
            angeklickt = false;
            GetComponent<Renderer>().material.color = Color.white;
        }
    }
}
