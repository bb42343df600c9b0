/*
 * Writes a fixed string into the TextVersion object and starts loading HomeScene asynchronously
 * after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SplashScene : ADownload {

	// Use this for initialization
	void Start () {

        weldarel.GGSoundManager soundManager;
        soundManager = weldarel.GGSoundManager.getInstance();

        StartCoroutine(loadScene());
        GameObject txt_version = GameObject.Find("TextVersion");
        if (txt_version != null)
        {
            txt_version.GetComponent<Text>().text = "1.0.11";
        }

    }

    IEnumerator loadScene()
    {
        yield return new WaitForSeconds(3.0f);
        AsyncOperation async = Application.LoadLevelAsync("HomeScene");
        // This second wait only ends the coroutine, and the scene load carries on by itself.
        yield return new WaitForSeconds(3.0f);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
