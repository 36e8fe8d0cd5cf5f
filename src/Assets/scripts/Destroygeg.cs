/*
 * Projectile that expires after zeit seconds, or when it hits a non-trigger collider tagged
 * "Freund" or "Untagged", in which case it first sends "Applydmg" with 1 to that collider, with no
 * receiver required.
 */
using System;
using UnityEngine;

[Serializable]
public class Destroygeg : MonoBehaviour
{
    public float zeit;

    public Destroygeg()
    {
        zeit = 1;
    }

    public virtual void Awake()
    {
        UnityEngine.Object.Destroy(gameObject, zeit);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!other.isTrigger)
        {
            if (other.tag == "Freund" || other.tag == "Untagged")
            {
                other.SendMessage("Applydmg", 1, SendMessageOptions.DontRequireReceiver);
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }
}
