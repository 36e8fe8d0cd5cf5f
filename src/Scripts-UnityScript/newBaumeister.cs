using System;
using UnityEngine;

[Serializable]
public class newBaumeister : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin myskin;

    [NonSerialized]
    public static UnityEngine.Transform target;

    float speed;

    public UnityEngine.Transform spieler;

    public UnityEngine.Transform sp;

    public newBaumeister()
    {
        this.speed = 0.1f;
    }

    public virtual void FixedUpdate()
    {
        if (UnityEngine.Input.GetButton("w"))
        {
            this.transform.Translate(UnityEngine.Vector3.forward * this.speed);
        }
        if (UnityEngine.Input.GetButton("s"))
        {
            this.transform.Translate(UnityEngine.Vector3.forward * -this.speed);
        }
        if (UnityEngine.Input.GetButton("a"))
        {
            this.transform.Translate(UnityEngine.Vector3.right * -this.speed);
        }
        if (UnityEngine.Input.GetButton("d"))
        {
            this.transform.Translate(UnityEngine.Vector3.right * this.speed);
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = this.myskin;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, 0, 75, 25), "Start"))
        {
            UnityEngine.Object.Instantiate(this.spieler, this.sp.position, UnityEngine.Quaternion.identity);
            newLeader.go = true;
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
