/*
 * Drives a first-person character. Awake restores position, batterie, the sound setting and the TL
 * count from PlayerPrefs. Update ticks the stats, stamina, the escape menu, footsteps and TL slot
 * bookkeeping. FixedUpdate turns and moves the CharacterController, and OnGUI draws the windows,
 * inventory slots and stat bars. The public static fields can be read or set by any script, and
 * OnGUI shows a bar only within 5 seconds of its matching last-change timestamp.
 */
using UnityEngine;

[System.Serializable] 
public class Player : MonoBehaviour
{
	float posx;
	float posy;
	float posz;

    /// <summary>
    /// These rects are sized once from the screen when the component is built; OnGUI reassigns each
    /// one from GUI.Window so dragged positions persist.
    /// </summary>
    Rect optionswindow = new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.height/3);
	Rect invwindow= new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.height/3);
	Rect menuewindow= new Rect(0,Screen.height/4,Screen.width/4,150);

	public Texture2D inventarypicture;
	public Texture2D sleeppicture;
	public Texture2D savepicture;
	public Texture2D optionspicture;

	public static string name1;
	public static string name2;
	public static string name3;
	
	public static Texture2D bild1;
	public static Texture2D bild2;
	public static Texture2D bild3;

	bool sleep;
	bool options;
	bool menue;
	float lastchangehp;
	float lastchangebattary;
	float lastchangebreath;
	float lastchangestamina;
	bool showmenue;
	float startsprint;
	int water;
	int food;

	/// <summary>
	/// TLnr is the 1-based inventory slot where the TL button is drawn, and lastnumber is the
	/// numberofitems value Update last reconciled against.
	/// </summary>
	int TL;
	int TLnr;
	int lastnumber;
	bool TLon;
	public Transform TLsp;
	public Texture2D TLpicture;
	public Transform TLLsp;

	float nextbattary;
	float lastrun;
	float lastrecover;

	public static int numberofitems;
	public static int leftnr;
	public static bool showinventary;
	public static bool destroy;
	public static bool givenr;
	public static bool useSound;
	public static int cursornr;

	float leben;
	float atem;
	float batterie;
	float ausdauer;
	float hunger;
	float durst;

	bool gotbattery;
	float nexthunger;
	float nextdurst;

	bool showcursor;
	
	public AudioClip walk1;
	public AudioClip walk2;
	int soundnr;
	float lastschritt;
	bool sprinten;
	float schrittgeschwindigkeit;
	public void Awake()
	{
		leben = 100;
		atem = 100;
		ausdauer = 100;
		// A missing key yields 0, so a fresh game starts with batterie at 0 until ApplyTL sets it
		// to 100.
		batterie = PlayerPrefs.GetFloat("battary");
		hunger = 50;
		durst = 50;

		Screen.showCursor = false;
		schrittgeschwindigkeit = .5f;
		posx = PlayerPrefs.GetFloat("posx");
		posy = PlayerPrefs.GetFloat("posy");
		posz = PlayerPrefs.GetFloat("posz");
		// "useSound" is saved as 0 for on, so a missing key (0) also means sound on.
		useSound = PlayerPrefs.GetInt("useSound") == 0;
		TL = PlayerPrefs.GetInt("TL");
		// Both tagged objects are parked at y = -500 until OnGUI moves them to TLsp and TLLsp.
		Vector3 tlPosition = GameObject.FindWithTag("TL").transform.position;
		tlPosition.y = -500;
		GameObject.FindWithTag("TL").transform.position = tlPosition;
		Vector3 tllPosition = GameObject.FindWithTag("TLL").transform.position;
		tllPosition.y = -500;
		GameObject.FindWithTag("TLL").transform.position = tllPosition;
		// A saved TL always occupies slot 1 and counts as one item.
		if(TL > 0)
        {
			TLnr = 1;
			numberofitems++;
			lastnumber = numberofitems;
		}
		// Save stores y+1, so a reload places the player 5 units above the saved height; with no
		// save the spawn is (0, 4, 0).
		transform.position = new Vector3(posx, posy+4, posz);
	}
	/// <summary>
	/// Unlike Awake, this appends the TL as the newest item and refills batterie; with 2 items, the
	/// count becomes 3 and TLnr becomes 3. Each call increments the count again.
	/// </summary>
	public void ApplyTL()
	{
		TL = PlayerPrefs.GetInt("TL");
		Vector3 tlPosition = GameObject.FindWithTag("TL").transform.position;
		tlPosition.y = -500;
		GameObject.FindWithTag("TL").transform.position = tlPosition;
		Vector3 tllPosition = GameObject.FindWithTag("TLL").transform.position;
		tllPosition.y = -500;
		GameObject.FindWithTag("TLL").transform.position = tllPosition;
		batterie = 100;
		if(TL > 0)
        {
			numberofitems++;
			TLnr = numberofitems;
			lastnumber = numberofitems;
		}

	}
	/// <summary>
	/// There is no lower clamp, so durst can go below 0; Update only caps it at 100.
	/// </summary>
	public void ApplyDurst(int menge)
	{
		durst -= menge;
	}
	public void ApplyHunger(int menge)
	{
		hunger -= menge;
	}

	public void Update()
	{
		// While on, batterie loses 0.02 every 0.2 s or more (about 0.1 per second), so a full 100
		// lasts roughly 1000 s; at 0 both objects are parked again.
		if(TLon)
			if(batterie <= 0)
            {
				TLon = false;
				batterie = 0;
				GameObject.FindWithTag("TLL").transform.position = new Vector3(0, -500, 0);
				GameObject.FindWithTag("TL").transform.position = new Vector3(0, -500, 0);
			}
			else {
				if (Time.time > nextbattary + 0.2f)
				{
					batterie -= 0.02f;
					lastchangebattary = nextbattary = Time.time;
				}
			}
		// hunger gains 0.16 every 7 s, so going from 50 to 100 takes about 313 ticks (about 2190
		// s). At 100, each further tick costs 10 leben and shows the Health bar.
		if (Time.time >= nexthunger+7) {
			if(hunger<100)
			{
				hunger +=0.16f;
				nexthunger = Time.time;
			}
			else
			{
				hunger = 100;
				leben -= 10;
				lastchangehp = Time.time;
				nexthunger = Time.time;
			}
		}
		// This is the same scheme on a 5 s period, so durst fills from 50 in about 1565 s.
		if (Time.time >= nextdurst+5) {
			if(durst<100)
			{
				durst +=0.16f;
				nextdurst = Time.time;
			}
			else
			{
				durst = 100;
				leben -= 10;
				lastchangehp = Time.time;
				nextdurst = Time.time;
			}
		}
		if(Input.GetAxis("run") != 0) {
			if (sprinten == false)
				sprinten = true;
		} else {
			if (sprinten)
			{
				sprinten = false;
				startsprint = 0;
			}
		}

		// Sprinting drains 0.5 per 0.2 s (2.5 per second, about 40 s from full). Resting restores
		// 0.3 per 0.2 s (1.5 per second, about 67 s from empty).
		if(sprinten)
        {
			if (ausdauer > 0) {
				if (Time.time > lastrun + .2f) {
					ausdauer -= .5f;
					lastrun = Time.time;
				}
			}
			else{
				ausdauer = 0;
				sprinten = false;
			}
		}
		else {
			if (ausdauer < 100) {
				if (Time.time > lastrecover + .2f) {
					ausdauer += .3f;
					lastrecover = Time.time;
				}
			}
			else
				ausdauer = 100;
		}
		// Each press flips menue and closes options and the inventory; showcursor and showmenue
		// flip together.
		if(Input.GetButtonDown("esc"))
		{
			menue=menue == false;
			options=false;
			showinventary=false;
			if(showcursor == false)
			{
				showcursor = true;
				showmenue = true;
			}
			else
			{
				showcursor = false;
				showmenue = false;
			}

		}
		// Mute follows useSound every frame, so the Options toggle takes effect on the next frame.
		if(useSound)
		{
			if(audio.mute)
				audio.mute = false;
		}
		else
		{ 
			if(!audio.mute)
				audio.mute = true;
		}
		// Steps alternate between walk1 and walk2 while moving on the ground, spaced by
		// schrittgeschwindigkeit (0.5 s walking, 0.3 s sprinting, set in FixedUpdate).
		if(Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
			if(controller.isGrounded == true)
				if(Time.time > lastschritt + schrittgeschwindigkeit)
					if(soundnr==0)
					{
						audio.clip = walk1;
						audio.Play();
						soundnr=1;
						lastschritt=Time.time;
					}
					else
					{
						audio.clip = walk2;
						audio.Play();
						soundnr=0;
						lastschritt=Time.time;
					}
		if(numberofitems > lastnumber)
			lastnumber = numberofitems;
		// When the count drops and TLnr is above leftnr, the TL slot shifts left by one. For
		// example, with TLnr 3, leftnr 1 and the count going from 3 to 2, TLnr becomes 2.
		// Otherwise lastnumber stays higher and the test repeats each frame.
		if(numberofitems < lastnumber)
			if(TLnr > leftnr)
			{
				lastnumber = numberofitems;
				TLnr -= 1;
			}
	}

	float speed = 8.0f;
	float jumpSpeed = 8.0f;
	float gravity = 20.0f;
	
	Vector3 moveDirection = Vector3.zero;
	public CharacterController controller;
	
	public void FixedUpdate()
	{
			// Stamping every physics step keeps the stamina bar visible while sprinting and for 5
			// s after.
			if(sprinten)
            {
				lastchangestamina = Time.time;
				speed = 12;
				schrittgeschwindigkeit = .3f;
			}
			else
			{
				speed = 8;
				schrittgeschwindigkeit = .5f;
			}
		// Horizontal turns the body 3 degrees per step instead of strafing; only Vertical moves
		// along the facing.
		transform.Rotate(0, Input.GetAxis("Horizontal") * 3, 0);
		// Direction is recomputed only on the ground, so airborne motion keeps its last horizontal
		// velocity. A jump's y of 8 loses 20 per second, reaching the apex after about 0.4 s.
		if (controller.isGrounded == true) {
			moveDirection = new Vector3(0, 0, Input.GetAxis("Vertical"));
			
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			
			if (Input.GetButton("Jump"))
				moveDirection.y = jumpSpeed;
			
		}
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	public void DoOptionsWindow(int id)
	{
        useSound = GUI.Toggle(new Rect(10, 50, Screen.width/5, Screen.height/20), useSound, "Use Sound.");
        // DeleteAll removes every key, including the position, batterie, TL and useSound.
        if(GUI.Button(new Rect(10, 80, Screen.width/5, Screen.height/20), "Reset memory was"))
			PlayerPrefs.DeleteAll();
	}
	public void DoMenueWindow(int id)
	{
		if(GUI.Button(new Rect(10, 20, Screen.width/10,20), new GUIContent("Inventary", inventarypicture)))
		{
			showinventary = showinventary==false;
			options=false;
		}
		if(GUI.Button(new Rect(10,45,Screen.width/10,20),new GUIContent("Sleep",sleeppicture)))
			sleep = true;
		if(GUI.Button(new Rect(10,70,Screen.width/10,20),new GUIContent("Save",savepicture)))
		{
			// y+1 pairs with Awake's +4 offset; useSound is inverted to match Awake's == 0 read.
			PlayerPrefs.SetFloat("posx",transform.position.x);
			PlayerPrefs.SetFloat("posy",transform.position.y+1);
			PlayerPrefs.SetFloat("posz",transform.position.z);
			PlayerPrefs.SetFloat("battary",batterie);
			PlayerPrefs.SetInt("useSound",useSound==true ? 0:1);
		}
		if(GUI.Button(new Rect(10,95,Screen.width/10,20),new GUIContent("Options",optionspicture)))
		{
			options=options==false;
			showinventary=false;
		}
		if(GUI.Button(new Rect(10,120,Screen.width/10,20), new GUIContent("Main Menue")))
			Application.LoadLevel("Menue");
	}
	public void DoInventaryWindow(int id)
	{
		// Nothing in this class reads destroy; the toggle only sets the static flag.
		destroy = GUI.Toggle(new Rect(0,Screen.height / 4 - Screen.height/40, Screen.width/5,Screen.height/20), destroy,"Destroy item");
	}

	public Texture2D defaultbild;
	bool plus = true;
	bool plus1 = true;
	bool plus2 = true;

	public void OnGUI()
	{
		if(TL>0)
			if(showinventary)
				if(GUI.Button(new Rect(Screen.width/4 + Screen.width/20*(TLnr-1),Screen.height/3,Screen.width/20,Screen.height/20),new GUIContent(string.Empty,TLpicture,"Use this if it is dark")))
					if(TLon)
					{
						TLon = false;
						GameObject.FindWithTag("TLL").transform.position = new Vector3(0, -500, 0);
						GameObject.FindWithTag("TL").transform.position = new Vector3(0, -500, 0);
					}
					else
					{
						GameObject.FindWithTag("TL").transform.position = TLsp.position;
						GameObject.FindWithTag("TLL").transform.position = TLLsp.position;
						TLon = true;
					}
		if(options)
			optionswindow = GUI.Window(0, optionswindow,DoOptionsWindow,"Options");
		
		if(menue)
			menuewindow = GUI.Window(2, menuewindow,DoMenueWindow,"Menue");
		
		GUI.depth=1;
		if(showinventary)
			invwindow = GUI.Window(1,invwindow, DoInventaryWindow,"Inventary");
		// Empty boxes fill slots numberofitems through 9; with 3 items, slots 3 to 9 get boxes,
		// completing a row of ten.
		if(showinventary)
        {
			if(numberofitems < 10)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 9,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);
			if(numberofitems < 9)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 8,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);
			if(numberofitems < 8)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 7,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);
			if(numberofitems < 7)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 6,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);
			if(numberofitems < 6)
			GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 5,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);
			if(numberofitems < 5)
			GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 4,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);		
			if(numberofitems < 4)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 3,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);		
			if(numberofitems < 3)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 2,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);		
			if(numberofitems < 2)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 1,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);		
			if(numberofitems < 1)
				GUI.Box(new Rect(Screen.width / 4 + Screen.width/20 * 0,Screen.height / 3, Screen.width / 20, Screen.height / 20),string.Empty);	
		}
		// A texture follows the mouse because Awake hides the system cursor.
		Event evt = Event.current;
		GUI.Label(new Rect(evt.mousePosition.x,evt.mousePosition.y,30,30),defaultbild);
		// Bar width is 2 times the value, so 100 draws 200 px.
		if(Time.time - lastchangebattary < 5)
		{
			GUI.color = Color.yellow;
			GUI.Button(new Rect(20,20+Screen.height/20,2*batterie,Screen.height/30),"Battary");
		}
		if(Time.time - lastchangebreath < 5)
		{
			GUI.color = new Color(.1f,.1f,.1f,.2f);
			GUI.Button(new Rect( Screen.width/2 - Screen.width/10, Screen.height-Screen.height/5 ,2*atem,Screen.height/20),"Breath");
		}
		if(Time.time - lastchangestamina < 5)
			if(ausdauer > 0)
			{
				GUI.color = Color.red;
				GUI.Button(new Rect(Screen.width/2 - Screen.width/10,Screen.height-Screen.height/5- Screen.height/20 , 2*ausdauer, Screen.height/20),"Stamina");
			}
		if(Time.time - lastchangehp < 5)
        {
			GUI.color = Color.green;
			GUI.Button(new Rect(20,20,2*leben,Screen.height/20),"Health");
		}
		GUI.color = Color.blue;
		// Screen.height/300 is integer division; at 1080 px it gives 3, so durst 50 draws a 150 px
		// column rising from the bottom-left edge. Hunger mirrors this on the right.
		GUI.Button(new Rect(Screen.width / 50,Screen.height-Screen.height/300*(100-durst),Screen.width/30, Screen.height/300 * (100 - durst)),string.Empty);
		GUI.color = Color.magenta;
		GUI.Button(new Rect(Screen.width - Screen.width/30 - Screen.width / 50,Screen.height - Screen.height/300*(100-hunger),Screen.width/30, Screen.height / 300*(100-hunger)),string.Empty);
	}
}
