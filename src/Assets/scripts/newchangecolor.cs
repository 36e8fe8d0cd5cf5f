/*
 * Menu item that turns red under the mouse and black otherwise. On click it acts on every true
 * flag in txt: index 0 loads "Instructions", index 1 loads "Lvlselect" and index 2 quits, and each
 * load first records its scene name in newlastscore.lastlvlname.
 */
using System;
using UnityEngine;

[Serializable]
public class newchangecolor : MonoBehaviour
{
    public bool[] txt;

    public virtual void Awake()
    {
        GetComponent<Renderer>().material.color = Color.black;
    }

    public virtual void OnMouseEnter()
    {
        GetComponent<Renderer>().material.color = Color.red;
    }

    public virtual void OnMouseExit()
    {
        GetComponent<Renderer>().material.color = Color.black;
    }

    public virtual void OnMouseDown()
    {
        if (txt[0])
        {
            newlastscore.lastlvlname = "Instructions";
            Application.LoadLevel("Instructions");
        }
        if (txt[1])
        {
            newlastscore.lastlvlname = "Lvlselect";
            Application.LoadLevel("Lvlselect");
        }
        if (txt[2])
        {
            Application.Quit();
        }
    }
}
