/*
 * Drives the main menu's options, shop and social panels and keeps each setting in PlayerPrefs.
 * Awake reads the saved keys to label and colour every toggle button and reapplies the saved
 * graphics level; each toggle method then flips one key between 0 and 1 and updates its button to
 * match. The Enter methods hide the main menu pieces, show a blurred camera and a panel, and pause
 * time, while the Back methods undo that. The "tuningOrCar" key tells BackToMainIAP which panel
 * opened the coin shop.
 */
using UnityEngine;
using UnityEngine.UI;
using BeautifyEffect;

public class OptionsMenu : MonoBehaviour
{


    /// <summary>
    /// Scene objects wired up in the Inspector; the plain and "2" variants are hidden together on
    /// entering a panel, but only the "2" variants are shown again on return.
    /// </summary>
    public GameObject OptionsButton, OptionsButton2, mainMenu, mainMenu2, OptionsMenuObj, SideBlurredCam, BlurredCam, sideImage, sideImage2, Money, Money2, BuyCoinsMenu, BuyTuningMenu, buyTyreMenu, BuyMenu, BuyColorMenu, SocialMediaMenu, LikeButton2_2, cam_fg;

    public GameObject CCButton;
    public Text CCButtonText;
    public GameObject RRButton;
    public Text RRButtonText;
    public GameObject MBButton;
    public Text MBButtonText;
    public GameObject StyleButton;
    public Text StyleButtonText;
    public GameObject warning;
    public GameObject particles;
    public GameObject DSButton;
    public Text DSButtonText;

    public Text controllButText, unitButtText;
    public GameObject vignetteButton;
    public Text vignetteButtonText;
    public GameObject buyHelmetMenu;
    public GameObject creditsMenu;
    public GameObject repairMenu;
    public GameObject cabalaMenu;

    /// <summary>
    /// Semi-transparent green and red tints, with alpha about 0.39, mark a toggle as on or off.
    /// </summary>
    Color colorGreen = new Color(0f, 1f, 0f, 0.388f), colorRed = new Color(1f, 0f, 0f, 0.388f);

    /// <summary>
    /// A missing key reads as 0, so a first launch shows every toggle as off, TILT, KPH and
    /// SIMULATION. Most checks test 0 and 1 separately, so any other stored value leaves that label
    /// as set in the scene.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetInt("isColorCorrection") == 1)
        {
            CCButtonText.text = "ON";
            CCButton.GetComponent<Image>().color = colorGreen;
            // This flips the effect rather than setting it, so it ends up on only if it started
            // off.
            Beautify.instance.enabled = !Beautify.instance.enabled;
        }
        else if (PlayerPrefs.GetInt("isColorCorrection") == 0)
        {
            CCButtonText.text = "OFF";
            CCButton.GetComponent<Image>().color = colorRed;
        }
        // Unlike most toggles this uses a plain else, so any value other than 1 shows OFF.
        if (PlayerPrefs.GetInt("isRealtimeReflect") == 1)
        {
            RRButtonText.text = "ON";
            RRButton.GetComponent<Image>().color = colorGreen;
        }
        else
        {
            RRButtonText.text = "OFF";
            RRButton.GetComponent<Image>().color = colorRed;
        }
        if (PlayerPrefs.GetInt("isMotionBlur") == 1)
        {
            MBButtonText.text = "ON";
            MBButton.GetComponent<Image>().color = colorGreen;
        }
        else if (PlayerPrefs.GetInt("isMotionBlur") == 0)
        {
            MBButtonText.text = "OFF";
            MBButton.GetComponent<Image>().color = colorRed;
        }
        if (PlayerPrefs.GetInt("isShadowsEnabled") == 1)
        {
            DSButtonText.text = "ON";
            DSButton.GetComponent<Image>().color = colorGreen;
        }
        else if (PlayerPrefs.GetInt("isShadowsEnabled") == 0)
        {
            DSButtonText.text = "OFF";
            DSButton.GetComponent<Image>().color = colorRed;
        }
        if (PlayerPrefs.GetInt("tiltOrButton") == 1)
        {
            controllButText.text = "BUTTON";
        }
        else if (PlayerPrefs.GetInt("tiltOrButton") == 0)
        {
            controllButText.text = "TILT";
        }
        if (PlayerPrefs.GetInt("kph_Mph") == 1)
        {
            unitButtText.text = "MPH";
        }
        else if (PlayerPrefs.GetInt("kph_Mph") == 0)
        {
            unitButtText.text = "KPH";
        }
        // Any value other than 1 means simulation; the shorter word gets the larger font size.
        if (PlayerPrefs.GetInt("is_arcade") == 1)
        {
            StyleButtonText.text = "ARCADE";
            StyleButtonText.fontSize = 45;
        }
        else
        {
            StyleButtonText.text = "SIMULATION";
            StyleButtonText.fontSize = 35;
        }
        // Reapplies the saved level on every load; a missing key reads as 0.0 and selects the
        // lowest preset.
        setGraphics(PlayerPrefs.GetFloat("graphLevel"));

        // The vignette component on cam_fg is enabled or disabled directly to match the saved
        // flag.
        if (PlayerPrefs.GetInt("isVignette") == 1)
        {
            cam_fg.GetComponent<CC_FastVignette>().enabled = true;
            vignetteButton.GetComponent<Image>().color = colorGreen;
            vignetteButtonText.text = "ON";
        }
        else if (PlayerPrefs.GetInt("isVignette") == 0)
        {
            cam_fg.GetComponent<CC_FastVignette>().enabled = false;
            vignetteButton.GetComponent<Image>().color = colorRed;
            vignetteButtonText.text = "OFF";
        }
    }

    /// <summary>
    /// Pauses the game with timeScale 0 while the options panel is open.
    /// </summary>
    public void EnterOptions()
    {
        mainMenu.SetActive(false);
        mainMenu2.SetActive(false);
        SideBlurredCam.SetActive(false);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        OptionsButton.SetActive(false);
        OptionsButton2.SetActive(false);
        Money.SetActive(false);
        Money2.SetActive(false);
        BlurredCam.SetActive(true);
        OptionsMenuObj.SetActive(true);
        Time.timeScale = 0;
    }

    public void EnterCredits()
    {
        creditsMenu.SetActive(true);
        OptionsMenuObj.SetActive(false);
    }

    public void BackFromCredits()
    {
        creditsMenu.SetActive(false);
        OptionsMenuObj.SetActive(true);
    }

    /// <summary>
    /// Shows only the "2" variants of the main menu pieces and restores normal time.
    /// </summary>
    public void BackToMain()
    {
        OptionsMenuObj.SetActive(false);
        BlurredCam.SetActive(false);
        OptionsButton2.SetActive(true);
        // The side blur camera comes back only at the top graphics level, as setGraphics case 2
        // enables it. This compares the stored float exactly, so 2.5 counts as level 2 in
        // setGraphics but fails here.
        if (PlayerPrefs.GetFloat("graphLevel") == 2f)
        {
            SideBlurredCam.SetActive(true);
        }
        sideImage2.SetActive(true);
        Money2.SetActive(true);
        mainMenu2.SetActive(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Only stores the slider value; nothing in this class applies it to audio.
    /// </summary>
    public void GameMusicVol(float newValue)
    {
        PlayerPrefs.SetFloat("GameMusic", newValue);
    }

    /// <summary>
    /// Saves the raw float, then chooses a preset from its integer part, so 1.7 selects case 1.
    /// Values outside 0–2 are stored but change nothing.
    /// </summary>
    public void setGraphics(float newGraph)
    {
        PlayerPrefs.SetFloat("graphLevel", newGraph);

        switch ((int)newGraph)
        {
            case 0:
                // Levels are counted from the end of the quality list: 0 uses the third from last,
                // 1 the second from last and 2 the last.
                QualitySettings.SetQualityLevel(QualitySettings.names.Length - 3, true);
                particles.SetActive(false);
                SideBlurredCam.SetActive(false);
                if (Application.platform == RuntimePlatform.Android)
                {
                    // On Android the saved resolution is scaled down; 1920×1080 becomes 1280×720
                    // here and 1536×864 at level 1, while level 2 uses it unchanged.
                    Screen.SetResolution((int)(PlayerPrefs.GetInt("resolution_width") / 1.5), (int)(PlayerPrefs.GetInt("resolution_height") / 1.5), true);
                }
                break;
            case 1:
                QualitySettings.SetQualityLevel(QualitySettings.names.Length - 2, true);
                particles.SetActive(true);
                SideBlurredCam.SetActive(false);
                if (Application.platform == RuntimePlatform.Android)
                {
                    Screen.SetResolution((int)(PlayerPrefs.GetInt("resolution_width") / 1.25), (int)(PlayerPrefs.GetInt("resolution_height") / 1.25), true);
                }
                break;
            case 2:
                QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);
                particles.SetActive(true);
                SideBlurredCam.SetActive(true);
                if (Application.platform == RuntimePlatform.Android)
                {
                    Screen.SetResolution(PlayerPrefs.GetInt("resolution_width"), PlayerPrefs.GetInt("resolution_height"), true);
                }
                break;
        }
    }

    /// <summary>
    /// Switches between button and tilt controls; a stored value other than 0 or 1 leaves both the
    /// key and the label unchanged.
    /// </summary>
    public void setControl()
    {
        if (PlayerPrefs.GetInt("tiltOrButton") == 0)
        {
            PlayerPrefs.SetInt("tiltOrButton", 1);
            controllButText.text = "BUTTON";
        }
        else if (PlayerPrefs.GetInt("tiltOrButton") == 1)
        {
            PlayerPrefs.SetInt("tiltOrButton", 0);
            controllButText.text = "TILT";
        }
    }
    /// <summary>
    /// Switches the speed unit between KPH (0) and MPH (1) in the same way.
    /// </summary>
    public void kphOrMph()
    {
        if (PlayerPrefs.GetInt("kph_Mph") == 0)
        {
            PlayerPrefs.SetInt("kph_Mph", 1);
            unitButtText.text = "MPH";
        }
        else if (PlayerPrefs.GetInt("kph_Mph") == 1)
        {
            PlayerPrefs.SetInt("kph_Mph", 0);
            unitButtText.text = "KPH";
        }
    }

    public void SetVignette()
    {
        if (PlayerPrefs.GetInt("isVignette") == 0)
        {
            cam_fg.GetComponent<CC_FastVignette>().enabled = true;
            PlayerPrefs.SetInt("isVignette", 1);
            vignetteButton.GetComponent<Image>().color = colorGreen;
            vignetteButtonText.text = "ON";
        }
        else if (PlayerPrefs.GetInt("isVignette") == 1)
        {
            cam_fg.GetComponent<CC_FastVignette>().enabled = false;
            PlayerPrefs.SetInt("isVignette", 0);
            vignetteButton.GetComponent<Image>().color = colorRed;
            vignetteButtonText.text = "OFF";
        }
    }

    /// <summary>
    /// Both branches flip the effect instead of setting it, so the effect follows the saved flag
    /// only while the two start out in step.
    /// </summary>
    public void setColorCorrection2()
    {
        if (PlayerPrefs.GetInt("isColorCorrection") == 0)
        {
            Beautify.instance.enabled = !Beautify.instance.enabled;
            PlayerPrefs.SetInt("isColorCorrection", 1);
            CCButtonText.text = "ON";
            CCButton.GetComponent<Image>().color = colorGreen;
        }
        else if (PlayerPrefs.GetInt("isColorCorrection") == 1)
        {
            Beautify.instance.enabled = !Beautify.instance.enabled;
            PlayerPrefs.SetInt("isColorCorrection", 0);
            CCButtonText.text = "OFF";
            CCButton.GetComponent<Image>().color = colorRed;
        }
    }

    /// <summary>
    /// Dismisses the notice that setMotionBlur shows.
    /// </summary>
    public void closeWarning()
    {
        warning.SetActive(false);
    }

    public void setRealtimeReflection()
    {
        if (PlayerPrefs.GetInt("isRealtimeReflect") == 0)
        {
            PlayerPrefs.SetInt("isRealtimeReflect", 1);
            RRButtonText.text = "ON";
            RRButton.GetComponent<Image>().color = colorGreen;
        }
        else if (PlayerPrefs.GetInt("isRealtimeReflect") == 1)
        {
            PlayerPrefs.SetInt("isRealtimeReflect", 0);
            RRButtonText.text = "OFF";
            RRButton.GetComponent<Image>().color = colorRed;
        }
    }

    /// <summary>
    /// Turning motion blur on also opens the warning panel; turning it off does not.
    /// </summary>
    public void setMotionBlur()
    {
        if (PlayerPrefs.GetInt("isMotionBlur") == 0)
        {
            PlayerPrefs.SetInt("isMotionBlur", 1);
            MBButtonText.text = "ON";
            MBButton.GetComponent<Image>().color = colorGreen;
            warning.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("isMotionBlur") == 1)
        {
            PlayerPrefs.SetInt("isMotionBlur", 0);
            MBButtonText.text = "OFF";
            MBButton.GetComponent<Image>().color = colorRed;
        }
    }

    public void setDynamicShadow()
    {
        if (PlayerPrefs.GetInt("isShadowsEnabled") == 0)
        {
            PlayerPrefs.SetInt("isShadowsEnabled", 1);
            DSButtonText.text = "ON";
            DSButton.GetComponent<Image>().color = colorGreen;
        }
        else if (PlayerPrefs.GetInt("isShadowsEnabled") == 1)
        {
            PlayerPrefs.SetInt("isShadowsEnabled", 0);
            DSButtonText.text = "OFF";
            DSButton.GetComponent<Image>().color = colorRed;
        }
    }

    /// <summary>
    /// Same hiding and pausing as EnterOptions, but it opens the coin shop and sets "tuningOrCar"
    /// to 0 so the way back leads to the main menu.
    /// </summary>
    public void EnterIAP()
    {
        mainMenu.SetActive(false);
        mainMenu2.SetActive(false);
        SideBlurredCam.SetActive(false);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        OptionsButton.SetActive(false);
        OptionsButton2.SetActive(false);
        Money.SetActive(false);
        Money2.SetActive(false);
        BlurredCam.SetActive(true);
        BuyCoinsMenu.SetActive(true);
        PlayerPrefs.SetInt("tuningOrCar", 0);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reads "tuningOrCar" to decide where closing the coin shop goes; 0 restores the main menu and
    /// normal time.
    /// </summary>
    public void BackToMainIAP()
    {
        if (PlayerPrefs.GetInt("tuningOrCar") == 0)
        {
            BuyCoinsMenu.SetActive(false);
            BlurredCam.SetActive(false);
            OptionsButton2.SetActive(true);

            if (PlayerPrefs.GetFloat("graphLevel") == 2f)
            {
                SideBlurredCam.SetActive(true);
            }
            sideImage2.SetActive(true);
            Money2.SetActive(true);
            mainMenu2.SetActive(true);
            Time.timeScale = 1f;
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 1)
        {
            // Values 1 to 7 reopen the panel that led here and leave Time.timeScale untouched, so
            // the game stays paused; any other value does nothing.
            BuyCoinsMenu.SetActive(false);
            BuyTuningMenu.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 2)
        {
            BuyCoinsMenu.SetActive(false);
            BuyMenu.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 3)
        {
            BuyCoinsMenu.SetActive(false);
            BuyColorMenu.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 4)
        {
            BuyCoinsMenu.SetActive(false);
            buyTyreMenu.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 5)
        {
            BuyCoinsMenu.SetActive(false);
            buyHelmetMenu.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 6)
        {
            BuyCoinsMenu.SetActive(false);
            repairMenu.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("tuningOrCar") == 7)
        {
            BuyCoinsMenu.SetActive(false);
            cabalaMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the social media panel with the same hiding and pausing as EnterOptions.
    /// </summary>
    public void EnterSocialM()
    {
        mainMenu.SetActive(false);
        mainMenu2.SetActive(false);
        SideBlurredCam.SetActive(false);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        OptionsButton.SetActive(false);
        OptionsButton2.SetActive(false);
        Money.SetActive(false);
        Money2.SetActive(false);
        BlurredCam.SetActive(true);
        SocialMediaMenu.SetActive(true);
        Time.timeScale = 0;
    }

    public void BackFromSocial()
    {
        SocialMediaMenu.SetActive(false);
        BlurredCam.SetActive(false);
        OptionsButton2.SetActive(true);

        if (PlayerPrefs.GetFloat("graphLevel") == 2f)
        {
            SideBlurredCam.SetActive(true);
        }
        sideImage2.SetActive(true);
        Money2.SetActive(true);
        mainMenu2.SetActive(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Saves that the page was liked and hides the like button, then returns to the main menu the
    /// same way BackFromSocial does.
    /// </summary>
    public void LikeFBPage()
    {
        PlayerPrefs.SetInt("isFBliked", 1);
        LikeButton2_2.SetActive(false);
        SocialMediaMenu.SetActive(false);
        BlurredCam.SetActive(false);
        OptionsButton2.SetActive(true);

        if (PlayerPrefs.GetFloat("graphLevel") == 2f)
        {
            SideBlurredCam.SetActive(true);
        }
        sideImage2.SetActive(true);
        Money2.SetActive(true);
        mainMenu2.SetActive(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Any value other than 1, including a missing key, switches to arcade.
    /// </summary>
    public void setArcadeOrSimulation()
    {
        if (PlayerPrefs.GetInt("is_arcade") == 1)
        {
            PlayerPrefs.SetInt("is_arcade", 0);
            StyleButtonText.text = "SIMULATION";
            StyleButtonText.fontSize = 35;
        }
        else
        {
            PlayerPrefs.SetInt("is_arcade", 1);
            StyleButtonText.text = "ARCADE";
            StyleButtonText.fontSize = 45;
        }
    }
}
