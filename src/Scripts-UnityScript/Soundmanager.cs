/*
 * Shows a top-right toggle for the static useSound flag, which other scripts check before playing
 * audio, and keeps its object across level loads.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class Soundmanager : MonoBehaviour
{
    public static bool useSound = true;

    public GUIStyle mytoggle;

    public virtual void OnGUI()
    {
        useSound = GUI.Toggle(new Rect(Screen.width - 40, 40, 40, 40), useSound, string.Empty, mytoggle);
    }

    public virtual void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(this.transform.gameObject);
    }
}
