/*
 * Runs a timed enemy wave spawner and the score keeping for a level. Each FixedUpdate merges the
 * current score into the best score stored in PlayerPrefs, drops a health pickup at set wave
 * numbers and copies both scores to newlastscore. Once the static go flag holds true, it
 * alternates 30-second spawn windows with a one-tick reset step. The static flags and scores are
 * shared with other scripts, so Awake resets them.
 */
using UnityEngine;

public class newLeader : MonoBehaviour {

static public bool save;
static public object maxscore;
static public object curscore;
static public bool load=true;
static public object go;
public GUISkin myskin;
/// <summary>
/// Start time of the current 30-second spawn window.
/// </summary>
public float lastwave=-30;
/// <summary>
/// Time of the last spawn that had to wait one second.
/// </summary>
public float lastspawn=-1;
public Transform GosP;
public Transform GosG;
public Transform Heli;
public object wavenr;
public object spawninwave;
public Transform hp;
public Transform sp;

private Transform enemy;
/// <summary>
/// Counts down from 4 as health pickups drop; each drop needs the matching value, so each of the
/// four happens once.
/// </summary>
private int habnoch=4;
private bool setlast;
private bool addedwavenr;

/// <summary>
/// The counters are boxed objects, so every comparison and increment converts through here.
/// </summary>
private static int AsInt (object value) {
return System.Convert.ToInt32(value);
}

/// <summary>
/// Statics outlive scene loads, so every field returns to its start value when the level starts.
/// </summary>
public void Awake () {
load=true;
save=false;
maxscore=0;
curscore=0;
go=false;
lastwave=-30;
lastspawn=-1;
wavenr=0;
spawninwave=0;
setlast=false;
addedwavenr=false;
}

public void FixedUpdate () {
// Re-reads the stored best each tick (0 if none is stored), so the shown highscore is the larger
// of it and curscore; it is written back only while save is set.
maxscore=PlayerPrefs.GetInt("maxscore");
if(System.Convert.ToDouble(curscore)>System.Convert.ToDouble(maxscore)){
maxscore=curscore;}
if(save)PlayerPrefs.SetInt("maxscore",System.Convert.ToInt32(maxscore));

// Pickups appear at sp on waves 5, 10, 15 and 20; because habnoch must match, a wave number held
// for many ticks still drops only one.
if(AsInt(wavenr)==5 && habnoch==4){
Instantiate (hp, sp.position, Quaternion.identity);
habnoch--;
}
if(AsInt(wavenr)==10 && habnoch==3){
Instantiate (hp, sp.position, Quaternion.identity);
habnoch--;
}
if(AsInt(wavenr)==15 && habnoch==2){
Instantiate (hp, sp.position, Quaternion.identity);
habnoch--;
}
if(AsInt(wavenr)==20 && habnoch==1){
Instantiate (hp, sp.position, Quaternion.identity);
habnoch--;
}

newlastscore.highscore=maxscore;
newlastscore.score=curscore;

// true.Equals(go) accepts only a boxed bool true, so the false set in Awake, or any other type,
// keeps spawning off.
if(true.Equals(go)){
if(!setlast){
lastwave=Time.time-31; /// over 30 s ago whatever the rounding, so this frame ends the empty wave
setlast=true;
}

if(Time.time < (lastwave+30)){ /// Main wave script

////1. wave
if(AsInt(wavenr)<4){
if(AsInt(spawninwave) < 5){
if(Time.time > (lastspawn+1)){
enemy = Instantiate (GosP, this.transform.position, Quaternion.identity) as Transform;
lastspawn=Time.time;
// Each enemy is told its index in the wave; DontRequireReceiver avoids an error when no script on
// it handles getnr.
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
// addedwavenr stops wavenr from rising more than once per window; only the end-of-wave branch
// clears it.
spawninwave=AsInt(spawninwave)+1;}}else if(!addedwavenr){
wavenr=AsInt(wavenr)+1;
addedwavenr=true;}
}

///// 2. Wave
if (AsInt(wavenr)<8 && AsInt(wavenr)>3){
if(AsInt(spawninwave) < 5 && AsInt(spawninwave) > 2){
if(Time.time > (lastspawn+1)){
enemy = Instantiate (Heli, this.transform.position, Quaternion.identity) as Transform;
lastspawn=Time.time;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;}}
// Indices 0 to 2 spawn on consecutive ticks with no delay, then the one-second gap applies to the
// Heli at indices 3 and 4.
if(AsInt(spawninwave) <=2){
enemy = Instantiate (GosP, this.transform.position, Quaternion.identity) as Transform;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;
lastspawn=Time.time;
}
}else if(!addedwavenr){
wavenr=AsInt(wavenr)+1;
addedwavenr=true;}

////// 3. Wave
if (AsInt(wavenr)<12 && AsInt(wavenr)>7){
if(AsInt(spawninwave) < 5 && AsInt(spawninwave) > 2){
if(Time.time > (lastspawn+1)){
enemy = Instantiate (Heli, this.transform.position, Quaternion.identity) as Transform;
lastspawn=Time.time;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;}}
if(AsInt(spawninwave) <=2){
enemy = Instantiate (GosG, this.transform.position, Quaternion.identity) as Transform;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;
lastspawn=Time.time;
}
}else if(!addedwavenr){
wavenr=AsInt(wavenr)+1;
addedwavenr=true;}

//////// 4. Wave
if (AsInt(wavenr)<18 && AsInt(wavenr)>11){
// 2+3+2+2 is 9, so five ground units at indices 0 to 4 come first, then four Heli at indices 5 to
// 8.
if(AsInt(spawninwave) < (2+3+2+2) && AsInt(spawninwave) > 4){
if(Time.time > (lastspawn+1)){
enemy = Instantiate (Heli, this.transform.position, Quaternion.identity) as Transform;
lastspawn=Time.time;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;}}
if(AsInt(spawninwave) <=4){
enemy = Instantiate (GosP, this.transform.position, Quaternion.identity) as Transform;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;
lastspawn=Time.time;
}
}else if(!addedwavenr){
wavenr=AsInt(wavenr)+1;
addedwavenr=true;}

/////// ENDLOS Wave
if (AsInt(wavenr)>17){
if(AsInt(spawninwave) < (2+3+2+2) && AsInt(spawninwave) > 4){
if(Time.time > (lastspawn+1)){
enemy = Instantiate (Heli, this.transform.position, Quaternion.identity) as Transform;
lastspawn=Time.time;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;}}
if(AsInt(spawninwave) <=4){
enemy = Instantiate (GosG, this.transform.position, Quaternion.identity) as Transform;
enemy.SendMessage ("getnr",spawninwave,SendMessageOptions.DontRequireReceiver);
spawninwave=AsInt(spawninwave)+1;
lastspawn=Time.time;
}
}else if(!addedwavenr){
wavenr=AsInt(wavenr)+1;
addedwavenr=true;}



}else{ /// End - Wave

// Reached after 30 seconds have passed, so the next tick opens a new window with the spawn index
// at 0 and the wave counter free to advance.
spawninwave=0;
addedwavenr=false;
lastwave=Time.time;

}
}
}


public void OnGUI (){
GUI.skin=myskin;
GUI.Label (new Rect (0,40,200,20), "score : "+curscore);
GUI.Label (new Rect (0,60,200,20), "highscore : "+maxscore);
}
}
