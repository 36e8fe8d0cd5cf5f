/*
 * Runs the local player's overhead camera in a networked match: it scrolls the view, places
 * drag-rectangle markers and a right-click marker, draws the resource display and the escape menu,
 * and keeps the player's resource stock and building flags. Awake sets the starting stock, spawns
 * the marker objects and derives the static player number from the spawn corner. Start then spawns
 * the base over the network and hands it that number, this camera and this transform. Other
 * objects report gains and query values through the Apply and Get message pairs. Selectable units
 * call Applyguinr to receive a selection number, and a double click clears those numbers.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class Playercam : MonoBehaviour
{
    [NonSerialized]
    bool binich;

    [NonSerialized]
    Rect dragrect;

    /// <summary>
    /// wp1 to wp4 are the corner markers of the drag rectangle: wp1 follows the press point, wp2
    /// the held point, and Update derives wp3 and wp4 from those two.
    /// </summary>
    Transform wp1;

    Transform wp2;

    Transform wp3;

    Transform wp4;

    public Transform wp1prefab;

    public Transform wp2prefab;

    public Transform wpprefab;

    public Transform kiwpprefab;

    [NonSerialized]
    float lastclick;

    public Texture2D bild1;

    [NonSerialized]
    Int32 Palladium;

    [NonSerialized]
    Int32 Holz;

    [NonSerialized]
    Int32 Stein;

    [NonSerialized]
    Int32 Eisen;

    [NonSerialized]
    Int32 Nahrung;

    [NonSerialized]
    Int32 Rohlinge;

    public Transform @base;

    /// <summary>
    /// Shared by every instance; Awake sets it to 1 to 4 from the spawn corner, and if the start
    /// position matches none of the four corners it keeps its previous value.
    /// </summary>
    [NonSerialized]
    public static Int32 iam;

    [NonSerialized]
    bool gotforge;

    [NonSerialized]
    bool gotacademy;

    [NonSerialized]
    bool gotstud;

    [NonSerialized]
    bool gotbarracks;

    [NonSerialized]
    bool gotsiegefactory;

    [NonSerialized]
    Vector3 startedpos;

    Transform kiwp;

    [NonSerialized]
    bool showmenue;

    Transform target;

    /// <summary>
    /// Count of selection numbers handed out since the last double click; Applyguinr raises it and
    /// Update resets it to 0.
    /// </summary>
    [NonSerialized]
    Int32 guinr;

    /// <summary>
    /// Slot-taken flags indexed by guinr - 1; Awake allocates the 41 entries only on the owning
    /// instance.
    /// </summary>
    bool[] belegt;

    /// <summary>
    /// The unit that received number 1; it is told to give up sole selection as soon as a second
    /// unit is numbered.
    /// </summary>
    Transform theonly;

    public virtual void Awake()
    {
        if (this.networkView.isMine)
        {
            // OnGUI draws bild1 at the mouse position in place of the hidden cursor.
            Screen.showCursor = false;
            this.Nahrung = 3;
            this.Holz = 140;
            this.Eisen = 140;
            this.Palladium = 200;
            this.Stein = 100;
            this.belegt = new bool[41];
            this.startedpos = this.transform.position;
            // The markers start above the camera's ground position at height 3; Update later moves
            // wp1, wp2 and kiwp onto clicked surfaces.
            this.wp1 = (Transform)UnityEngine.Object.Instantiate(this.wp1prefab, new Vector3(this.transform.position.x, 3, this.transform.position.z), Quaternion.identity);
            this.wp2 = (Transform)UnityEngine.Object.Instantiate(this.wp2prefab, new Vector3(this.transform.position.x, 3, this.transform.position.z), Quaternion.identity);
            this.wp3 = (Transform)UnityEngine.Object.Instantiate(this.wpprefab, new Vector3(this.transform.position.x, 3, this.transform.position.z), Quaternion.identity);
            this.wp4 = (Transform)UnityEngine.Object.Instantiate(this.wpprefab, new Vector3(this.transform.position.x, 3, this.transform.position.z), Quaternion.identity);
            this.kiwp = (Transform)UnityEngine.Object.Instantiate(this.kiwpprefab, this.transform.position, Quaternion.identity);
            // The camera's spawn position has to match one of these four corners for iam to be
            // set.
            if (startedpos == new Vector3(-600, 50, -600))
            {
                Playercam.iam = 1;
            }
            if (startedpos == new Vector3(600, 50, -600))
            {
                Playercam.iam = 2;
            }
            if (startedpos == new Vector3(-600, 50, 600))
            {
                Playercam.iam = 3;
            }
            if (startedpos == new Vector3(600, 50, 600))
            {
                Playercam.iam = 4;
            }
        }
    }

    public virtual void Start()
    {
        if (this.networkView.isMine)
        {
            // Start runs after Awake, so startedpos and iam are already set; the base goes at the
            // camera's x and z on the plane y 0 and is created over the network in group 0.
            object mybase = Network.Instantiate(this.@base, new Vector3(startedpos.x, 0, startedpos.z), Quaternion.identity, 0);
            // mybase is typed as object, so SendMessage is invoked dynamically. The three messages
            // give the base this player's number, this camera and this transform, and a base
            // without a receiver ignores them.
            UnityRuntimeServices.Invoke(mybase, "SendMessage", new object[] { "Applyid", Playercam.iam, SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(mybase, "SendMessage", new object[] { "Applycam", this.camera, SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(mybase, "SendMessage", new object[] { "Applymybase", this.transform, SendMessageOptions.DontRequireReceiver }, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Hands the calling unit the next selection number. Example: after a reset the first caller
    /// gets 1, becomes theonly and receives Onlyselect true; the second gets 2 and theonly receives
    /// Onlyselect false; numbering continues up to 40, and the 41st and later callers get NoSelect.
    /// </summary>
    public virtual void Applyguinr(Transform who)
    {
        this.guinr++;
        if (this.guinr < 41 && this.guinr > 1)
        {
            if (theonly != null)
            {
                theonly.SendMessage("Onlyselect", false, SendMessageOptions.DontRequireReceiver);
            }
            this.belegt[this.guinr - 1] = true;
            who.SendMessage("Applyguinr", this.guinr, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // Reached here only for guinr 41 or more, because 40 already passes the first test.
            if (this.guinr >= 40)
            {
                if (theonly != null)
                {
                    theonly.SendMessage("Onlyselect", false, SendMessageOptions.DontRequireReceiver);
                }
                who.SendMessage("NoSelect", false, SendMessageOptions.DontRequireReceiver);
            }
            if (this.guinr == 1)
            {
                this.theonly = who;
                who.SendMessage("Onlyselect", true, SendMessageOptions.DontRequireReceiver);
                this.belegt[this.guinr - 1] = true;
                who.SendMessage("Applyguinr", this.guinr, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Apply methods add the given amount, which may be negative, with no lower bound, so a stock
    /// can drop below zero.
    /// </summary>
    public virtual void Applynahrung(Int32 menge)
    {
        this.Nahrung = this.Nahrung + menge;
    }

    /// <summary>
    /// Get methods answer by sending the current value back to the asking object under the matching
    /// Get message name.
    /// </summary>
    public virtual void Getnahrung(Transform who)
    {
        who.SendMessage("GetNahrung", this.Nahrung, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Building flags are only ever set to true; nothing in this class clears them.
    /// </summary>
    public virtual void Applybarrack()
    {
        this.gotbarracks = true;
    }

    public virtual void Getbarrack(Transform who)
    {
        who.SendMessage("GetBarrack", this.gotbarracks, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applyforge()
    {
        this.gotforge = true;
    }

    public virtual void Getforge(Transform who)
    {
        who.SendMessage("GetForge", this.gotforge, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applystud()
    {
        this.gotstud = true;
    }

    public virtual void Getstud(Transform who)
    {
        who.SendMessage("GetStud", this.gotstud, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applysiege()
    {
        this.gotsiegefactory = true;
    }

    public virtual void Getsiege(Transform who)
    {
        who.SendMessage("GetSiege", this.gotsiegefactory, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applyacademy()
    {
        this.gotacademy = true;
    }

    public virtual void Getacademy(Transform who)
    {
        who.SendMessage("GetAcademy", this.gotacademy, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applyholz(Int32 menge)
    {
        this.Holz = this.Holz + menge;
    }

    public virtual void Getholz(Transform who)
    {
        who.SendMessage("GetHolz", this.Holz, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applystein(Int32 menge)
    {
        this.Stein = this.Stein + menge;
    }

    public virtual void Getstein(Transform who)
    {
        who.SendMessage("GetStein", this.Stein, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applypalla(Int32 menge)
    {
        this.Palladium = this.Palladium + menge;
    }

    public virtual void Getpalla(Transform who)
    {
        who.SendMessage("GetPalla", this.Palladium, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Applyeisen(Int32 menge)
    {
        this.Eisen = this.Eisen + menge;
    }

    public virtual void Geteisen(Transform who)
    {
        who.SendMessage("GetEisen", this.Eisen, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Rohlinge is kept and reported like the other stocks but has no display box in OnGUI.
    /// </summary>
    public virtual void Applyrohlinge(Int32 menge)
    {
        this.Rohlinge = this.Rohlinge + menge;
    }

    public virtual void Getrohlinge(Transform who)
    {
        who.SendMessage("GetRohlinge", this.Rohlinge, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Called when Network.Instantiate creates this camera; binich turns on edge scrolling in
    /// FixedUpdate. Camera.rect uses normalized viewport units, so the owner's rect covers the
    /// whole screen. Other players' copies get a zero-size rect and render nothing.
    /// </summary>
    public virtual void OnNetworkInstantiate(NetworkMessageInfo msg)
    {
        if (this.networkView.isMine)
        {
            this.binich = true;
            this.camera.rect = new Rect(0, 0, Screen.width, Screen.height);
        }
        else
        {
            this.camera.rect = new Rect(0, 0, 0, 0);
        }
    }

    public virtual void OnGUI()
    {
        if (this.networkView.isMine)
        {
            // Input.mousePosition counts y from the bottom and GUI counts from the top, hence
            // Screen.height - y.
            GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 32, 32), bild1);
            if (showmenue && GUI.Button(new Rect(Screen.width / 2 - Screen.width / 20, Screen.height / 3, Screen.width / 10, Screen.height / 15), "Disconnect"))
            {
                Application.LoadLevel("Menue");
                Network.Disconnect();
                MasterServer.UnregisterHost();
            }
            // Five boxes stack down the right eighth of the screen from mid-height, each one
            // twentieth of the height tall; the second GUIContent argument is the tooltip that the
            // label below shows on hover.
            GUI.Box(new Rect(Screen.width - Screen.width / 8, Screen.height / 2, Screen.width / 8, Screen.height / 20), new GUIContent(RuntimeServices.op_Addition(string.Empty, this.Palladium), "Your Palladium coins"));
            GUI.Box(new Rect(Screen.width - Screen.width / 8, Screen.height / 2 + Screen.height / 20, Screen.width / 8, Screen.height / 20), new GUIContent(RuntimeServices.op_Addition(string.Empty, this.Holz), "Your wood"));
            GUI.Box(new Rect(Screen.width - Screen.width / 8, Screen.height / 2 + Screen.height / 20 + Screen.height / 20, Screen.width / 8, Screen.height / 20), new GUIContent(RuntimeServices.op_Addition(string.Empty, this.Stein), "Your stone"));
            GUI.Box(new Rect(Screen.width - Screen.width / 8, Screen.height / 2 + Screen.height / 20 + Screen.height / 20 + Screen.height / 20, Screen.width / 8, Screen.height / 20), new GUIContent(RuntimeServices.op_Addition(string.Empty, this.Eisen), "Your iron"));
            GUI.Box(new Rect(Screen.width - Screen.width / 8, Screen.height / 2 + Screen.height / 20 + Screen.height / 20 + Screen.height / 20 + Screen.height / 20, Screen.width / 8, Screen.height / 20), new GUIContent(RuntimeServices.op_Addition(string.Empty, this.Nahrung), "Your food"));
            // GUI.tooltip holds the tooltip of the control under the mouse, so this label is empty
            // when no box is hovered.
            GUI.Label(new Rect(Screen.width / 2 - Screen.width / 4, Screen.height - Screen.height / 2, Screen.width / 2, Screen.height / 10), GUI.tooltip);
        }
    }

    public virtual void Update()
    {
        if (this.networkView.isMine)
        {
            // Jump sends the camera back to its spawn position.
            if (Input.GetButtonDown("Jump"))
            {
                this.transform.position = startedpos;
            }
            // A press moves wp1, and because GetButton is also true in the press frame, wp2 lands
            // on the same point; holding the button then drags only wp2.
            if (Input.GetButtonDown("Fire1"))
            {
                RaycastHit hitInfo;
                Ray ray = this.camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitInfo))
                {
                    wp1.position = hitInfo.point;
                    Vector3 pos = wp1.position;
                    // The markers sit 3 units above the hit point, and kiwp sits 1 unit above it.
                    pos.y += 3;
                    wp1.position = pos;
                }
            }
            if (Input.GetButton("Fire1"))
            {
                RaycastHit hitInfo;
                Ray ray = this.camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitInfo))
                {
                    wp2.position = hitInfo.point;
                    Vector3 pos = wp2.position;
                    pos.y += 3;
                    wp2.position = pos;
                }
            }
            if (Input.GetButtonDown("Fire2"))
            {
                RaycastHit hitInfo;
                Ray ray = this.camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitInfo))
                {
                    kiwp.position = hitInfo.point;
                    Vector3 pos = kiwp.position;
                    pos.y += 1;
                    kiwp.position = pos;
                }
            }
            // Completes the rectangle in the XZ plane. Example: wp1 at (0,3,0) and wp2 at
            // (10,3,20) give wp3 (0,3,20) and wp4 (10,3,0).
            wp3.position = new Vector3(wp1.position.x, wp1.position.y, wp2.position.z);
            wp4.position = new Vector3(wp2.position.x, wp2.position.y, wp1.position.z);
            if (Input.GetButtonDown("escape"))
            {
                if (showmenue)
                {
                    showmenue = false;
                }
                else
                {
                    showmenue = true;
                }
            }
        }
        // This double-click check runs on every instance, not only the owner.
        if (Input.GetButtonDown("Fire1"))
        {
            // A second Fire1 press within 0.3 seconds of the previous one counts as a double click
            // and frees the selection numbers.
            if (!(Time.time > lastclick + 0.3f))
            {
                guinr = 0;
                // Only the first ten slots are cleared; on copies that never allocated belegt, the
                // catch swallows the failure.
                try
                {
                    belegt[0] = false;
                    belegt[1] = false;
                    belegt[2] = false;
                    belegt[3] = false;
                    belegt[4] = false;
                    belegt[5] = false;
                    belegt[6] = false;
                    belegt[7] = false;
                    belegt[8] = false;
                    belegt[9] = false;
                }
                catch (Exception)
                {
                }
            }
            // The time is stamped on every press, so three fast clicks count as two double clicks.
            lastclick = Time.time;
        }
    }

    public virtual void FixedUpdate()
    {
        if (binich)
        {
            // While the mouse is inside the 10-pixel border, movement follows the keyboard axes at
            // 2 units per physics step, scaled by the axis value, and the method returns.
            if (!(Input.mousePosition.x <= 10))
            {
                if (!(Input.mousePosition.x >= Screen.width - 10))
                {
                    if (!(Input.mousePosition.y <= 10))
                    {
                        if (!(Input.mousePosition.y >= Screen.height - 10))
                        {
                            this.transform.Translate(Vector3.right * Input.GetAxis("Horizontal") * 2, Space.World);
                            this.transform.Translate(Vector3.forward * Input.GetAxis("Vertical") * 2, Space.World);
                            return;
                        }
                    }
                }
            }
            // In the border zone each edge pans on its own, so a corner pans diagonally: with the
            // mouse at (5, 5) the camera moves 2 units left and 2 units back.
            if (!(Input.mousePosition.x > 10))
            {
                this.transform.Translate(Vector3.right * -2, Space.World);
            }
            if (!(Input.mousePosition.x < Screen.width - 10))
            {
                this.transform.Translate(Vector3.right * 2, Space.World);
            }
            if (!(Input.mousePosition.y > 10))
            {
                this.transform.Translate(Vector3.forward * -2, Space.World);
            }
            if (!(Input.mousePosition.y < Screen.height - 10))
            {
                this.transform.Translate(Vector3.forward * 2, Space.World);
            }
        }
    }
}
