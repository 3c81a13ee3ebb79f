/*
 * Fades a UI image in, holds it, fades it out, then loads nextSceneName, with all timings in
 * seconds.
 */
using UnityEngine;

public class SplashScreenFade : MonoBehaviour {

	public string nextSceneName;

	// seconds
	public float fadeInTime;
	public float displayTime;
	public float fadeOutTime;

	private float timer = 0f;

	private UnityEngine.UI.Image splashImage;

	private void Awake() {

	   splashImage = GetComponent<UnityEngine.UI.Image>();

	}
	

	private void Update() {

		timer += Time.deltaTime;

		// do fade stuff
		if(timer < fadeInTime) {
			splashImage.color = new Color(1f, 1f, 1f, timer / fadeInTime);

		} else if(timer < fadeInTime + displayTime + fadeOutTime) {
			// Example: with fade in 1, display 2 and fade out 1, alpha at 3.5 s is 1 - 0.5 = 0.5;
			// during the display phase this expression stays above 1.
			splashImage.color = new Color(1f, 1f, 1f, 1f - (timer - fadeInTime - displayTime) / fadeOutTime);

		} else if(timer > fadeInTime + displayTime + fadeOutTime) {

			//load next scene level
			Application.LoadLevel(nextSceneName);

		}
	}
}
