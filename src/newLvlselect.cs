/*
 * Level-select button: it shows green, turns red under the mouse, and on a click records namee in
 * newlastscore.lastlvlname and loads that scene.
 */
using UnityEngine;

public class newLvlselect : MonoBehaviour {
public string namee;

public void Awake () {
renderer.material.color = Color.green;
}


public void OnMouseEnter () {
renderer.material.color = Color.red;
}

public void OnMouseExit () {
renderer.material.color = Color.green;
}

public void OnMouseDown () {
       newlastscore.lastlvlname = namee;
Application.LoadLevel (namee);
}
}
