/*
 * First-person controller that moves a CharacterController from the input axes each frame, plays
 * alternating footstep clips, and applies damage to the shared newshot.leben. It also draws the
 * crosshair and handles death. OnGUI checks that health on every GUI call; at 0 or below it loads
 * the "Failed" scene. In "Highscorelvl", when newLeader.maxscore equals curscore, it first sets
 * newLeader.save and loads "Failed" only once PlayerPrefs "maxscore" matches newLeader.maxscore.
 */
using System;
using UnityEngine;

[Serializable]
public class newMove : MonoBehaviour
{
    public GUISkin myskin;

    public Texture2D fadenkreuz;

    public float speed;

    public float jumpSpeed;

    public float gravity = 20f;

    private Vector3 moveDirection = Vector3.zero;

    public float nextrichtung;

    private float lastrichtung;

    private bool saved;

    public AudioClip walk1;

    public AudioClip walk2;

    private float lastschritt;

    private int soundnr;

    public AudioClip pain;

    public newMove()
    {
        speed = 6f;
        jumpSpeed = 8f;
    }

    public virtual void Awake()
    {
        saved = false;
        Screen.lockCursor = true;
    }

    /// <summary>
    /// The float result is truncated toward zero, so from 100 a hit leaves 97 (97.5), then 94,
    /// costing 3 per hit; from 1 it gives -1.
    /// </summary>
    public virtual void Applydamage()
    {
        newshot.leben = (int)(newshot.leben - 2.5f);
        if (Soundmanager.useSound)
        {
            GetComponent<AudioSource>().clip = pain;
            GetComponent<AudioSource>().Play();
        }
    }

    public virtual void Update()
    {
        CharacterController controller = GetComponent<CharacterController>();
        if (Input.GetButton("Horizontal") || Input.GetButton("Vertical"))
        {
            if (controller.isGrounded)
            {
                // Footsteps play at most every 0.5 s and alternate walk1 and walk2 through
                // soundnr; the timestamp and soundnr advance even with sound off, so the rhythm is
                // kept.
                if (!(Time.time < lastschritt + 0.5f))
                {
                    if (soundnr == 0)
                    {
                        if (Soundmanager.useSound)
                        {
                            GetComponent<AudioSource>().clip = walk1;
                            GetComponent<AudioSource>().Play();
                        }
                        soundnr = 1;
                        lastschritt = Time.time;
                    }
                    else
                    {
                        if (Soundmanager.useSound)
                        {
                            GetComponent<AudioSource>().clip = walk2;
                            GetComponent<AudioSource>().Play();
                        }
                        soundnr = 0;
                        lastschritt = Time.time;
                    }
                }
            }
        }
        // Horizontal velocity is recomputed only on the ground, so in the air the last direction
        // is kept and only y changes.
        if (controller.isGrounded)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }
        }
        // Gravity accumulates each frame: at 60 fps y drops by about 0.33 per frame, so a jump at
        // 8 reaches its peak after 0.4 s.
        moveDirection.y = moveDirection.y - gravity * Time.deltaTime;
        // Move expects a displacement, so the velocity is scaled by deltaTime.
        controller.Move(moveDirection * Time.deltaTime);
    }

    public virtual void OnGUI()
    {
        GUI.skin = myskin;
        // The 40 by 40 crosshair is centred by offsetting half its size from the screen middle.
        GUI.Label(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 20, 40, 40), fadenkreuz);
        if (newshot.leben <= 0)
        {
            if (Application.loadedLevelName == "Highscorelvl")
            {
                // Scores are compared as doubles after Convert, whatever type newLeader stores
                // them in.
                if (Convert.ToDouble(newLeader.maxscore) == Convert.ToDouble(newLeader.curscore))
                {
                    saved = PlayerPrefs.GetInt("maxscore") == Convert.ToInt32(newLeader.maxscore);
                    newLeader.save = true;
                }
            }
            else
            {
                newlastscore.lastlvlname = "Failed";
                Application.LoadLevel("Failed");
            }
            if (saved || Convert.ToDouble(newLeader.maxscore) > Convert.ToDouble(newLeader.curscore))
            {
                newlastscore.lastlvlname = "Failed";
                Application.LoadLevel("Failed");
            }
        }
    }
}
