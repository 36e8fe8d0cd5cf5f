/*
 * On Awake, plays the boom clip through its AudioSource when Soundmanager.useSound is set, then
 * schedules its own destruction after zeit seconds, which defaults to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class Destroytime : MonoBehaviour
{
    public float zeit;

    public AudioClip boom;

    public Destroytime()
    {
        zeit = 1;
    }

    public virtual void Awake()
    {
        if (Soundmanager.useSound)
        {
            GetComponent<AudioSource>().clip = boom;
            GetComponent<AudioSource>().Play();
        }
        UnityEngine.Object.Destroy(gameObject, zeit);
    }
}
