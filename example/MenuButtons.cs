using UnityEngine;

/// <summary>
/// The main menu's two buttons, which the engine's UI would press: Play while "Submit" is held,
/// Quit on Escape.
/// </summary>
public class MenuButtons : MonoBehaviour
{
	void Update()
	{
		if (Input.GetAxis("Submit") > 0) { levelSwitchLoadingbar.instance.LoadLevel("Level"); }
		if (Input.GetKeyDown(KeyCode.Escape)) { BlackFadeScript.instance.FadeOut("Quit"); }
	}
}
