/*
 * Drives one AI unit, friend or foe depending on freundlich. It walks a waypoint list and takes a
 * target when a unit with the opposing tag enters its trigger. It shoots while it has line of
 * sight and may leave a random drop when it dies. Applydmg and Applyexplo set the tot flag, and
 * FixedUpdate finishes the death once the animation stops, then destroys the object. Units with
 * binheli set have no weapon model to move and spawn dieexplo instead of playing Die.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class newKi : MonoBehaviour
{
    public Transform target;

    public bool freundlich;

    public Transform[] wps;

    /// <summary>
    /// Upper bound on the waypoints walked; Start sets it to 6 in Highscorelvl, and Applydmg uses
    /// the value 6 to tell that level apart.
    /// </summary>
    public Int32 maxwps;

    public Transform curwp;

    public Single speed;

    /// <summary>
    /// Index of the next waypoint to take.
    /// </summary>
    [NonSerialized]
    Int32 wpnr;

    public Transform shot;

    /// <summary>
    /// Time of the most recent shot; the next shot waits until shotcd seconds have passed since
    /// then.
    /// </summary>
    [NonSerialized]
    Single nextshot;

    public Single shotcd;

    public Int32 Leben;

    /// <summary>
    /// Fallback target taken from the EditorOnly-tagged object and used whenever no real target is
    /// set.
    /// </summary>
    [NonSerialized]
    Transform placeholder;

    public bool schleife;

    public Transform sp;

    public Transform explo;

    [NonSerialized]
    bool tot;

    public Transform waffe;

    public Transform spwaffe;

    public Transform weg;

    /// <summary>
    /// Drop roll, drawn once at death; 0 means it has not been drawn yet.
    /// </summary>
    [NonSerialized]
    Single droppnr;

    public Transform[] drop;

    [NonSerialized]
    bool addedscore;

    public bool binheli;

    public Transform dieexplo;

    [NonSerialized]
    Int32 binnr;

    /// <summary>
    /// Set once the unit is damaged; it keeps the unit shooting at its target while line of sight
    /// holds and stops retargeting in OnTriggerEnter.
    /// </summary>
    bool fight;

    public AudioClip shot1;

    public AudioClip shot2;

    public AudioClip boom;

    public newKi()
    {
        this.maxwps = 10;
        this.speed = 0.1f;
        this.shotcd = 0.5f;
        this.Leben = 3;
    }

    /// <summary>
    /// Picks the starting waypoint from the unit number: 0-1 and 6-7 start at wps[0], 2-3 and 8-9
    /// at wps[2], 4-5 at wps[4]; other numbers leave curwp unchanged.
    /// </summary>
    public virtual void getnr(Int32 nr)
    {
        this.binnr = nr;
        if (this.binnr == 0 || this.binnr == 1)
        {
            this.curwp = this.wps[0];
            this.wpnr = 0;
        }
        if (this.binnr == 2 || this.binnr == 3)
        {
            this.curwp = this.wps[2];
            this.wpnr = 2;
        }
        if (this.binnr == 4 || this.binnr == 5)
        {
            this.curwp = this.wps[4];
            this.wpnr = 4;
        }
        if (this.binnr == 6 || this.binnr == 7)
        {
            this.curwp = this.wps[0];
            this.wpnr = 0;
        }
        if (this.binnr == 8 || this.binnr == 9)
        {
            this.curwp = this.wps[2];
            this.wpnr = 2;
        }
    }

    /// <summary>
    /// Units without binheli hide the weapon, play Die and become a trigger without gravity; the
    /// collider property is set through a dynamic call.
    /// </summary>
    public virtual void Applyexplo(bool ko)
    {
        if (!binheli)
        {
            this.waffe.position = this.weg.position;
            this.tot = ko;
            this.animation.Play("Die");
            this.rigidbody.useGravity = false;
            RuntimeServices.SetProperty(this.collider, "isTrigger", true);
        }
        else
        {
            this.tot = ko;
            if (Soundmanager.useSound)
            {
                this.audio.clip = this.boom;
                this.audio.Play();
            }
            UnityEngine.Object.Instantiate(this.dieexplo, this.transform.position, Quaternion.identity);
        }
    }

    public virtual void Start()
    {
        // The scene needs an object tagged EditorOnly.
        this.placeholder = GameObject.FindWithTag("EditorOnly").transform;
        if (Application.loadedLevelName == "Highscorelvl")
        {
            // In Highscorelvl the inspector waypoints are replaced by six tagged spawn points.
            this.wps = new Transform[6];
            this.maxwps = 6;
            this.wps[0] = GameObject.FindWithTag("sp1").transform;
            this.wps[1] = GameObject.FindWithTag("sp2").transform;
            this.wps[2] = GameObject.FindWithTag("sp3").transform;
            this.wps[3] = GameObject.FindWithTag("sp4").transform;
            this.wps[4] = GameObject.FindWithTag("sp5").transform;
            this.wps[5] = GameObject.FindWithTag("sp6").transform;
            this.animation.Play("Walk");
        }
        if (!binheli)
        {
            Vector3 position = this.waffe.transform.position;
            // Parks the weapon 500 units below until the unit shoots.
            position.y = -500;
            this.waffe.transform.position = position;
        }
    }

    public virtual void Applydmg(Single dmg)
    {
        // Zero damage changes nothing, not even the fight flag.
        if (dmg == 0)
        {
            return;
        }
        // Outside the six-waypoint level, any hit makes the object named Spieler the target.
        if (this.maxwps != 6)
        {
            this.target = GameObject.Find("Spieler").transform;
        }
        // The cast truncates toward zero: Leben 3 and dmg 0.5 give 2.
        this.Leben = (Int32)(this.Leben - dmg);
        this.fight = true;
        if (this.Leben <= 0)
        {
            if (!binheli)
            {
                this.waffe.position = this.weg.position;
                this.tot = true;
                this.animation.Play("Die");
                // With the new tag, OnTriggerEnter in other units no longer matches this body as
                // Freund or Gegner.
                this.transform.tag = "tot";
            }
            else
            {
                this.tot = true;
                UnityEngine.Object.Instantiate(this.dieexplo, this.transform.position, Quaternion.identity);
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Only a living unit that is not already fighting takes a new target, and only one with
        // the opposing tag.
        if (this.Leben > 0 && !fight)
        {
            if (this.freundlich)
            {
                if (other.tag == "Gegner")
                {
                    this.target = other.transform;
                }
            }
            else
            {
                if (other.tag == "Freund")
                {
                    this.target = other.transform;
                }
            }
        }
    }

    public virtual void FixedUpdate()
    {
        // The death finishes once the playing animation, normally Die, has ended.
        if (this.tot && !this.animation.isPlaying)
        {
            if (!this.freundlich)
            {
                // Random.value lies in 0 to 1; a roll of exactly 0 is simply drawn again on the
                // next step.
                if (this.droppnr == 0)
                {
                    this.droppnr = UnityEngine.Random.value;
                }
                // Bands: up to 0.3 gives drop[0], 0.3-0.4 drop[1], 0.4-0.45 drop[2], 0.45-0.5
                // drop[3] and 0.55-0.6 drop[4]; other values drop nothing. Example: 0.42 spawns
                // drop[2].
                if (this.droppnr <= 0.3f)
                {
                    UnityEngine.Object.Instantiate(this.drop[0], this.transform.position, Quaternion.identity);
                }
                if (this.droppnr <= 0.4f && this.droppnr > 0.3f)
                {
                    UnityEngine.Object.Instantiate(this.drop[1], this.transform.position, Quaternion.identity);
                }
                if (this.droppnr <= 0.45f && this.droppnr > 0.4f)
                {
                    UnityEngine.Object.Instantiate(this.drop[2], this.transform.position, Quaternion.identity);
                }
                if (this.droppnr <= 0.5f && this.droppnr > 0.45f)
                {
                    UnityEngine.Object.Instantiate(this.drop[3], this.transform.position, Quaternion.identity);
                }
                if (this.droppnr <= 0.6f && this.droppnr > 0.55f)
                {
                    UnityEngine.Object.Instantiate(this.drop[4], this.transform.position, Quaternion.identity);
                }
                if (Application.loadedLevelName == "Highscorelvl" && !this.addedscore)
                {
                    // curscore is dynamically typed, so the increment goes through the Boo
                    // runtime; addedscore limits it to one point per unit.
                    newLeader.curscore = RuntimeServices.InvokeBinaryOperator("op_Addition", newLeader.curscore, 1);
                    this.addedscore = true;
                }
                if (this.binheli)
                {
                    UnityEngine.Object.Instantiate(this.dieexplo, this.transform.position, Quaternion.identity);
                }
            }
            // Destroy takes effect after this frame, so the rest of this method still runs once.
            UnityEngine.Object.Destroy(this.gameObject);
        }
        // Both fallbacks keep target non-null for the Linecast and distance checks below.
        if (this.target == null)
        {
            this.target = this.placeholder;
        }
        if (this.target.tag == "Untagged")
        {
            this.target = this.placeholder;
        }
        if (!this.tot)
        {
            if (!this.fight)
            {
                // Linecast with layer mask 1 tests only the Default layer; a blocked line or a
                // target more than 40 units away means the unit patrols.
                if (Physics.Linecast(this.transform.position, this.target.position, 1) || !(Vector3.Distance(this.transform.position, this.target.position) <= 40))
                {
                    // Within 2 units of curwp, the unit advances: curwp becomes wps[wpnr] and wpnr
                    // grows by one. After getnr sets wpnr to 0, the first arrival picks wps[0]
                    // again and the next picks wps[1]. With maxwps 6, wpnr is 6 after wps[5], so
                    // the unit loops to wps[0] if schleife is set and otherwise stays put.
                    if (!(Vector3.Distance(this.transform.position, this.curwp.position) >= 2))
                    {
                        if (this.wpnr + 1 <= this.maxwps)
                        {
                            this.curwp = this.wps[this.wpnr];
                            this.wpnr = this.wpnr + 1;
                        }
                        else if (this.schleife)
                        {
                            this.wpnr = 0;
                            this.curwp = this.wps[this.wpnr];
                        }
                    }
                    if (!(Vector3.Distance(this.transform.position, this.curwp.position) < 2))
                    {
                        this.transform.LookAt(this.curwp);
                        this.transform.Translate(Vector3.forward * this.speed);
                        this.animation.Play("Walk");
                        if (!binheli)
                        {
                            this.waffe.position = this.weg.position;
                        }
                    }
                }
                else
                {
                    // The first unit to engage sets the shared attack flag and its time; later
                    // units leave both alone.
                    if (!newVipMovement.attact)
                    {
                        newVipMovement.attact = true;
                        newVipMovement.attactime = Time.time;
                    }
                    this.transform.LookAt(this.target);
                    // Fires once shotcd has passed since the last shot: with shotcd 0.5 and a shot
                    // at t=10, the next shot comes at t=10.5 or later.
                    if (!(Time.time < this.nextshot + this.shotcd))
                    {
                        // Each shot hits with probability 0.7, that is, when the roll is above
                        // 0.3.
                        if (!(UnityEngine.Random.value <= 0.3f))
                        {
                            this.target.SendMessage("Applydamage", SendMessageOptions.DontRequireReceiver);
                        }
                        this.nextshot = Time.time;
                        if (!binheli)
                        {
                            this.animation.Play("Shoot");
                            if (Soundmanager.useSound)
                            {
                                this.audio.clip = this.shot1;
                                this.audio.Play();
                            }
                            // The weapon model shows at spwaffe while shooting and goes back to
                            // weg while walking.
                            this.waffe.position = this.spwaffe.position;
                        }
                        else
                        {
                            if (Soundmanager.useSound)
                            {
                                this.audio.clip = this.shot2;
                                this.audio.Play();
                            }
                        }
                    }
                }
            }
            else
            {
                // While fighting, distance no longer matters; only line of sight keeps the unit
                // shooting.
                if (!Physics.Linecast(this.transform.position, this.target.position, 1))
                {
                    if (!newVipMovement.attact)
                    {
                        newVipMovement.attact = true;
                        newVipMovement.attactime = Time.time;
                    }
                    this.transform.LookAt(this.target);
                    if (!(Time.time < this.nextshot + this.shotcd))
                    {
                        if (!(UnityEngine.Random.value <= 0.3f))
                        {
                            this.target.SendMessage("Applydamage", SendMessageOptions.DontRequireReceiver);
                        }
                        this.nextshot = Time.time;
                        if (!binheli)
                        {
                            this.animation.Play("Shoot");
                            if (Soundmanager.useSound)
                            {
                                this.audio.clip = this.shot1;
                                this.audio.Play();
                            }
                            this.waffe.position = this.spwaffe.position;
                        }
                        else
                        {
                            if (Soundmanager.useSound)
                            {
                                this.audio.clip = this.shot2;
                                this.audio.Play();
                            }
                        }
                    }
                }
                else
                {
                    // Losing sight ends the fight, so the unit patrols again and can take new
                    // targets.
                    this.fight = false;
                }
            }
        }
    }
}
