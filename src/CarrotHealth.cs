/*
 * Draws a row of UI icons, one for each non-null carrot patch in
 * CarrotManager._this.myCarrotPatches, each showing a sprite picked from mySprites by that patch's
 * health. Start sizes the icons from the first sprite. Each Update then reuses or lazily creates
 * the icon at the patch's index, sets its frame and slot in the row, and finally destroys icons
 * whose patch has gone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CarrotHealth : MonoBehaviour
{
    public GameObject myIcon;
    /// <summary>
    /// Set once in Start to 40% of the first sprite's rect, and used for every icon's size and for
    /// the row's step.
    /// </summary>
    Vector2 mySpriteSize = Vector2.zero;
    public List<Sprite> mySprites = new List<Sprite>();

    /// <summary>
    /// Kept in step by index with the manager's patch list, so the icon at index i is reused for
    /// the patch at index i.
    /// </summary>
    List<CarrotSprite> myCarrotSprites = new List<CarrotSprite>();

    public class CarrotSprite
    {
        public int frameID = 0;
        public GameObject mySprite;
        public Image myImage;
        public CarrotPatch myPatch;
        public RectTransform myRectTransform;
    }

    public CarrotSprite CreateCarrotSprite(CarrotPatch patch)
    {
        CarrotSprite temp = new CarrotSprite();
        temp.mySprite = Instantiate(myIcon);
        temp.mySprite.transform.SetParent(this.transform);
        // Scale is reset after parenting so the icon keeps its prefab size under this object.
        temp.mySprite.transform.localScale = Vector3.one;
        temp.myImage = temp.mySprite.GetComponent<Image>();
        temp.myRectTransform = temp.mySprite.GetComponent<RectTransform>();
        temp.myRectTransform.sizeDelta = mySpriteSize;
        temp.myPatch = patch;
        myCarrotSprites.Add(temp);
        return temp;
    }

    public void DestroyCarrotSprite(CarrotSprite cs)
    {
        // Only the GameObject is destroyed; removing the entry from myCarrotSprites is left to the
        // caller.
        Destroy(cs.mySprite);
    }

    // Use this for initialization
    void Start()
    {
        // Needs at least one sprite in mySprites, or this index throws.
        mySpriteSize = new Vector2(mySprites[0].rect.width, mySprites[0].rect.height) * 0.4f;
    }

    // Update is called once per frame
    void Update()
    {
        if (CarrotManager._this != null)
        {
            int count = CarrotManager._this.myCarrotPatches.Count;
            int actualCount = 0;

            float spacing = 15;

            // With 40x40 icons: half size 20,20, plus margin 20 and spacing 15 gives 55,55, then y
            // is flipped, so the first icon sits 55 right and 55 down from the anchor.
            Vector3 offsetPos = new Vector3(mySpriteSize.x, mySpriteSize.y, 0) * 0.5f;
            offsetPos += new Vector3(20, 20, 0);
            offsetPos += new Vector3(spacing,spacing, 0);
            offsetPos.y *= -1;

            for (int i = 0; i < count; i++)
            {
                CarrotPatch cp = CarrotManager._this.myCarrotPatches[i];

                if (cp != null)
                {
                    CarrotSprite cst = null;

                    if (myCarrotSprites.Count < (i+1))
                    {
                        cst = CreateCarrotSprite(cp);
                    }
                    else
                    {
                        cst = myCarrotSprites[i];
                    }

                    // Health is taken as a percentage clamped to 0..1 and truncated onto the
                    // sprite range; with 5 sprites, health 50 gives 0.5*4 = frame 2, 99 gives 3.96
                    // = frame 3, and 150 or more gives frame 4.
                    cst.frameID = (int)(Mathf.Min(1, Mathf.Max(0, cp.health * 0.01f)) * (mySprites.Count-1));
                    actualCount++;
                    cst.myImage.sprite = mySprites[cst.frameID];
                    // Each later icon moves right by spacing plus icon width, so with 40-wide
                    // icons the second sits at x 110.
                    cst.myRectTransform.anchoredPosition3D = offsetPos + new Vector3((actualCount - 1) * (spacing+ mySpriteSize.x), 0, 0);
                }
            }

            int c = myCarrotSprites.Count;
            for (int i = 0; i < c; i++)
            {
                // A destroyed Unity object compares equal to null, so this catches patches removed
                // from the scene.
                if (myCarrotSprites[i].myPatch == null)
                {
                    DestroyCarrotSprite(myCarrotSprites[i]);
                    myCarrotSprites.RemoveAt(i);
                    // Stepping back keeps the element that slid into slot i from being skipped.
                    i--;
                    c--;
                }
            }
        }
    }
}
