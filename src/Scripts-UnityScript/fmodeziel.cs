/*
 * Once the Freund-tagged object comes within 3 units, frees the cursor, stores the level name and
 * loads the Win scene.
 */
using System;
using UnityEngine;

[Serializable]
public class fmodeziel : MonoBehaviour
{
    public virtual void Update()
    {
        if (!(Vector3.Distance(this.transform.position, GameObject.FindWithTag("Freund").transform.position) >= 3))
        {
            Screen.lockCursor = false;
            newlastscore.lastlvlname = "Win";
            Application.LoadLevel("Win");
        }
    }
}
