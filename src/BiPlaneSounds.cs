/*
 * Plays an engine start-up clip, then switches the looping AudioSource to the engine clip half a
 * second before the start-up clip ends. soundSwitch holds that countdown and is set to -1 once
 * switched or when a crash sound plays, so Update stops switching.
 */
using UnityEngine;

public class BiPlaneSounds : MonoBehaviour {
	AudioSource aSource;

	public AudioClip engineStarupClip;
	public AudioClip engineSoundClip;
	public AudioClip planeCrash;
	private float soundSwitch;

	void Awake (){
		aSource = GetComponent<AudioSource>();
		ResetEngine();
	}

	public void ResetEngine(){
		aSource.clip = engineStarupClip;
		aSource.Play();
		aSource.loop = true;
		soundSwitch = engineStarupClip.length - 0.5f;
	}

	public void PlayCrashSound(){
		if (planeCrash != null){
			aSource.clip = planeCrash;
			soundSwitch = -1;
			aSource.loop = false;
			aSource.PlayOneShot(planeCrash);
		}
	}

	void Update () {
		if (soundSwitch > 0){
			soundSwitch -= Time.deltaTime;
		}
		else if (soundSwitch <= 0 && soundSwitch > -0.5f ){
			aSource.clip = engineSoundClip;
			aSource.Play();
			soundSwitch = -1;
		}
	}
}
