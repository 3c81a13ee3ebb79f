/*
 * Holds one group of boids and a matching list of ground-plane offsets, and steers each boid
 * toward the shared target plus its own offset. The entry at index i in offsets belongs to
 * boids[i], so adds and removes touch both lists together, and Cleanup restores the pairing after
 * boids vanish. Each Update runs Cleanup first. It then reassigns per-boid targets only when the
 * target has moved, and finally recomputes the mean position, mean boid size and spread.
 * BoidManager creates these flocks and calls their Update every physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoidFlock : ScriptableObject
{
    public List<Boid> boids;
    public List<Vector3> offsets;
    /// <summary>
    /// Largest distance from center to any boid, set by UpdateFlockData.
    /// </summary>
    public float size;
    /// <summary>
    /// Mean of the boids' size values, set by UpdateFlockData.
    /// </summary>
    public float boidSize;

    /// <summary>
    /// Radius of the disc that offsets are drawn from; Cleanup discards zero-length offsets and
    /// then tops the list up again.
    /// </summary>
    public float targetSize;
    public Vector3 center = new Vector3(0,0,0);
    public Vector3 target = new Vector3(0,0,0);
    /// <summary>
    /// Target value at the last retargeting, compared against target in Update.
    /// </summary>
    private Vector3 targetPrevious = new Vector3(0,0,0);
    public bool noTarget = true;

    /// <summary>
    /// Unity runs Awake when CreateInstance builds the object, so both lists exist before AddBoid
    /// is called.
    /// </summary>
    public void Awake()
    {
        boids = new List<Boid>();
        offsets = new List<Vector3>();
    }

    /// <summary>
    /// Drops each boid that is destroyed or has no GameObject, together with the offset at the same
    /// index. Then drops zero-length and surplus offsets, and refills offsets with random ones
    /// until there are at least as many as boids.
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
                offsets.RemoveAt(i);
                // Step back so the element shifted into slot i is checked too; nboids shrinks with
                // the list so the bound stays valid.
                i--;
                nboids--;
            }

        }

        int noffsets = offsets.Count;
        for(int i=0; i<noffsets; i++)
        {
            bool remove = false;
            if(offsets[i].magnitude == 0)
                remove = true;
            else if(i > nboids)
                remove = true;

            if(remove)
            {
                offsets.RemoveAt(i);
                i--;
                noffsets--;
            }
        }

        // Example: 5 boids and 3 offsets give diff 2, so two random offsets are appended; diff is
        // clamped at 0 when offsets outnumber boids.
        int diff = Mathf.Max(0, boids.Count-offsets.Count);
        for(int i=0; i<diff; i++)
        {
            offsets.Add(GetRandomOffset());
        }
    }

    /// <summary>
    /// Uniqueness is by Unity instance ID; a duplicate is not added again but still gets its flock
    /// set. A new boid gets an offset and an immediate target, so it moves before the next
    /// retarget.
    /// </summary>
    public void AddBoid(Boid newBoid)
    {
        bool isUnique = true;
        foreach(Boid b in boids)
        {
            if(isUnique)
            {
                if(b.GetInstanceID() == newBoid.GetInstanceID())
                    isUnique = false;
            }
        }

        if(isUnique)
        {
            boids.Add(newBoid);
            offsets.Add(GetRandomOffset());
            newBoid.target = target + offsets[offsets.Count-1];
        }

        newBoid.flock = this;
    }

    /// <summary>
    /// Removes the first boid with a matching instance ID and the offset at the same index; setting
    /// i to nboids ends the loop right after the removal.
    /// </summary>
    public void RemoveBoid(Boid b)
    {
        bool removed = false;
        int nboids = boids.Count;
        for(int i=0; i<nboids; i++)
        {
            if(removed == false)
            {
                if(boids[i].GetInstanceID() == b.GetInstanceID())
                {
                    boids.RemoveAt(i);
                    offsets.RemoveAt(i);
                    removed = true;
                    i = nboids;
                }
            }
        }
    }

    /// <summary>
    /// Sums positions and sizes over boids that still have a GameObject, removing the others, then
    /// divides by the remaining count. size is the farthest boid's distance from that mean; e.g.
    /// boids at x=0 and x=4 give center x=2 and size 2.
    /// </summary>
    public void UpdateFlockData()
    {
        center = Vector3.zero;
        boidSize = 0;
        int nboids = boids.Count;
        for(int i=0; i<nboids; i++)
        {
            Boid b = boids[i];
            if(b.myGameObject != null)
            {
                center += b.myGameObject.transform.position;
                boidSize += b.size;
            }
            else
            {
                boids.RemoveAt(i);
                i--;
                nboids--;
            }
        }
        center /= boids.Count;
        boidSize /= boids.Count;

        size = 0f;
        foreach(Boid b in boids)
        {
            size = Mathf.Max(size, Vector3.Distance(center, b.myGameObject.transform.position));
        }
    }

    /// <summary>
    /// Picks a point uniformly inside a circle of radius targetSize and lays it flat on the XZ
    /// plane with y at 0.
    /// </summary>
    Vector3 GetRandomOffset()
    {
        Vector2 center2 = Random.insideUnitCircle * targetSize;
        return new Vector3(center2.x, 0, center2.y);
    }

    public void RandomizeOffsets()
    {
        for(int i=0; i<offsets.Count; i++)
        {
            offsets[i] = GetRandomOffset();
        }
    }

    /// <summary>
    /// Sets each boid's target to the flock target plus its offset at the same index, appending a
    /// new random offset when a boid has none yet.
    /// </summary>
    public void UpdateFlockTargets()
    {
        // Starts at -1 because it is incremented before use, so the first boid reads index 0.
        int i = -1;
        foreach(Boid b in boids)
        {
            b.target = target;
            i++;
            if(i < offsets.Count)
            {
                b.target += offsets[i];
            }
            else
            {   
                offsets.Add(GetRandomOffset());
                b.target += offsets[i];
            }
        }
    }

    /// <summary>
    /// Order matters: Cleanup aligns the two lists before targets are indexed, and flock data is
    /// refreshed after retargeting.
    /// </summary>
    public void Update()
    {
        Cleanup();

        // Targets are reassigned once the target has moved more than 0.1 units from targetPrevious.
        float targetdistance = Vector3.Distance(target, targetPrevious);
        if(Mathf.Abs(targetdistance) > 0.1)
        {
            Debug.Log("updating flock targets");
            UpdateFlockTargets();
            targetPrevious = target;
        }

        UpdateFlockData();

        // Draws a debug line from each boid to its target only for boids whose drawTargetLine is
        // set.
        foreach(Boid b in boids)
        {
            if(b.drawTargetLine == true)
                Debug.DrawLine(b.myGameObject.transform.position, b.target);
        }
    }
}
