using System;

[Serializable]
public class fmodeziel : UnityEngine.MonoBehaviour
{
    public virtual void Update()
    {
        if (!(UnityEngine.Vector3.Distance(this.transform.position, UnityEngine.GameObject.FindWithTag("Freund").transform.position) >= 3))
        {
            UnityEngine.Screen.lockCursor = false;
            newlastscore.lastlvlname = "Win";
            UnityEngine.Application.LoadLevel("Win");
        }
    }
}
