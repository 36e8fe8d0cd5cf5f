/*
 * Walks the VIP through the waypoints in wps, one after another. Its health falls by 10 per
 * Applydamage call and fails the level at zero, and reaching the object tagged "Ziel" wins the
 * level. Awake resets the static flag, the waypoint index and the health, so each scene starts at
 * wps[0] with full health.
 */
using System;
using UnityEngine;

[Serializable]
public class newVipMovement : MonoBehaviour
{
    public GUISkin myskin;

    public Transform[] wps;

    private Transform curwp;

    private int wpnr;

    public int wpanzahl;

    private int leben = 100;

    public static bool attact;

    public static object attactime;

    private float speed = 0.1f;

    public int newmax;

    public virtual void Awake()
    {
        curwp = wps[0];
        // The unlock value is taken at load, so a win stores one more than the maxlvl read when
        // the scene started.
        newmax = PlayerPrefs.GetInt("maxlvl") + 1;
        attact = false;
        wpnr = 0;
        leben = 100;
    }

    public virtual void Applydamage()
    {
        leben = leben - 10;
        if (leben <= 0)
        {
            newlastscore.lastlvlname = "Failed";
            Application.LoadLevel("Failed");
        }
    }

    public virtual void FixedUpdate()
    {
        GetComponent<Animation>().Play("Walk");
        // Within 3 units of the current waypoint it advances; wpanzahl bounds the index, so it
        // must not exceed wps.Length. Near the final waypoint neither branch moves it, so the VIP
        // stops there.
        if (!(Vector3.Distance(transform.position, curwp.position) > 3))
        {
            if (wpnr < wpanzahl - 1)
            {
                wpnr = wpnr + 1;
                curwp = wps[wpnr];
            }
        }
        else
        {
            transform.LookAt(curwp);
            // Moves 0.1 units per physics step along its facing after turning toward the waypoint.
            transform.Translate(Vector3.forward * speed);
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = myskin;
        // The win check runs in OnGUI, so it fires on a GUI call as soon as the VIP is under 3
        // units from "Ziel".
        if (!(Vector3.Distance(transform.position, GameObject.FindWithTag("Ziel").transform.position) >= 3))
        {
            Screen.lockCursor = false;
            PlayerPrefs.SetInt("maxlvl", newmax);
            newlastscore.lastlvlname = "Win";
            Application.LoadLevel("Win");
        }
        GUI.Box(new Rect(Screen.width - 175, Screen.height - 75, 160, 70), string.Empty);
        GUI.Label(new Rect(Screen.width - 115, Screen.height - 70, 100, 20), "VIP");
        GUI.color = Color.green;
        // The bar width equals leben in pixels: 100 when full, shrinking by 10 per hit.
        GUI.Button(new Rect(Screen.width - 145, Screen.height - 50, leben, 20), string.Empty);
    }
}
