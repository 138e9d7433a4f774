/*
 * Shows a crash "no signal" screen and records that the player's current car is wrecked. Each time
 * the component is enabled it counts up, and only the second enable turns on the screen, starts
 * its audio and writes a wreck flag plus a timestamp to PlayerPrefs for the car index in
 * "carInGame". Update then runs a timed sequence from that moment: noise jitter, a blinking
 * no-signal text, and finally the wrecked text. retireRace is the exit that leaves the Photon
 * session and loads another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class NoSignal : MonoBehaviour
{

    /// <summary>
    /// Seconds elapsed since the effect started; it advances by scaled delta time, so it stops
    /// while Time.timeScale is 0.
    /// </summary>
    float timer;
    Vector3 shakePos;
    float shake_x, shake_y;

    public GameObject noSignalText, wreckedText, noise, noSignalImage;
    /// <summary>
    /// Counts OnEnable calls and is never reset, so only the exact value 2 starts the effect; a
    /// third enable makes it 3 and both the wreck write and the Update sequence stop applying.
    /// </summary>
    int isAbleToEnable;

    void Awake()
    {
        
    }
    void OnEnable()
    {
        // Lets this source play at its own volume regardless of the global AudioListener volume.
        GetComponent<AudioSource>().ignoreListenerVolume = true;
        isAbleToEnable++;
        Debug.Log("ISABLETOENABLE: " + isAbleToEnable.ToString());
        // The first enable only raises the count to 1, so the screen, sound and wreck record start
        // on the second one.
        if (isAbleToEnable == 2)
        {
            noSignalImage.SetActive(true);
            noise.SetActive(true);
            GetComponent<AudioSource>().enabled = true;
            // Maps the car index to its own pair of keys; an index outside 0–13 records nothing.
            switch (PlayerPrefs.GetInt("carInGame"))
            {
                case 0:
                    PlayerPrefs.SetInt("isVftsWrecked", 1);
                    // The time is saved as the DateTime.ToBinary long written as a decimal string,
                    // so a reader must parse it with long.Parse and DateTime.FromBinary.
                    PlayerPrefs.SetString("vftsWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 1:
                    PlayerPrefs.SetInt("isVgaWrecked", 1);
                    PlayerPrefs.SetString("vgaWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 2:
                    PlayerPrefs.SetInt("isWarnyuWrecked", 1);
                    PlayerPrefs.SetString("warnyuWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 3:
                    PlayerPrefs.SetInt("ismelkusWrecked", 1);
                    PlayerPrefs.SetString("melkusWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 4:
                    PlayerPrefs.SetInt("isGombosWrecked", 1);
                    PlayerPrefs.SetString("gombosWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 5:
                    PlayerPrefs.SetInt("isRapidWrecked", 1);
                    PlayerPrefs.SetString("rapidWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 6:
                    PlayerPrefs.SetInt("isZaporoWrecked", 1);
                    PlayerPrefs.SetString("zaporoWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 7:
                    PlayerPrefs.SetInt("isZastaWrecked", 1);
                    PlayerPrefs.SetString("zastaWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 8:
                    PlayerPrefs.SetInt("isT800Wrecked", 1);
                    PlayerPrefs.SetString("t800WreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 9:
                    PlayerPrefs.SetInt("isKTrabiWrecked", 1);
                    PlayerPrefs.SetString("ktrabiWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 10:
                    PlayerPrefs.SetInt("isDaciaWrecked", 1);
                    PlayerPrefs.SetString("daciaWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 11:
                    PlayerPrefs.SetInt("isKispolakWrecked", 1);
                    PlayerPrefs.SetString("kispolakWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 12:
                    PlayerPrefs.SetInt("isTurboDonkeykWrecked", 1);
                    PlayerPrefs.SetString("donkeyWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
                case 13:
                    PlayerPrefs.SetInt("isFavoritWrecked", 1);
                    PlayerPrefs.SetString("favoritWreckedTime", System.DateTime.Now.ToBinary().ToString());
                    break;
            }

        }

    }
    void Update()
    {
        // The sequence runs until the timer passes 8 seconds; after that the objects keep whatever
        // state they had on the last frame.
        if (isAbleToEnable == 2 && timer <= 8)
        {
            // Random offsets are drawn every frame, but they are only applied during the first 0.4
            // seconds.
            shake_x = UnityEngine.Random.Range(-100f, 100f);
            shake_y = UnityEngine.Random.Range(-40f, 40f);
            if (timer <= 0.4f)
            {
                shakePos = new Vector3(shake_x, shake_y);
                noise.transform.localPosition = shakePos;
            }

            timer += Time.deltaTime;
            // These checks all run every frame in order, so the last one that passes wins; at 1.2
            // s the 0.4 check shows the text and the 1 s check hides it again, giving on 0.4–1,
            // off 1–1.5, on 1.5–2.5, off 2.5–3, on 3–4 and off 4–5.
            if (timer >= 0.4f)
            {
                noise.SetActive(false);
                noSignalText.SetActive(true);
            }
            if (timer >= 1f)
            {
                noSignalText.SetActive(false);
            }
            if (timer >= 1.5f)
            {
                noSignalText.SetActive(true);
            }
            if (timer >= 2.5f)
            {
                noSignalText.SetActive(false);
            }
            if (timer >= 3f)
            {
                noSignalText.SetActive(true);
            }
            if (timer >= 4f)
            {
                noSignalText.SetActive(false);
            }
            // From 5 seconds the no-signal text stays hidden and the wrecked text replaces it.
            if (timer >= 5)
            {
                noSignalText.SetActive(false);
                wreckedText.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Leaves the room and disconnects, then sets "toLoad" to 1 before loading build scene 2.
    /// </summary>
    public void retireRace()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.Disconnect();
        PlayerPrefs.SetInt("toLoad", 1);
        // Restores normal time first so the next scene does not start paused.
        Time.timeScale = 1f;
        SceneManager.LoadScene(2);

    }

}
