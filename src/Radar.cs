/*
 * Runs a mini-map: each RadarBlip pairs a UI copy of a prefab with a world target. Every frame,
 * Update takes the target's x/z position relative to BiPlaneControl.instance, places the blip with
 * DrawRadarBlip, and colours it. Blips that are null, inactive or whose target is gone are
 * destroyed and dropped in the same pass. CreateRadarBlip and RemoveRadarBlip add and drop blips
 * by target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour
{
    public static Radar instance;

    public class RadarBlip
    {
        public GameObject source;
        public GameObject target;
        public bool active;
        public UnityEngine.UI.Image myImage;
        public Color color = new Color(1, 1, 1, 1);
    }

    public Camera UICamera;

    public float boidBlipSize = 3;
    public float radarRange = 100;


    public GameObject blipPrefab_boid;
    public GameObject blipPrefab_Carrot;

    public Texture boidRadarBlip;

    public List<RadarBlip> myBlips = new List<RadarBlip>();

    /// <summary>
    /// Cached once in Awake, so the clamp radius in DrawRadarBlip does not follow later resizes of
    /// this RectTransform.
    /// </summary>
    private Rect transformRect;

    /// <summary>
    /// Returns the first active blip whose target has the same instance ID, or null when none
    /// matches; inactive blips are never matched.
    /// </summary>
    RadarBlip GetRadarBlipByTarget(GameObject target)
    {
        for (int i = 0; i < myBlips.Count; i++)
        {
            if (myBlips[i].active)
                if (myBlips[i].target.GetInstanceID() == target.GetInstanceID())
                {
                    return myBlips[i];
                }
        }

        return null;
    }

    public Material mat;

    public void CreateRadarBlip(GameObject target, GameObject prefab)
    {
        RadarBlip temp = new RadarBlip();
        myBlips.Add(temp);
        temp.source = GameObject.Instantiate(prefab);
        temp.source.transform.SetParent(this.transform);
        temp.source.transform.localScale = Vector3.one;
        temp.target = target;
        temp.active = true;

        temp.myImage = temp.source.GetComponent<UnityEngine.UI.Image>();
    }

    public void RemoveRadarBlip(GameObject target)
    {
        RadarBlip rb = GetRadarBlipByTarget(target);

        if (rb != null)
        {
            // The target is cleared before the blip leaves the list, so the instance has no
            // reference left to the target.
            rb.target = null;
            Destroy(rb.source);
            myBlips.Remove(rb);
        }
    }

    void Awake()
    {
        // The first Radar to wake keeps the static slot; later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }

        transformRect = this.gameObject.GetComponent<RectTransform>().rect;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 playerPos = new Vector2(BiPlaneControl.instance.transform.position.x, BiPlaneControl.instance.transform.position.z);

        int count = myBlips.Count;
        for (int i = 0; i < count; i++)
        {
            RadarBlip RB = myBlips[i];
            bool removeCurrent = false;

            if (RB != null)
            {
                if (RB.active)
                {
                    if (RB.target != null)
                    {
                        Vector2 playerTarget = new Vector2(RB.target.transform.position.x, RB.target.transform.position.z);
                        DrawRadarBlip(RB.source, playerTarget, playerPos);

                        CarrotPatch cp = RB.target.GetComponent<CarrotPatch>();

                        if (cp != null)
                        {
                            // A carrot patch with no invading flocks shows black, one with any
                            // shows red; targets without a CarrotPatch show white.
                            if (cp.invadingFlocks.Count < 1)
                            {
                                RB.myImage.color = new Color(0, 0, 0, 1);
                            }
                            else
                            {
                                RB.myImage.color = new Color(1, 0, 0, 1);
                            }
                        }
                        else
                        {
                            RB.myImage.color = new Color(1, 1, 1, 1);
                        }
                    }
                    else
                    {
                        // A destroyed target compares equal to null, so the blip is retired here
                        // and removed below.
                        RB.active = false;
                        removeCurrent = true;
                    }
                }
                else
                {
                    removeCurrent = true;
                }
            }
            else
            {
                removeCurrent = true;
            }

            if (removeCurrent)
            {
                if (RB != null)
                    Destroy(RB.source);

                myBlips.RemoveAt(i);
                // Stepping back after RemoveAt keeps the next blip, now at index i, from being
                // skipped.
                i--;
                count--;
            }
        }
    }

    void DrawRadarBlip(GameObject blip, Vector2 pos, Vector2 centerPos)
    {
        Vector2 actpos = (pos - centerPos);
        // World distance is shrunk by four onto the radar, so a target 200 units north shows 50
        // units up.
        actpos /= 4f;

        if (actpos.magnitude > (transformRect.width / 2.6f))
        {
            // Blips beyond width/2.6 are pinned to that ring in the same direction; with a
            // 260-wide rect the radius is 100, so a target 600 units east (150 after scaling) is
            // drawn at 100.
            actpos = actpos.normalized * ((transformRect.width / 2.6f));
        }


        blip.transform.localPosition = new Vector3(actpos.x, actpos.y, 0);
    }
}
