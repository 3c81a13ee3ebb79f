/*
 * Shows a row of UI icons counting bunny deaths, where each icon steps through the animation
 * sprites before a new icon starts. AddDeathCounter advances the last icon by one frame. Once that
 * icon is on its final sprite, it instantiates a new icon under container at frame 0. Start must
 * run before any counter is added, because it sets the static instance, the frame count and the
 * icon size.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BunnyDeathCount : MonoBehaviour {

	public static BunnyDeathCount instance;

	public List<Sprite> myAnimationSprites = new List<Sprite>();

	public class DeathCounter
    {
		public GameObject mySprite;
		public UnityEngine.UI.Image myImage;
		public RectTransform myRectTransform;

		public int frameID;

		public void SetAnimationFrame(int frameID)
        {
			this.frameID = frameID;
			myImage.sprite = BunnyDeathCount.instance.myAnimationSprites[this.frameID];
        }
    }
	public List<DeathCounter> myDeathCounters = new List<DeathCounter>();

	public GameObject container;
	public GameObject myIcon;

	/// <summary>
	/// Highest valid sprite index, one less than the sprite count.
	/// </summary>
	private int nAnimationFrames;
	/// <summary>
	/// Pixel size of the first sprite, applied to every new icon.
	/// </summary>
	private Vector2 mySpriteSize;

	/// <summary>
	/// Example with 4 sprites: nAnimationFrames is 3, so one icon takes four calls for frames 0 to
	/// 3, and the fifth call starts a second icon.
	/// </summary>
	public DeathCounter AddDeathCounter()
    {
		DeathCounter newDC = null;
		if(myDeathCounters.Count > 0)
        {
			newDC = myDeathCounters[myDeathCounters.Count-1];
			if(newDC.frameID < nAnimationFrames)
			{
				newDC.SetAnimationFrame(newDC.frameID+1);
			}
            else
            {
				newDC = null;
            }
		}

		if(newDC == null)
		{
			newDC = new DeathCounter();

			newDC.mySprite = Instantiate(myIcon);
			newDC.mySprite.transform.SetParent(container.transform);
			// Scale is reset to one after parenting the icon under the UI container.
			newDC.mySprite.transform.localScale = Vector3.one;
			newDC.myImage = newDC.mySprite.GetComponent<UnityEngine.UI.Image>();
			newDC.myRectTransform = newDC.mySprite.GetComponent<RectTransform>();
			newDC.myRectTransform.sizeDelta = mySpriteSize;

			myDeathCounters.Add(newDC);

			newDC.SetAnimationFrame(0);
		}

		return newDC;
	}

	void Start()
    {
		instance = this;

		nAnimationFrames = myAnimationSprites.Count - 1;
		mySpriteSize = new Vector2(myAnimationSprites[0].rect.width, myAnimationSprites[0].rect.height);
	}

	void Update () {
	
	}
}
