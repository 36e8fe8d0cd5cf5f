/*
 * Projectile that removes itself after zeit seconds, or sooner on striking a non-trigger collider
 * tagged "Gegner" or "Untagged"; on "Gegner" it first sends "Applydmg" with 1 and spawns blut at
 * its own position.
 */
using System;
using UnityEngine;

[Serializable]
public class Destroy : MonoBehaviour
{
    public float zeit;

    public Transform blut;

    public Destroy()
    {
        zeit = 1;
    }

    public virtual void Awake()
    {
        UnityEngine.Object.Destroy(gameObject, zeit);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Trigger colliders are ignored, so the projectile passes through them.
        if (!other.isTrigger)
        {
            if (other.tag == "Gegner" || other.tag == "Untagged")
            {
                if (other.tag == "Gegner")
                {
                    other.SendMessage("Applydmg", 1, SendMessageOptions.DontRequireReceiver);
                    UnityEngine.Object.Instantiate(blut, transform.position, Quaternion.identity);
                }
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }
}
