/*
 * Drives a dropped bomb: on spawn it gets an upward impulse at a random nearby point so it
 * tumbles, and it makes sure an AudioSource exists. On the first collision it spawns an explosion
 * effect that is destroyed after three seconds, leaves a crater when the hit object is named
 * "Terrain", plays the impact sound, and removes this component.
 */
using UnityEngine;

public class UnconventionalBomb : MonoBehaviour
{
    public GameObject explosionEffect;
    public GameObject crater;

    public LayerMask layermask;

    public AudioClip ImpactSound;

    bool hasExploded = false;

    // Use this for initialization
    void Awake()
    {
        this.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * 7, transform.position + Random.insideUnitSphere, ForceMode.Impulse);

        if (this.GetComponent<AudioSource>() == null)
        {
            this.gameObject.AddComponent<AudioSource>();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!hasExploded)
        {
            GameObject myExp = Instantiate(explosionEffect, this.transform.position, Quaternion.identity) as GameObject;
            Destroy(myExp, 3);

            hasExploded = true;

            RaycastHit hit;

            if (collision.gameObject.name == "Terrain")
            {
                if (crater != null)
                {
                    // Casts from 4 units above the bomb down 10 units, so ground up to 6 units
                    // below it is found.
                    if (Physics.Raycast(this.transform.position + (Vector3.up * 4), Vector3.down, out hit, 10, layermask))
                    {
                        GameObject myCrater = Instantiate(crater, hit.point + (Vector3.up * 0.7f), Quaternion.identity) as GameObject;

                        Vector3 sphere = Random.onUnitSphere;

                        // Gives the crater a random heading around the surface normal, so craters
                        // on slopes lie flush and do not all face one way.
                        myCrater.transform.LookAt(myCrater.transform.position + new Vector3(sphere.x, 0, sphere.z), hit.normal);
                    }
                }
            }

            if (ImpactSound != null)
            {
                this.GetComponent<AudioSource>().PlayOneShot(ImpactSound);
                this.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
            }

            // Only this component is destroyed; the Rigidbody and AudioSource stay, so the sound
            // keeps playing and hasExploded is no longer needed.
            Destroy(this);
        }
    }
}
