/*
 * Survives scene loads to remember the last played level and sends Esc to the level select. In the
 * Failed or Win scene it offers replay or level select, and shows scores only when the level was
 * Highscorelvl.
 */
using UnityEngine;

public class newlastscore : MonoBehaviour {

static public object score;
static public object highscore;
public static string lastlvlname="Menue";
public GUISkin myskin;
public string ll;


public void Awake () {
	DontDestroyOnLoad(transform.gameObject);
	}
public void Update () {
// ll keeps the last real level, since lastlvlname is overwritten by Failed and Win.
if(lastlvlname!="Failed" && lastlvlname!="Win")ll=lastlvlname;
if(Input.GetButtonDown("esc")){
lastlvlname="Lvlselect";
Screen.lockCursor = false; 
Application.LoadLevel ("Lvlselect");
}

}


public void OnGUI (){
GUI.skin=myskin;

if(lastlvlname=="Failed" || lastlvlname=="Win"){
Screen.lockCursor = false; 



if(ll=="Highscorelvl"){
GUI.Box (new Rect (Screen.width/2-100,Screen.height/2-80,200,40), string.Empty);
GUI.Label (new Rect (Screen.width/2-100,Screen.height/2-80,200,20), "Your score :"+score);
GUI.Label (new Rect (Screen.width/2-100,Screen.height/2-60,200,20), "Highscore :"+highscore);
}

if (GUI.Button (new Rect (Screen.width/2-70,Screen.height/2-20,140,20), "Again")){
// Setting lastlvlname back to ll before loading keeps ll unchanged in the next scene.
lastlvlname=ll;
Application.LoadLevel (ll);
}
if (GUI.Button (new Rect (Screen.width/2-70,Screen.height/2+20,140,20), "Level select")){
lastlvlname=ll;
Application.LoadLevel ("Lvlselect");
}

}
}
}
