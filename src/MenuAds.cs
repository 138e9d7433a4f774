/*
 * Runs a rewarded-video ladder of five steps in a menu, with progress saved in PlayerPrefs under
 * "RewardedVideo" (0 to 5). Awake starts the ad service, lays out the ad buttons for the saved
 * step, reveals the ad-menu opener after a delay and starts a short connectivity probe. Each
 * ShowAdvertisementN plays the same rewarded placement; a finished view writes step N, adds coins
 * to "mainMoney", updates the on-screen total and calls setSizeAndBlack to move the highlight to
 * the next button. openAdMenu and closeAdMenu swap the surrounding menu objects and pause or
 * resume scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using UnityEngine.Events;

public class MenuAds : MonoBehaviour
{
    public GameObject AdMenu, blurredCam, SideBlurredCam, sideIamge, sideImage2, mainMenu, mainMenu2, options, options2, moneyButton, moneyButton2;
    /// <summary>
    /// Row transforms whose Y scale is raised by 0.1 while their step is the current one; the
    /// ShowAdvertisement callbacks lower it again.
    /// </summary>
    public Transform ShowAd1, ShowAd2, ShowAd3, ShowAd4, ShowAd5;
    /// <summary>
    /// Button hosts; only the Button component is toggled, so the objects stay visible when
    /// disabled.
    /// </summary>
    public GameObject ShowAd1obj, ShowAd2obj, ShowAd3obj, ShowAd4obj, ShowAd5obj;
    /// <summary>
    /// Overlays shown over every row except the current step.
    /// </summary>
    public GameObject Ad1Black, Ad2Black, Ad3Black, Ad4Black, Ad5Black;
    public GameObject AdMenuOpener, wreckedMenu, TimeToAds, ErrorObj;
    private int money;
    private string moneyString;
    public Text moneyText;
    /// <summary>
    /// isConnected starts true, so before the probe ends an ad tap is treated as online;
    /// isWreckedOpened remembers whether openAdMenu hid wreckedMenu.
    /// </summary>
    private bool isWreckedOpened, isConnected = true;
    void Awake()
    {
        bool testModeBool = false;
        // Development builds request test ads so that debugging does not serve live ones.
        if (Debug.isDebugBuild)
        {
            testModeBool = true;
        }

        // No initialization branch exists for other platforms, such as the editor or desktop.
        if (Application.platform == RuntimePlatform.Android)
        {
            Advertisement.Initialize("ANDROID_GAME_ID", testModeBool);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Advertisement.Initialize("IOS_GAME_ID", testModeBool);
        }
    
        // Layout runs once here; later calls come only from the ad result callbacks.
        setSizeAndBlack();
        StartCoroutine(Waiting());
        StartCoroutine(CheckConnection());
        // Step 5 means all five ads are used, so the TimeToAds object is shown from the start of
        // the scene.
        if (PlayerPrefs.GetInt("RewardedVideo") == 5)
        {
            TimeToAds.SetActive(true);
        }
        else
        {
            TimeToAds.SetActive(false);
        }
    }

    /// <summary>
    /// Reveals the ad-menu opener after 14 seconds.
    /// </summary>
    IEnumerator Waiting()
    {
        // WaitForSeconds counts scaled time, so while openAdMenu holds timeScale at 0 this wait
        // does not advance.
        yield return new WaitForSeconds(14f);
        AdMenuOpener.SetActive(true);
    }

    /// <summary>
    /// Marks the device offline if a ping has not finished within 10 seconds of scene time,
    /// checking once per frame.
    /// </summary>
    IEnumerator CheckConnection()
    {
        float startTime = Time.timeSinceLevelLoad;
        Ping ping = new Ping("8.8.8.8");
        while (true)
        {
            // A completed ping counts as connected, whatever its round-trip time.
            if (ping.isDone)
            {
                // Connected
                isConnected = true;
                yield break;
            }
            // timeSinceLevelLoad is scaled, so a paused menu also stretches this timeout.
            if (Time.timeSinceLevelLoad - startTime > 10.0F)
            {
                // Not connected
                isConnected = false;
                yield break;
            }

            // WaitForEndOfFrame keeps yielding while timeScale is 0, so the loop keeps polling
            // even though the timeout stops advancing.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// For saved step k in 0 to 4, enables only button k+1, hides its overlay, covers the other
    /// four and adds 0.1 to row k+1's Y scale; step 5 covers and disables all five. The growth is
    /// additive, so a second call at the same step grows the row again, and each callback shrinks
    /// the old row before calling.
    /// </summary>
    public void setSizeAndBlack()
    {
        // A missing key reads as 0, so a first run highlights the first ad; values above 5 or
        // below 0 match no case and leave the layout as it is.
        switch (PlayerPrefs.GetInt("RewardedVideo"))
        {
            case 0:
                Ad1Black.SetActive(false);
                Ad2Black.SetActive(true);
                Ad3Black.SetActive(true);
                Ad4Black.SetActive(true);
                Ad5Black.SetActive(true);
                ShowAd1obj.GetComponent<Button>().enabled = true;
                ShowAd2obj.GetComponent<Button>().enabled = false;
                ShowAd3obj.GetComponent<Button>().enabled = false;
                ShowAd4obj.GetComponent<Button>().enabled = false;
                ShowAd5obj.GetComponent<Button>().enabled = false;
                ShowAd1.transform.localScale += new Vector3(0, 0.1f, 0);
                break;
            case 1:
                Ad1Black.SetActive(true);
                Ad2Black.SetActive(false);
                Ad3Black.SetActive(true);
                Ad4Black.SetActive(true);
                Ad5Black.SetActive(true);
                ShowAd1obj.GetComponent<Button>().enabled = false;
                ShowAd2obj.GetComponent<Button>().enabled = true;
                ShowAd3obj.GetComponent<Button>().enabled = false;
                ShowAd4obj.GetComponent<Button>().enabled = false;
                ShowAd5obj.GetComponent<Button>().enabled = false;
                ShowAd2.transform.localScale += new Vector3(0, 0.1f, 0);
                break;
            case 2:
                Ad1Black.SetActive(true);
                Ad2Black.SetActive(true);
                Ad3Black.SetActive(false);
                Ad4Black.SetActive(true);
                Ad5Black.SetActive(true);
                ShowAd1obj.GetComponent<Button>().enabled = false;
                ShowAd2obj.GetComponent<Button>().enabled = false;
                ShowAd3obj.GetComponent<Button>().enabled = true;
                ShowAd4obj.GetComponent<Button>().enabled = false;
                ShowAd5obj.GetComponent<Button>().enabled = false;
                ShowAd3.transform.localScale += new Vector3(0, 0.1f, 0);
                break;
            case 3:
                Ad1Black.SetActive(true);
                Ad2Black.SetActive(true);
                Ad3Black.SetActive(true);
                Ad4Black.SetActive(false);
                Ad5Black.SetActive(true);
                ShowAd1obj.GetComponent<Button>().enabled = false;
                ShowAd2obj.GetComponent<Button>().enabled = false;
                ShowAd3obj.GetComponent<Button>().enabled = false;
                ShowAd4obj.GetComponent<Button>().enabled = true;
                ShowAd5obj.GetComponent<Button>().enabled = false;
                ShowAd4.transform.localScale += new Vector3(0, 0.1f, 0);
                break;
            case 4:
                Ad1Black.SetActive(true);
                Ad2Black.SetActive(true);
                Ad3Black.SetActive(true);
                Ad4Black.SetActive(true);
                Ad5Black.SetActive(false);
                ShowAd1obj.GetComponent<Button>().enabled = false;
                ShowAd2obj.GetComponent<Button>().enabled = false;
                ShowAd3obj.GetComponent<Button>().enabled = false;
                ShowAd4obj.GetComponent<Button>().enabled = false;
                ShowAd5obj.GetComponent<Button>().enabled = true;
                ShowAd5.transform.localScale += new Vector3(0, 0.1f, 0);
                break;
            // Final state: no row is enlarged, because the fifth callback already shrank its row
            // before this call.
            case 5:
                Ad1Black.SetActive(true);
                Ad2Black.SetActive(true);
                Ad3Black.SetActive(true);
                Ad4Black.SetActive(true);
                Ad5Black.SetActive(true);
                ShowAd1obj.GetComponent<Button>().enabled = false;
                ShowAd2obj.GetComponent<Button>().enabled = false;
                ShowAd3obj.GetComponent<Button>().enabled = false;
                ShowAd4obj.GetComponent<Button>().enabled = false;
                ShowAd5obj.GetComponent<Button>().enabled = false;
                break;

        }
    }

    /// <summary>
    /// Hides the main menu set and the side blur camera, shows the ad menu with its blur camera and
    /// freezes scaled time.
    /// </summary>
    public void openAdMenu()
    {
        // Records that the wrecked menu was open so closeAdMenu can bring it back; if it was
        // closed, the flag stays as it was.
        if(wreckedMenu.GetActive())
        {
            isWreckedOpened = true;
            wreckedMenu.SetActive(false);
        }
       
        sideIamge.SetActive(false);
        sideImage2.SetActive(false);
        mainMenu.SetActive(false);
        mainMenu2.SetActive(false);
        options.SetActive(false);
        options2.SetActive(false);
        moneyButton.SetActive(false);
        moneyButton2.SetActive(false);
        SideBlurredCam.SetActive(false);
        AdMenu.SetActive(true);
        blurredCam.SetActive(true);
        // timeScale 0 stops physics, scaled animation and the two coroutines' timing until
        // closeAdMenu sets it back to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reverses openAdMenu, but brings back only the second variant of each menu object; sideIamge,
    /// mainMenu, options and moneyButton stay hidden.
    /// </summary>
    public void closeAdMenu()
    {
        AdMenu.SetActive(false);
        blurredCam.SetActive(false);
        sideImage2.SetActive(true);
        mainMenu2.SetActive(true);
        options2.SetActive(true);
        moneyButton2.SetActive(true);
        
        // The side blur camera returns only when the saved graphics level is exactly 2.
        if (PlayerPrefs.GetFloat("graphLevel") == 2.0f)
        {
            SideBlurredCam.SetActive(true);
        }

        // Restores the wrecked menu only if openAdMenu hid it, then clears the flag for the next
        // round.
        if(isWreckedOpened)
        {
            wreckedMenu.SetActive(true);
            isWreckedOpened = false;
        }
        Time.timeScale = 1;
    }

    public void CloseError()
    {
        ErrorObj.SetActive(false);
    }

    /// <summary>
    /// Plays the rewarded placement for step 1 and, if it finishes, moves the saved step from 0 to
    /// 1 and grants 1000 coins.
    /// </summary>
    public void ShowAdvertisement1()
    {
        // The error object is shown when offline, and the ready check below still runs in either
        // case.
        if (!isConnected)
        {
            ErrorObj.SetActive(true);
        }
        // If the placement is not ready, nothing happens and no message is shown.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var showOptions = new ShowOptions
            {
                resultCallback = result =>
                {
                    // Results other than Finished or Failed, such as a skipped view, change
                    // nothing.
                    if (result == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("RewardedVideo", 1);
                        // The total is reread from PlayerPrefs, not from the field, so coins
                        // granted elsewhere are kept: 500 saved becomes 1500.
                        money = PlayerPrefs.GetInt("mainMoney");
                        money += 1000;
                        PlayerPrefs.SetInt("mainMoney", money);
                        // "n0" adds group separators and no decimals using the current culture,
                        // e.g. 1500 becomes "1,500" in English locales.
                        moneyString = money.ToString("n0");
                        moneyText.text = moneyString;
                        // Undoes the 0.1 added to this row by setSizeAndBlack before the new step
                        // enlarges the next row.
                        ShowAd1.transform.localScale -= new Vector3(0, 0.1f, 0);
                        setSizeAndBlack();
                        ErrorObj.SetActive(false);
                    }
                    else if (result == ShowResult.Failed)
                    {
                        // A failed view leaves the step and money unchanged, so the same button
                        // can be tried again.
                        ErrorObj.SetActive(true);
                    }
                }
            };
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }
    /// <summary>
    /// Same flow as the first ad: a finished view moves the step to 2 and adds 2000 coins.
    /// </summary>
    public void ShowAdvertisement2()
    {
        if (!isConnected)
        {
            ErrorObj.SetActive(true);
        }
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var showOptions = new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("RewardedVideo", 2);
                        money = PlayerPrefs.GetInt("mainMoney");
                        money += 2000;
                        PlayerPrefs.SetInt("mainMoney", money);
                        moneyString = money.ToString("n0");
                        moneyText.text = moneyString;
                        ShowAd2.transform.localScale -= new Vector3(0, 0.1f, 0);
                        setSizeAndBlack();
                        ErrorObj.SetActive(false);
                    }
                    else if (result == ShowResult.Failed)
                    {
                        ErrorObj.SetActive(true);
                    }
                }
            };
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }
    /// <summary>
    /// Same flow: step becomes 3 and 2000 coins are added.
    /// </summary>
    public void ShowAdvertisement3()
    {
        if (!isConnected)
        {
            ErrorObj.SetActive(true);
        }
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var showOptions = new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("RewardedVideo", 3);
                        money = PlayerPrefs.GetInt("mainMoney");
                        money += 2000;
                        PlayerPrefs.SetInt("mainMoney", money);
                        moneyString = money.ToString("n0");
                        moneyText.text = moneyString;
                        ShowAd3.transform.localScale -= new Vector3(0, 0.1f, 0);
                        setSizeAndBlack();
                        ErrorObj.SetActive(false);
                    }
                    else if (result == ShowResult.Failed)
                    {
                        ErrorObj.SetActive(true);
                    }
                }
            };
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }
    /// <summary>
    /// Same flow: step becomes 4 and 3000 coins are added.
    /// </summary>
    public void ShowAdvertisement4()
    {
        if (!isConnected)
        {
            ErrorObj.SetActive(true);
        }
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var showOptions = new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("RewardedVideo", 4);
                        money = PlayerPrefs.GetInt("mainMoney");
                        money += 3000;
                        PlayerPrefs.SetInt("mainMoney", money);
                        moneyString = money.ToString("n0");
                        moneyText.text = moneyString;
                        ShowAd4.transform.localScale -= new Vector3(0, 0.1f, 0);
                        setSizeAndBlack();
                        ErrorObj.SetActive(false);
                    }
                    else if (result == ShowResult.Failed)
                    {
                        ErrorObj.SetActive(true);
                    }
                }
            };
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }
    /// <summary>
    /// Last ad: step becomes 5, 4000 coins are added, the completion time is saved and TimeToAds is
    /// shown; the whole ladder pays 12000 coins in total.
    /// </summary>
    public void ShowAdvertisement5()
    {
        if (!isConnected)
        {
            ErrorObj.SetActive(true);
        }
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var showOptions = new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                    {
                        // Stores the local time as the text of DateTime.ToBinary, which
                        // DateTime.FromBinary can turn back into a date; this class only writes
                        // it.
                        PlayerPrefs.SetString("sysString", DateTime.Now.ToBinary().ToString());
                        PlayerPrefs.SetInt("RewardedVideo", 5);
                        money = PlayerPrefs.GetInt("mainMoney");
                        money += 4000;
                        PlayerPrefs.SetInt("mainMoney", money);
                        moneyString = money.ToString("n0");
                        moneyText.text = moneyString;
                        ShowAd5.transform.localScale -= new Vector3(0, 0.1f, 0);
                        // With step 5 saved, this disables and covers all five buttons.
                        setSizeAndBlack();
                        TimeToAds.SetActive(true);
                        ErrorObj.SetActive(false);
                    }
                    else if (result == ShowResult.Failed)
                    {
                        ErrorObj.SetActive(true);
                    }
                }
            };
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }

    /// <summary>
    /// This method and the next open fixed external pages through the platform's default URL
    /// handler.
    /// </summary>
    public void open7nap()
    {
        Application.OpenURL("https://soundcloud.com/artist-one");
    }

    public void openParisSolemn()
    {
        Application.OpenURL("https://soundcloud.com/artist-two");
    }
}
