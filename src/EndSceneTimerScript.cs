/*
 * After displayTime seconds it asks BlackFadeScript.instance to fade out to nextScene, then
 * removes itself so the request is made once.
 */
using UnityEngine;

public class EndSceneTimerScript : MonoBehaviour {

	public string nextScene;

	private float timer;
	public float displayTime = 5;

	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer > displayTime){
			BlackFadeScript.instance.FadeOut(nextScene);
			Destroy(this);
		}
	}
}
