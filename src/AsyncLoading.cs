/*
 * Loads, in the background, the scene whose build index is stored under the "toLoad" preference,
 * and slides the dacia image across the canvas as a progress bar. When "isToMenu" is 0, the new
 * scene is held back until ActivateScene is called, tapToPlay is shown, and an ad plays on every
 * third such load unless "isAdRemoved" is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class AsyncLoading : MonoBehaviour
{
    int levelToLoad;
    string progressString;
    public Text progressText;
    float loadProgress;
    public GameObject tapToPlay, wheelIcon;
    public Image dacia;
    public Canvas canvas;
    int i;
    int adCounter;

    private AsyncOperation async;
    void Start()
    {
        bool testMode = false;
        if (Debug.isDebugBuild)
        {
            testMode = true;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            Advertisement.Initialize("YOUR_ANDROID_GAME_ID", testMode);
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Advertisement.Initialize("YOUR_IOS_GAME_ID", testMode);
        }

        // StartCoroutine runs load up to its first yield at once, so async is already assigned
        // when the code below sets allowSceneActivation; moving this call later would leave async
        // null there.
        StartCoroutine("load");

        adCounter = PlayerPrefs.GetInt("adCount");
        i = PlayerPrefs.GetInt("isToMenu");
        if (i == 0)
        {
            async.allowSceneActivation = false;
            PlayerPrefs.SetInt("lastLoadedMap", PlayerPrefs.GetInt("toLoad"));
        }
        else
        {
            async.allowSceneActivation = true;
        }
    }

    IEnumerator load()
    {
        async = SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("toLoad"));
        while (!async.isDone)
        {
            loadProgress = async.progress;

            float shownProgress = loadProgress >= 0.9f ? 1f : loadProgress;
            // This is shownProgress times the canvas width, so a progress of 0.45 on an 800-pixel
            // canvas gives 360.
            float x_pos = shownProgress * 100 * (canvas.pixelRect.width / 100);
            dacia.rectTransform.position = new Vector3(x_pos, -7.5f, 0);

            // Unity's progress stops at 0.9 while activation is held back, so 0.9 counts as
            // finished: the image is moved 300 pixels past the right edge and the loop ends.
            if (loadProgress >= 0.9f)
            {
                dacia.rectTransform.position = new Vector3(canvas.pixelRect.width + 300, -7.5f, 0);
                break;
            }
            yield return null;
        }
        if (i == 0)
        {
            tapToPlay.SetActive(true);
            wheelIcon.SetActive(false);
            if (PlayerPrefs.GetInt("isAdRemoved") == 0)
            {
                // The counter cycles through 0, 1 and 2 across loads, so an ad plays on one load
                // in three and the count resets.
                if (adCounter == 2)
                {
                    Advertisement.Show();
                    adCounter = 0;
                    PlayerPrefs.SetInt("adCount", 0);
                }
                else
                {
                    adCounter++;
                    PlayerPrefs.SetInt("adCount", adCounter);
                }
            }
        }
        yield return async;
    }

    /// <summary>
    /// Lets a held-back load finish and replace the current scene.
    /// </summary>
    public void ActivateScene()
    {
        async.allowSceneActivation = true;
    }
}
