using UnityEngine;

public class BoidBehaviour : MonoBehaviour 
{
	[HideInInspector]
    public Boid myBoid;
    public float forceMultiplier = 1;
    public float random;
    
    public void Awake()
    {
        // A per-instance value from 0 to 1 that subclasses use to vary their setup.
        random = Random.Range(0.0f, 1.0f);
    }

	/// <summary>
	/// Every boid behaviour provides a special way for the boid to move.
	/// </summary>
    public virtual void ApplyBehaviour() {}
}
