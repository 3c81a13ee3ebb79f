/*
 * Loads a scene asynchronously, showing this object's Image and stretching a bar's height by the
 * load's progress each frame.
 */
using UnityEngine;
using System.Collections;

public class levelSwitchLoadingbar : MonoBehaviour
{
    public static levelSwitchLoadingbar instance;

    public UnityEngine.UI.Image fullProgressBar;
    AsyncOperation async = null;

    string levelName = "";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void LoadLevel(string LevelName)
    {
        // Once a load has begun, async stays set and later calls are ignored.
        if (async == null)
        {
            levelName = LevelName;
            StartCoroutine("LoadALevel");
        }
    }

    public IEnumerator LoadALevel()
    {
        this.GetComponent<UnityEngine.UI.Image>().enabled = true;
        async = Application.LoadLevelAsync(levelName);
        yield return async;
    }

    // Update is called once per frame
    void Update()
    {
        if (async != null)
        {
            // Width is fixed at 742 while height goes from 0 to 930 as progress rises.
            fullProgressBar.GetComponent<RectTransform>().sizeDelta = new Vector2(742, 930 * async.progress);
        }
    }
}
