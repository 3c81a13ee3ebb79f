/*
 * Drives a full-screen black Image. On load it fades from opaque to clear over fadeInTime. After
 * FadeOut it fades back to opaque over fadeOutTime, then quits if the scene name is "Quit", or
 * otherwise loads that scene when changeScene is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackFadeScript : MonoBehaviour {

	public static BlackFadeScript instance;

	Image blackFadeImage;
	public string nextScene;

	private bool fadingIn=true;
	public float fadeInTime;
	public float fadeOutTime;
	private bool fadingOut=false;
	private float timeStamp;
	private float timer;
	public bool changeScene = true;
	
	void Awake () {
		blackFadeImage = GetComponent<Image>();
		blackFadeImage.enabled = true;
		if (instance == null){ instance = this; }
	}

	public void FadeOut(string NextScene){
		nextScene = NextScene;
		timer = 0;
		fadingOut = true;
	}

	
	void Update () {
		// fadingOut is checked only in the else branch, so a FadeOut requested during the fade-in
		// begins only after the fade-in ends.
		if (fadingIn){
			timer += Time.deltaTime;
			
			if (timer <= fadeInTime){
				blackFadeImage.color = new Color(0,0,0,1-(timer / fadeInTime));
			}
			else if ( timer > fadeInTime ){
				fadingIn = false;
				timer = 0;
			}
		}
		else if (fadingOut)
		{
			timer += Time.deltaTime;
			
			if (timer <= fadeOutTime){
				blackFadeImage.color = new Color(0,0,0, (timer / fadeOutTime));
			}
			else if ( timer > fadeOutTime ){
				fadingOut = false;
				timer = 0;
				if (nextScene == "Quit"){
					Application.Quit();
				}
				else if (changeScene){
					Application.LoadLevel(nextScene);	
				}
			}
		}

	}
}
