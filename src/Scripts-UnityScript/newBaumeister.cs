/*
 * Moves this object along its own local axes with w, a, s and d at 0.1 units per physics step. The
 * Start button spawns spieler at sp and sets newLeader.go.
 */
using System;
using UnityEngine;

[Serializable]
public class newBaumeister : MonoBehaviour
{
    public GUISkin myskin;

    [NonSerialized]
    public static Transform target;

    float speed;

    public Transform spieler;

    public Transform sp;

    public newBaumeister()
    {
        this.speed = 0.1f;
    }

    public virtual void FixedUpdate()
    {
        if (Input.GetButton("w"))
        {
            this.transform.Translate(Vector3.forward * this.speed);
        }
        if (Input.GetButton("s"))
        {
            this.transform.Translate(Vector3.forward * -this.speed);
        }
        if (Input.GetButton("a"))
        {
            this.transform.Translate(Vector3.right * -this.speed);
        }
        if (Input.GetButton("d"))
        {
            this.transform.Translate(Vector3.right * this.speed);
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = this.myskin;
        if (GUI.Button(new Rect(0, 0, 75, 25), "Start"))
        {
            UnityEngine.Object.Instantiate(this.spieler, this.sp.position, Quaternion.identity);
            newLeader.go = true;
            // Destroying itself also removes the button, so the spawn happens only once.
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
