namespace UnityStandardAssets.Effects
{
    using UnityEngine;

    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system
        public float multiplier = 1;


        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lifetime scales half as much as size and speed: multiplier 3 gives a lifetime
                // factor of 2.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // Restarts each system so the scaled start values take effect.
                system.Clear();
                system.Play();
            }
        }
    }
}
