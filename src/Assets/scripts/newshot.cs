/*
 * Player weapons and HUD. Buttons "1" to "3" pick the current weapon, each with a private magazine
 * and a static reserve. Firing casts a ray from this object's Camera through the mouse position,
 * spawns blut or spark at the hit and messages the hit collider. "r" starts a timed reload that
 * refills the magazine from the reserve. Health, reserves, grenades, mines and hatwaffe are
 * statics also read and written by newMove and newSammeln, and Awake resets them because statics
 * keep their values across scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class newshot : MonoBehaviour
{
    public GUISkin myskin;

    /// <summary>
    /// sps needs at least seven entries. sps[0], sps[1] and sps[6] are where Waffe[0] to Waffe[2]
    /// are placed when selected, and sps[4] is where unselected weapons are moved. sps[2], sps[3]
    /// and sps[5] are where explo is spawned and held for weapons 1, 2 and 3.
    /// </summary>
    public Transform[] sps;

    public Transform explo;

    public Transform[] Waffe;

    public Transform Granate;

    public static int granatenanzahl;

    public Texture2D ammo;

    public Texture2D magazin;

    public Texture2D roteskreuz;

    public Texture2D granatenbild;

    public Texture2D minenbild;

    /// <summary>
    /// Highest selectable weapon number: 2 allows weapons 1 and 2, and a pickup can raise it to 3.
    /// </summary>
    public static int hatwaffe = 2;

    public Transform shot;

    private int waffe;

    /// <summary>
    /// Magazine counts for weapons 1, 2 and 3, each refilled up to its max field.
    /// </summary>
    private int pammo;

    private int gammo;

    private int sammo;

    public int pammomax = 8;

    public int gammomax = 20;

    public int sammomax = 1;

    /// <summary>
    /// Reserves are static so that pickups can add to them directly.
    /// </summary>
    public static int pleftammo = 48;

    public static int gleftammo;

    public static int sleftammo;

    private int schuesse;

    private int maxschuesse;

    /// <summary>
    /// Time the pending reload began; reload stays true until the refill is done.
    /// </summary>
    private float nextload;

    private bool reload;

    private float nextshot;

    public float nextrichtung;

    private float lastrichtung;

    public static int leben = 100;

    /// <summary>
    /// Last muzzle flash spawned; while it exists, it is moved to the active weapon's flash point
    /// each frame.
    /// </summary>
    private Transform explosion;

    public Transform mine;

    public static int minenanzahl;

    public Transform fettschuss;

    public AudioClip shot1;

    public AudioClip shot2;

    public AudioClip reload1;

    public AudioClip reload2;

    public Transform blut;

    public Transform spark;

    private float lastpshot;

    public virtual void Awake()
    {
        waffe = 1;
        Waffe[0].transform.position = sps[0].position;
        Waffe[1].transform.position = sps[4].position;
        pammo = pammomax;
        gammo = gammomax;
        sammo = sammomax;
        pleftammo = 48;
        gleftammo = 0;
        sleftammo = 0;
        leben = 100;
        schuesse = 0;
        maxschuesse = 0;
        hatwaffe = 2;
        granatenanzahl = 0;
        minenanzahl = 0;
    }

    public virtual void Update()
    {
        // Selecting moves the chosen weapon to its point and the others to sps[4]; weapon 2
        // requires hatwaffe above 1, and weapon 3 requires it above 2.
        if (Input.GetButtonDown("1"))
        {
            waffe = 1;
            Waffe[0].transform.position = sps[0].position;
            Waffe[1].transform.position = sps[4].position;
            Waffe[2].transform.position = sps[4].position;
        }
        if (Input.GetButtonDown("2"))
        {
            if (hatwaffe > 1)
            {
                waffe = 2;
                Waffe[1].transform.position = sps[1].position;
                Waffe[0].transform.position = sps[4].position;
                Waffe[2].transform.position = sps[4].position;
            }
        }
        if (Input.GetButtonDown("3"))
        {
            if (hatwaffe > 2)
            {
                waffe = 3;
                Waffe[2].transform.position = sps[6].position;
                Waffe[0].transform.position = sps[4].position;
                Waffe[1].transform.position = sps[4].position;
            }
        }
        if (Input.GetButtonDown("m"))
        {
            if (minenanzahl > 0)
            {
                UnityEngine.Object.Instantiate(mine, transform.position, Quaternion.identity);
                minenanzahl--;
            }
        }
        // The blocks for weapons 1, 3 and 2 follow one another, but waffe changes only earlier in
        // Update, so at most one of them runs per frame.
        if (waffe == 1)
        {
            if (explosion != null)
            {
                explosion.transform.position = sps[2].position;
            }
            if (Input.GetButtonDown("Fire1"))
            {
                // The pistol fires once per press, at least 0.3 s apart, and not while a reload is
                // pending or the magazine is empty.
                if (!(Time.time <= lastpshot + 0.3f))
                {
                    if (!reload)
                    {
                        if (pammo > 0)
                        {
                            explosion = UnityEngine.Object.Instantiate(explo, sps[2].position, Quaternion.identity) as Transform;
                            RaycastHit hit;
                            Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                            if (Physics.Raycast(ray, out hit))
                            {
                                // Trigger colliders are skipped. A hit on anything tagged other
                                // than "Untagged" spawns blut and otherwise spark, and either way
                                // "Applydmg" with 1 is sent with no receiver required.
                                if (!hit.collider.isTrigger)
                                {
                                    if (hit.transform.tag != "Untagged")
                                    {
                                        UnityEngine.Object.Instantiate(blut, hit.point, Quaternion.identity);
                                    }
                                    else
                                    {
                                        UnityEngine.Object.Instantiate(spark, hit.point, Quaternion.identity);
                                    }
                                    hit.collider.SendMessage("Applydmg", 1, SendMessageOptions.DontRequireReceiver);
                                }
                            }
                            lastpshot = Time.time;
                            pammo--;
                            Waffe[0].GetComponent<Animation>().Play();
                            if (Soundmanager.useSound)
                            {
                                GetComponent<AudioSource>().clip = shot1;
                                GetComponent<AudioSource>().volume = 0.6f;
                                GetComponent<AudioSource>().Play();
                            }
                        }
                    }
                }
            }
            // reload and nextload are shared by all weapons, so a reload begun with one weapon is
            // completed by whichever weapon is active when its delay passes.
            if (Input.GetButtonDown("r"))
            {
                nextload = Time.time;
                if (Soundmanager.useSound)
                {
                    GetComponent<AudioSource>().clip = reload1;
                    GetComponent<AudioSource>().Play();
                }
                reload = true;
            }
            if (!(Time.time < nextload + 0.5f))
            {
                if (reload)
                {
                    // Only the missing rounds are taken from the reserve. With pammomax 8, pammo 3
                    // and pleftammo 48, 5 are taken, leaving a magazine of 8 and a reserve of 43.
                    // With a reserve of 2, the magazine becomes 5 and the reserve 0.
                    if (pleftammo >= pammomax - pammo)
                    {
                        pleftammo = pleftammo - (pammomax - pammo);
                        pammo = pammomax;
                        reload = false;
                    }
                    else
                    {
                        pammo = pammo + pleftammo;
                        pleftammo = 0;
                        reload = false;
                    }
                }
            }
        }
        if (waffe == 3)
        {
            if (explosion != null)
            {
                explosion.transform.position = sps[5].position;
            }
            if (Input.GetButtonDown("Fire1"))
            {
                if (!reload)
                {
                    // With sammomax 1, weapon 3 fires once and then needs a reload, which has a
                    // 0.3 s delay.
                    if (sammo > 0)
                    {
                        explosion = UnityEngine.Object.Instantiate(explo, sps[5].position, Quaternion.identity) as Transform;
                        RaycastHit hit2;
                        Ray ray2 = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray2, out hit2))
                        {
                            if (!hit2.collider.isTrigger)
                            {
                                if (hit2.transform.tag != "Untagged")
                                {
                                    UnityEngine.Object.Instantiate(blut, hit2.point, Quaternion.identity);
                                }
                                else
                                {
                                    UnityEngine.Object.Instantiate(spark, hit2.point, Quaternion.identity);
                                }
                                // Weapon 3 sends "Applyexplo" with true instead of "Applydmg".
                                hit2.collider.SendMessage("Applyexplo", true, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        sammo--;
                        if (Soundmanager.useSound)
                        {
                            GetComponent<AudioSource>().clip = shot1;
                            GetComponent<AudioSource>().volume = 0.8f;
                            GetComponent<AudioSource>().Play();
                        }
                    }
                }
            }
            if (Input.GetButtonDown("r"))
            {
                nextload = Time.time;
                if (Soundmanager.useSound)
                {
                    GetComponent<AudioSource>().clip = reload1;
                    GetComponent<AudioSource>().Play();
                }
                reload = true;
            }
            if (!(Time.time < nextload + 0.3f))
            {
                if (reload)
                {
                    if (sleftammo >= sammomax - sammo)
                    {
                        sleftammo = sleftammo - (sammomax - sammo);
                        sammo = sammomax;
                        reload = false;
                    }
                    else
                    {
                        sammo = sammo + sleftammo;
                        sleftammo = 0;
                        reload = false;
                    }
                }
            }
        }
        if (waffe == 2)
        {
            if (explosion != null)
            {
                explosion.transform.position = sps[3].position;
            }
            // Weapon 2 is automatic: while Fire1 is held it calls gshoot every 0.15 s, and
            // nextshot advances even when gshoot finds the magazine empty.
            if (Input.GetButton("Fire1"))
            {
                if (!reload)
                {
                    if (!(Time.time < nextshot + 0.15f))
                    {
                        gshoot();
                        nextshot = Time.time;
                    }
                }
            }
            if (Input.GetButtonDown("r"))
            {
                nextload = Time.time;
                if (Soundmanager.useSound)
                {
                    GetComponent<AudioSource>().clip = reload2;
                    GetComponent<AudioSource>().Play();
                }
                reload = true;
            }
            if (!(Time.time < nextload + 0.5f))
            {
                if (reload)
                {
                    // Same partial refill as the pistol: with gammomax 20, gammo 5 and gleftammo
                    // 40, 15 are taken, leaving 25.
                    if (gleftammo >= gammomax - gammo)
                    {
                        gleftammo = gleftammo - (gammomax - gammo);
                        gammo = gammomax;
                        reload = false;
                    }
                    else
                    {
                        gammo = gammo + gleftammo;
                        gleftammo = 0;
                        reload = false;
                    }
                }
            }
        }
        if (Input.GetButtonDown("f"))
        {
            if (granatenanzahl > 0)
            {
                // The grenade is spawned at the player and pushed with a force of 800 along its
                // facing, so the Granate prefab needs a Rigidbody.
                Transform geworfen = UnityEngine.Object.Instantiate(Granate, transform.position, Quaternion.identity) as Transform;
                geworfen.GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward * 800));
                granatenanzahl--;
            }
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = myskin;
        GUI.Box(new Rect(15, Screen.height - 75, 245, 75), string.Empty);
        GUI.Label(new Rect(20, Screen.height - 30, 30, 30), ammo);
        GUI.Label(new Rect(80, Screen.height - 30, 30, 30), magazin);
        GUI.Label(new Rect(140, Screen.height - 30, 30, 30), granatenbild);
        GUI.Label(new Rect(170, Screen.height - 30, 30, 30), string.Empty + granatenanzahl);
        GUI.Label(new Rect(200, Screen.height - 30, 30, 30), minenbild);
        GUI.Label(new Rect(120, Screen.height - 75, 50, 15), "You");
        if (waffe == 1)
        {
            // schuesse and maxschuesse mirror the active weapon's magazine and reserve, and an
            // empty magazine shows the reload prompt.
            schuesse = pammo;
            maxschuesse = pleftammo;
        }
        if (waffe == 2)
        {
            schuesse = gammo;
            maxschuesse = gleftammo;
        }
        if (waffe == 3)
        {
            schuesse = sammo;
            maxschuesse = sleftammo;
        }
        if (schuesse == 0)
        {
            GUI.Label(new Rect(Screen.width / 2 - 125, Screen.height / 2 - 100, 250, 20), "Press r to reload");
        }
        GUI.Label(new Rect(50, Screen.height - 30, 30, 30), string.Empty + schuesse);
        GUI.Label(new Rect(110, Screen.height - 30, 30, 30), string.Empty + maxschuesse);
        GUI.Label(new Rect(230, Screen.height - 30, 30, 30), string.Empty + minenanzahl);
        GUI.Label(new Rect(20, Screen.height - 60, 30, 30), roteskreuz);
        GUI.color = Color.red;
        // The health bar is two pixels per point, 200 pixels at 100.
        GUI.Button(new Rect(50, Screen.height - 60, leben * 2, 30), string.Empty);
    }

    /// <summary>
    /// Fires weapon 2 when its magazine is not empty: it spawns the flash at sps[3], handles the
    /// hit like the pistol, and plays shot2 at full volume.
    /// </summary>
    public virtual void gshoot()
    {
        if (gammo > 0)
        {
            explosion = UnityEngine.Object.Instantiate(explo, sps[3].position, Quaternion.identity) as Transform;
            RaycastHit hit;
            Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (!hit.collider.isTrigger)
                {
                    if (hit.transform.tag != "Untagged")
                    {
                        UnityEngine.Object.Instantiate(blut, hit.point, Quaternion.identity);
                    }
                    else
                    {
                        UnityEngine.Object.Instantiate(spark, hit.point, Quaternion.identity);
                    }
                    hit.collider.SendMessage("Applydmg", 1, SendMessageOptions.DontRequireReceiver);
                }
            }
            gammo--;
            if (Soundmanager.useSound)
            {
                GetComponent<AudioSource>().clip = shot2;
                GetComponent<AudioSource>().volume = 1.0f;
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
