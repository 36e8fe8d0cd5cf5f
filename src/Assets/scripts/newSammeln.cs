/*
 * Pickup that spins about the world y axis at 15 degrees per second. While the object tagged
 * "Player" is within 10 units, it shows a prompt, and pressing "e" grants items to the static
 * counters in newshot before the pickup destroys itself. Each true entry in binwaffe grants its
 * own item, so one pickup can grant several.
 */
using System;
using UnityEngine;

[Serializable]
public class newSammeln : MonoBehaviour
{
    public bool[] binwaffe;

    private Transform spieler;

    private bool display;

    public GUISkin myskin;

    public virtual void Update()
    {
        // The player is looked up every frame, and binwaffe must have at least six entries because
        // indexes 0 to 5 are read.
        spieler = GameObject.FindWithTag("Player").transform;
        transform.Rotate(0, Time.deltaTime * 15, 0, Space.World);
        if (!(Vector3.Distance(transform.position, spieler.position) >= 10))
        {
            display = true;
            if (Input.GetButtonDown("e"))
            {
                display = false;
                if (binwaffe[0])
                {
                    newshot.pleftammo += 16;
                }
                if (binwaffe[1])
                {
                    newshot.gleftammo += 40;
                }
                if (binwaffe[2])
                {
                    // hatwaffe is raised to 3 only when lower, which unlocks weapon 3 in newshot
                    // without ever reducing the value.
                    if (newshot.hatwaffe < 3)
                    {
                        newshot.hatwaffe = 3;
                    }
                    newshot.sleftammo += 5;
                }
                if (binwaffe[3])
                {
                    newshot.granatenanzahl++;
                }
                if (binwaffe[4])
                {
                    newshot.minenanzahl++;
                }
                if (binwaffe[5])
                {
                    // Health is capped at 100: 75 becomes 95, while 85 becomes 100.
                    if (newshot.leben <= 80)
                    {
                        newshot.leben += 20;
                    }
                    else
                    {
                        newshot.leben = 100;
                    }
                }
                Destroy(gameObject);
            }
        }
        else
        {
            display = false;
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = myskin;
        if (display)
        {
            GUI.Label(new Rect(Screen.width / 2 - 125, Screen.height / 2 - 50, 250, 20), "Press \'e\' to pick up.");
        }
    }
}
