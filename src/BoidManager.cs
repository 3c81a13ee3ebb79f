/*
 * Owns all boids and flocks through a static instance: it creates them, destroys them and drives
 * them each physics step. FixedUpdate runs Cleanup, which drops dead boids and flocks left empty.
 * It then calls Update on each boid before each flock, so the flocks see the positions the boids
 * just produced. Each boid's myGameObject is parented under one shared parent, and a separate
 * renderable instantiated from a prefab is attached to it. Removal goes through the boid's flock
 * first so that flock's boid and offset lists stay paired.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoidManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the manager through it and test it for null.
    /// </summary>
    public static BoidManager _this;

    public float boidSpeedMultiplier = 1f;

    public float boidSizeMultiplier = 1f;

    public List<BoidFlock> flocks;
    public List<Boid> boids;

    /// <summary>
    /// Container for every boid game object; Awake creates one with this object's layer when none
    /// is assigned.
    /// </summary>
    public GameObject parent;
    public GameObject boidPrefab;

    /// <summary>
    /// Counter appended to each boid game object's name, reset by Clear.
    /// </summary>
    int uid;

    [HideInInspector]
    void Awake()
    {
        _this = this;
        if(parent == null)
        {
            parent = new GameObject();
            parent.name = "Boids";
            parent.transform.parent = transform;
            parent.layer = gameObject.layer;
        }
        flocks = new List<BoidFlock>();
        boids = new List<Boid>();

        // The lists are created before Clear so its loops have something to walk.
        Clear();
    }

    /// <summary>
    /// Removes destroyed boids from this list, lets each flock clean itself, and drops flocks that
    /// are destroyed or have no boids; dropped flocks are only removed from the list, not
    /// destroyed.
    /// </summary>
    public void Cleanup()
    {
        int nboids = boids.Count;
        for(int i=0; i<nboids; i++)
        {
            bool remove = false;
            if(boids[i] == null)
            {
                remove = true;
            }
            else if(boids[i].myGameObject == null)
            {
                remove = true;
            }

            if(remove)
            {
                boids.RemoveAt(i);
                i--;
                nboids--;
            }
        }

        int nflocks = flocks.Count;
        for(int i=0; i<nflocks; i++)
        {
            bool remove = false;
            if(flocks[i] == null)
            {
                remove = true;
            }
            else
            {
                flocks[i].Cleanup();
                if(flocks[i].boids.Count < 1)
                {
                    remove = true;
                }
            }

            if(remove)
            {
                flocks.RemoveAt(i);
                i--;
                nflocks--;
            }     
        }
    }

    /// <summary>
    /// Detaches each boid from its flock and destroys it with its game object, then empties both
    /// lists and restarts the name counter.
    /// </summary>
    public void Clear()
    {
        foreach(Boid b in boids)
        {
            RemoveBoid(b);
        }
        boids.Clear();
        flocks.Clear();
        uid = 0;
    }

    public BoidFlock CreateFlock()
    {
        // The flock is built by type name, and its Awake sets up its lists.
        BoidFlock newFlock = ScriptableObject.CreateInstance("BoidFlock") as BoidFlock;
        flocks.Add(newFlock);

        return newFlock;
    }

    /// <summary>
    /// Detaches every boid and destroys the flock object while leaving the boids alive. The
    /// destroyed flock compares equal to null, so the next Cleanup drops it from flocks.
    /// </summary>
    public void RemoveFlock(BoidFlock flock)
    {
        foreach(Boid b in flock.boids)
        {
            b.flock = null;
        }

        Destroy(flock);          

        flocks.TrimExcess();
    }

    /// <summary>
    /// Places the new boid's game object under the shared parent at the given position and layer
    /// with a numbered name, then instantiates the prefab as its renderable. Example: the third
    /// boid after Clear gets 3 appended to its name.
    /// </summary>
    public Boid CreateBoid(GameObject prefab, Vector3 position)
    {
        uid++;
        Boid newBoid = ScriptableObject.CreateInstance("Boid") as Boid;
        newBoid.myGameObject.transform.parent = parent.transform;
        newBoid.myGameObject.transform.position = position;
        newBoid.myGameObject.layer = parent.layer;
        newBoid.myGameObject.name = newBoid.myGameObject.name + uid;

        GameObject myRenderGO = Instantiate(prefab);
        myRenderGO.name = "Boid.renderable";
        newBoid.SetMyRenderGameObject(myRenderGO);


        boids.Add(newBoid);

        return newBoid;
    }

    /// <summary>
    /// With keepRenderable set, the boid's game object stays and only the BoidBehaviour on its
    /// renderable is destroyed, leaving the body in the scene. Otherwise the whole game object
    /// goes. In both cases the boid object is destroyed and leaves boids on the next Cleanup.
    /// </summary>
    public void RemoveBoid(Boid b, bool keepRenderable)
    {
        if(b.flock != null)
        {
            b.flock.RemoveBoid(b);
        }
        if(keepRenderable == false)
        {
            if(b.myGameObject != null)
                Destroy(b.myGameObject);
        }
        else
        {
            if(b.myRenderGameObject != null)
            {
                BoidBehaviour bb = b.myRenderGameObject.GetComponent<BoidBehaviour>();
                if(bb != null)
                    Destroy(bb);
            }
        }


        Destroy(b);
    }

    /// <summary>
    /// Same as the two-argument overload with keepRenderable false.
    /// </summary>
    public void RemoveBoid(Boid b)
    {
        if(b.flock != null)
        {
            b.flock.RemoveBoid(b);
        }
        if(b.myGameObject != null)
            Destroy(b.myGameObject);

        Destroy(b);
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        Cleanup();

        int nboids = boids.Count;
        for(int i=0; i<nboids; i++)
        {
            Boid b = boids[i];
            if(b != null)
            {
                b.Update();
            }
            else
            {
                // Destroyed entries compare equal to null; when one is met, the bound is re-read
                // from the current list length.
                nboids = boids.Count;
            }
        }

        int nflocks = flocks.Count;
        for(int i=0; i<nflocks; i++)
        {
            BoidFlock bf = flocks[i];
            if(bf != null)
            {
                bf.Update();
            }
            else
            {
                nflocks = flocks.Count;
            }
        }

    }
}
