/*
 * Restores a race scene's saved settings and drives its pause menu, using PlayerPrefs as the only
 * persistent store. Awake reads each stored option, sets the matching effect and the label and
 * tint of its toggle button, then repaints the shared car materials with their saved body and
 * specular colours. Start finds scene objects by name or tag, applies the graphics level, and runs
 * a pause-then-resume cycle so the HUD begins in its playing state. The public methods are UI
 * callbacks: each toggle reads its stored 0/1 value, flips it, and updates the effect and button
 * together, while the pause methods show and hide panels and switch time scale, audio and cameras.
 */
using UnityEngine;
using UnityEngine.UI;
using DitzelGames.FastIK;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
using BeautifyEffect;


public class ColorSetter : MonoBehaviour {

  /// <summary>
  /// Must carry an AudioSource, because GameMusicVol sets its volume directly.
  /// </summary>
  public GameObject musicObj;
  public GameObject MainCamera;

  //car materials
  public Material vftsVerseny;
  public Material volga;
  public Material warnyu;
  public Material melkus;
  public Material gombos;
  public Material rapid;
  public Material zaporo;
  public Material zasta;
  public Material t800rs;
  public Material kombiTrabi;
  public Material dacia;
  public Material kispolak;
  public Material donkey;
  public Material favorit;

  //colors
  Color color1 = new Color(0.0313f, 0.2f, 0.59607f, 1.0f);
  Color color2 = new Color(0.2627f, 0.0f, 0.0f, 1.0f);
  Color color3 = new Color(0.5725f, 0.0f, 0.0f, 1.0f);
  Color color4 = new Color(0.596f, 0.3921f, 0.0313f, 1.0f);
  Color color5 = new Color(0.5411f, 0.596f, 0.0313f, 1.0f);
  Color color6 = new Color(0.0f, 0.4117f, 0.1568f, 1.0f);
  Color color7 = new Color(0.3f, 0.4549f, 0.0784f, 1.0f);
  Color color8 = new Color(0.63f, 0.63f, 0.63f, 1.0f);
  Color color9 = new Color(0.3f, 0.3f, 0.3f, 1.0f);
  Color color10 = new Color(0.0f, 0.0f, 0.0f, 1.0f);
  Color color11 = new Color(0.1732f, 0.498f, 0.7059f, 1.0f);
  Color color12 = new Color(0.4588f, 0.0235f, 0.7254f, 1.0f);
  Color color13 = new Color(0.8196f, 0.0235f, 0.5921f, 1.0f);
  Color color14 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
  Color color15 = new Color(1.0f, 1.0f, 0.0f, 1.0f);

  /// <summary>
  /// Half-transparent tints (alpha 0.388) for toggle buttons: green when the option is ON, red when
  /// it is OFF.
  /// </summary>
  Color colorGreen = new Color(0f, 1f, 0f, 0.388f);
  Color colorRed = new Color(1f, 0f, 0f, 0.388f);
  /// <summary>
  /// whichColor, whichSpecColor and car act as hidden arguments to SetColor2, set_color_2 and
  /// SetSpecColor, so all three must be assigned before those calls run.
  /// </summary>
  private int whichColor;
  private int whichSpecColor;
  /// <summary>
  /// Car index 0 to 13, in the same order as the material fields above: 0 selects vftsVerseny and
  /// 13 selects favorit.
  /// </summary>
  private int car;
  public GameObject CCButton; 
  public Text CCButtonText;

  public GameObject RRButton;
  public Text RRButtonText;

  public GameObject MBButton;
  public Text MBButtonText;

  public GameObject DSButton;
  public Text DSButtonText;

  public Text controllButText;
  public Text unitButtText;
  public GameObject warning;

  public Light mainLight;
  public Slider gameSoundSlider;
  public Slider graphLevelSlider;

  public GameObject UI;
  public GameObject pause;
  public GameObject PauseMain;
  public GameObject Options;
  public GameObject PhotoButton;
  public GameObject ChangeCameraButton;
  public GameObject kph_time_etc;

  public GameObject isRetire;
  public GameObject isRestart;
  public GameObject restartButton;
  public GameObject disabledRestart;

  public GameObject roomInfoMP;

  private Transform dash;
  /// <summary>
  /// Found in Start, so kphOrMph works only after Start has run.
  /// </summary>
  private DashBoard dashboard;

  /// <summary>
  /// The first object tagged Car, found in Start. The pause methods and setRealtimeReflection use
  /// it, so they also need Start to have run.
  /// </summary>
  private GameObject usedCar;

  private GameObject CameraMAP;

  /// <summary>
  /// Objects tagged BlobShadow. Start turns them off at graphics level 0 and on at levels 1 and 2.
  /// </summary>
  private GameObject[] blobShadows;

  private GameObject[] cars;

  public GameObject vignetteButton;
  public Text vignetteButtonText;

  public GameObject pauseCamera;

  /// <summary>
  /// Runs before Start, so it can only touch inspector references and the shared materials. Each
  /// option key is compared with 0 or 1, and a missing key reads as 0.
  /// </summary>
  void Awake()
  {
    // The sliders start at the stored values. A missing key reads as 0, so music and graphics
    // default to their lowest settings.
    gameSoundSlider.value = PlayerPrefs.GetFloat("GameMusic");
    graphLevelSlider.value = PlayerPrefs.GetFloat("graphLevel");
    // Replaces the inspector reference with a lookup by name, which only finds the button while it
    // is active. That is why the lookup runs here, before OpenPauseMenu hides it.
    ChangeCameraButton = GameObject.Find("ChangeCameraButton");
    // Any stored volume above zero enables the music object. GameMusicVol uses a threshold of 0.1
    // instead: a stored 0.05 turns music on here, but the same slider value turns it off there.
    if (PlayerPrefs.GetFloat("GameMusic") > 0)
    {
      musicObj.SetActive(true);
    }

    // When the stored value is 1, this flips the enabled state of the global Beautify instance
    // instead of setting it. When the value is 0, only the button changes.
    if (PlayerPrefs.GetInt("isColorCorrection") == 1)
    {
      CCButtonText.text = "ON";
      BeautifyEffect.Beautify.instance.enabled = !BeautifyEffect.Beautify.instance.enabled;
      CCButton.GetComponent<Image>().color = colorGreen;
    }else if (PlayerPrefs.GetInt("isColorCorrection") == 0)
    {
      CCButtonText.text = "OFF";
      CCButton.GetComponent<Image>().color = colorRed;
    }

    // Vignette is the only option here that sets its component explicitly in both branches, so the
    // camera effect always matches the stored value.
    if (PlayerPrefs.GetInt("isVignette") == 1)
    {
      MainCamera.GetComponent<CC_FastVignette>().enabled = true;
      vignetteButton.GetComponent<Image>().color = colorGreen;
      vignetteButtonText.text = "ON";
    }else if (PlayerPrefs.GetInt("isVignette") == 0)
    {
      MainCamera.GetComponent<CC_FastVignette>().enabled = false;
      vignetteButton.GetComponent<Image>().color = colorRed;
      vignetteButtonText.text = "OFF";
    }

    // Any value other than 1, including a missing key, shows OFF. Awake does not touch the car's
    // reflection component here.
    if (PlayerPrefs.GetInt("isRealtimeReflect") == 1)
    {
      RRButtonText.text = "ON";
      RRButton.GetComponent<Image>().color = colorGreen;
    }
    else {
      RRButtonText.text = "OFF";
      RRButton.GetComponent<Image>().color = colorRed;
    }

    // The stored value drives only the button here. Per-car shadow projectors are switched in
    // setDynamicShadow.
    if (PlayerPrefs.GetInt("isShadowsEnabled") == 1)
    {
      DSButtonText.text = "ON";
      DSButton.GetComponent<Image>().color = colorGreen;
    }else if (PlayerPrefs.GetInt("isShadowsEnabled") == 0){
      mainLight.shadows = LightShadows.None;
      DSButtonText.text = "OFF";
      DSButton.GetComponent<Image>().color = colorRed;
    }
    // Whatever the stored shadow choice, the main light starts with shadows off.
    mainLight.shadows = LightShadows.None;

    if (PlayerPrefs.GetInt("tiltOrButton") == 1)
    {
      controllButText.text = "BUTTON";
    }else if (PlayerPrefs.GetInt("tiltOrButton") == 0)
    {
      controllButText.text = "TILT";
    }

    if (PlayerPrefs.GetInt("kph_Mph") == 1)
    {
      unitButtText.text = "MPH";
    }else if (PlayerPrefs.GetInt("kph_Mph") == 0)
    {
      unitButtText.text = "KPH";
    }


    // Repeats the same three steps for each car: select the index, load its two stored colour
    // choices, then repaint its body and specular colour. A choice of 0 (a missing key) leaves
    // that material as it is.
    car = 0;
    whichColor = PlayerPrefs.GetInt("VftsColor");
    whichSpecColor = PlayerPrefs.GetInt("VftsSpecColor");
    SetColor2();
    SetSpecColor();

    car = 1;
    whichColor = PlayerPrefs.GetInt("VolgaColor");
    whichSpecColor = PlayerPrefs.GetInt("VolgaSpecColor");
    SetColor2();
    SetSpecColor();

    car = 2;
    whichColor = PlayerPrefs.GetInt("WarnyuColor");
    whichSpecColor = PlayerPrefs.GetInt("WarnyuSpecColor");
    SetColor2();
    SetSpecColor();

    car = 3;
    whichColor = PlayerPrefs.GetInt("melkusColor");
    whichSpecColor = PlayerPrefs.GetInt("melkusSpecColor");
    SetColor2();
    SetSpecColor();

    car = 4;
    whichColor = PlayerPrefs.GetInt("GombszemuColor");
    whichSpecColor = PlayerPrefs.GetInt("GombszemuSpecColor");
    SetColor2();
    SetSpecColor();

    car = 5;
    whichColor = PlayerPrefs.GetInt("RapidColor");
    whichSpecColor = PlayerPrefs.GetInt("RapidSpecColor");
    SetColor2();
    SetSpecColor();

    car = 6;
    whichColor = PlayerPrefs.GetInt("ZapiColor");
    whichSpecColor = PlayerPrefs.GetInt("ZapiSpecColor");
    SetColor2();
    SetSpecColor();

    car = 7;
    whichColor = PlayerPrefs.GetInt("ZastaColor");
    whichSpecColor = PlayerPrefs.GetInt("ZastaSpecColor");
    SetColor2();
    SetSpecColor();

    car = 8;
    whichColor = PlayerPrefs.GetInt("T800Color");
    whichSpecColor = PlayerPrefs.GetInt("T800SpecColor");
    SetColor2();
    SetSpecColor();

    car = 9;
    whichColor = PlayerPrefs.GetInt("KTrabiColor");
    whichSpecColor = PlayerPrefs.GetInt("KTrabiSpecColor");
    SetColor2();
    SetSpecColor();

    car = 10;
    whichColor = PlayerPrefs.GetInt("DaciaColor");
    whichSpecColor = PlayerPrefs.GetInt("DaciaSpecColor");
    SetColor2();
    SetSpecColor();

    car = 11;
    whichColor = PlayerPrefs.GetInt("KispolakColor");
    whichSpecColor = PlayerPrefs.GetInt("KispolakSpecColor");
    SetColor2();
    SetSpecColor();

    car = 12;
    whichColor = PlayerPrefs.GetInt("DonkeyColor");
    whichSpecColor = PlayerPrefs.GetInt("DonkeySpecColor");
    SetColor2();
    SetSpecColor();

    car = 13;
    whichColor = PlayerPrefs.GetInt("FavoritColor");
    whichSpecColor = PlayerPrefs.GetInt("FavoritSpecColor");
    SetColor2();
    SetSpecColor();

    // In multiplayer the restart button stops responding, and a placeholder object is shown in its
    // place.
    if (PlayerPrefs.GetInt("isMultiPlayer") == 1)
    {
      restartButton.GetComponent<Button>().enabled = false;
      disabledRestart.SetActive(true);
    }
  }

  /// <summary>
  /// Runs after every Awake, when the scene objects it looks up by name and tag exist and are still
  /// active.
  /// </summary>
  void Start()
  {
    usedCar = GameObject.FindGameObjectWithTag("Car");
    dash = GameObject.Find("DashBoard").transform;
    dashboard = dash.GetComponent<DashBoard>();

    CameraMAP = GameObject.Find("CameraMAP");

    // Overrides the inspector reference with the active object named UI. This must happen before
    // OpenPauseMenu deactivates it, because Find cannot see inactive objects.
    UI = GameObject.Find("UI");

    blobShadows = GameObject.FindGameObjectsWithTag("BlobShadow");

    // The float level is truncated to an int. Levels 0, 1 and 2 pick the last three quality
    // presets, and any other value changes nothing.
    switch ((int)PlayerPrefs.GetFloat("graphLevel"))
    {
      case 0:
        GameObject.Find("CameraReflect").GetComponent<SunShafts>().enabled = false;
        // Picks the quality level counted from the end of the names list. With 6 presets, level 0
        // picks index 3, level 1 picks index 4 and level 2 picks index 5.
        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 3, true);
        if (blobShadows != null)
        {
          for(int i=0; i < blobShadows.Length; i++)
          {
            blobShadows[i].SetActive(false);
          }
        }
        break;
      case 1:
        GameObject.Find("CameraReflect").GetComponent<SunShafts>().enabled = false;
        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 2, true);

        if (blobShadows != null)
        {
          for (int i = 0; i < blobShadows.Length; i++)
          {
            blobShadows[i].SetActive(true);
          }
        }

        break;
      case 2:
        GameObject.Find("CameraReflect").GetComponent<SunShafts>().enabled = true;
        QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1, true);

        if (blobShadows != null)
        {
          for (int i = 0; i < blobShadows.Length; i++)
          {
            blobShadows[i].SetActive(true);
          }
        }

        break;
    }

    // Pausing then resuming puts every panel, camera and HUD element into its playing state. In
    // single player it leaves isTimeBack at 0 and timeScale at 1. It also leaves isToMenu at 1
    // whenever the pause branch ran.
    OpenPauseMenu();
    Continoue();
  }
  //Set game music volume
  public void GameMusicVol(float newValue)
  {
    // Stores the raw slider value first, so Awake restores it on the next load.
    PlayerPrefs.SetFloat("GameMusic", newValue);
    musicObj.GetComponent<AudioSource>().volume = newValue;
    // The music object is active only above 0.1. For example, 0.08 stores and applies the volume
    // but then deactivates the player.
    if (newValue > 0.1f)
    {
      musicObj.SetActive(true);
    }else
    {
      musicObj.SetActive(false);
    }
  }

  /// <summary>
  /// Only stores the level. The quality preset, sun shafts and blob shadows change the next time
  /// Start runs, which means on a scene load.
  /// </summary>
  public void setGraphics(float newGraph)
  {
   
    PlayerPrefs.SetFloat("graphLevel", newGraph);
  }

  /// <summary>
  /// Like the other toggles, this reads the stored flag, writes its opposite, and updates the
  /// effect, label and tint together. A stored value other than 0 or 1 makes the call do nothing.
  /// </summary>
  public void SetVignette()
  {
    if (PlayerPrefs.GetInt("isVignette") == 0)
    {
      MainCamera.GetComponent<CC_FastVignette>().enabled = true;
      PlayerPrefs.SetInt("isVignette", 1);
      vignetteButton.GetComponent<Image>().color = colorGreen;
      vignetteButtonText.text = "ON";
    }
    else if (PlayerPrefs.GetInt("isVignette") == 1)
    {
      MainCamera.GetComponent<CC_FastVignette>().enabled = false;
      PlayerPrefs.SetInt("isVignette", 0);
      vignetteButton.GetComponent<Image>().color = colorRed;
      vignetteButtonText.text = "OFF";
    }
  }

  //Set the controlls (tilt or button)
  public void setControl()
  {
    // Only the stored flag and label change here. Steering input is expected to read tiltOrButton
    // elsewhere.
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
  /// Switches the dashboard's unit and its speed multiplier at once.
  /// </summary>
  public void kphOrMph()
  {
    if (PlayerPrefs.GetInt("kph_Mph") == 0)
    {
      PlayerPrefs.SetInt("kph_Mph", 1);
      dashboard.digitalSpeedoUnit = DashBoard.Unit.Mph;
      // 2.237 and 3.6 are the metres-per-second to mph and km/h ratios: 1 m/s is about 2.237 mph
      // and exactly 3.6 km/h.
      dashboard.factor = 2.237f;
      dashboard.kph_mph.text = "Mph";
      unitButtText.text = "MPH";
    }
    else if (PlayerPrefs.GetInt("kph_Mph") == 1)
    {
      PlayerPrefs.SetInt("kph_Mph", 0);
      dashboard.digitalSpeedoUnit = DashBoard.Unit.Kmh;
      dashboard.factor = 3.6f;
      dashboard.kph_mph.text = "Kph";
      unitButtText.text = "KPH";
    }
  }

  //Set the Color Colrrection
  public void setColorCorrection2()
  {
    // Enables or disables the Beautify component on MainCamera. Awake instead acts on
    // Beautify.instance.
    if (PlayerPrefs.GetInt("isColorCorrection") == 0)
    {
      MainCamera.GetComponent<Beautify>().enabled = true;
      PlayerPrefs.SetInt("isColorCorrection", 1);
      CCButtonText.text = "ON";
      CCButton.GetComponent<Image>().color = colorGreen;

    }
    else if (PlayerPrefs.GetInt("isColorCorrection") == 1)
    {
      MainCamera.GetComponent<Beautify>().enabled = false;
      PlayerPrefs.SetInt("isColorCorrection", 0);
      CCButtonText.text = "OFF";
      CCButton.GetComponent<Image>().color = colorRed;

    }
  }

  //Close the pop up window
  public void closeWarning()
  {
    warning.SetActive(false);
  }

  //Turn on and off the Realtime Reflection
  public void setRealtimeReflection()
  {
    // Requires usedCar to have a RealtimeCarReflection in its children.
    if (PlayerPrefs.GetInt("isRealtimeReflect") == 0)
    {
      PlayerPrefs.SetInt("isRealtimeReflect", 1);
      RRButtonText.text = "ON";
      RRButton.GetComponent<Image>().color = colorGreen;
      usedCar.GetComponentInChildren<RealtimeCarReflection>().enabled = true;
    }
    else if (PlayerPrefs.GetInt("isRealtimeReflect") == 1)
    {
      PlayerPrefs.SetInt("isRealtimeReflect", 0);
      RRButtonText.text = "OFF";
      RRButton.GetComponent<Image>().color = colorRed;
      // Restores the original cubemap before disabling, so the car does not keep the last captured
      // reflection.
      usedCar.GetComponentInChildren<RealtimeCarReflection>().SetOriginalCubemap();
      usedCar.GetComponentInChildren<RealtimeCarReflection>().enabled = false;
    }

  }

  /// <summary>
  /// Calls setRealtimeReflection, so this toggles the stored reflection flag and the RR button, not
  /// MBButton.
  /// </summary>
  public void setMotionBlur()
  {
    setRealtimeReflection();
  }

  //Change the dynamic shadows
  public void setDynamicShadow()
  {
    // Looks up all cars on every call, so cars spawned after Start are included. Each Car-tagged
    // object needs a CarParticle with its projector assigned.
    cars = GameObject.FindGameObjectsWithTag("Car");
    if (PlayerPrefs.GetInt("isShadowsEnabled") == 0)
    {

      for (int i = 0; i < cars.Length; i++)
      {
        // Turning shadows on only activates each car's projector. The main light's shadow mode is
        // left as it is.
        GameObject shadow = cars[i].GetComponent<CarParticle>().soft_shadow_projector;
        shadow.SetActive(true);
      }
      PlayerPrefs.SetInt("isShadowsEnabled", 1);
      DSButtonText.text = "ON";
      DSButton.GetComponent<Image>().color = colorGreen;
    }
    else if (PlayerPrefs.GetInt("isShadowsEnabled") == 1)
    {
      for (int i = 0; i < cars.Length; i++)
      {
        GameObject shadow = cars[i].GetComponent<CarParticle>().soft_shadow_projector;
        shadow.SetActive(false);
      }

      mainLight.shadows = LightShadows.None;
      PlayerPrefs.SetInt("isShadowsEnabled", 0);
      DSButtonText.text = "OFF";
      DSButton.GetComponent<Image>().color = colorRed;



      // Also hides one more active object named SoftShadowProjector, if the scene has one.
      if (GameObject.Find("SoftShadowProjector") != null)
      {
        GameObject.Find("SoftShadowProjector").SetActive(false);
      }
    }
  }

  //Pause-> Open setting
  public void openOptions()
  {
    // Shows the options panel and hides both confirmation dialogs and the multiplayer room info,
    // so only one overlay is visible.
    isRetire.SetActive(false);
    isRestart.SetActive(false);
    Options.SetActive(true);
    roomInfoMP.SetActive(false);
  }

  /// <summary>
  /// The pause menu also opens when the app loses focus, for example on mobile.
  /// </summary>
  void OnApplicationPause(bool paused)
  {
    if (paused)
    {
      OpenPauseMenu();
    }
  }

  /// <summary>
  /// Hides the driving HUD, disables car control, mutes all audio and swaps to the pause camera. It
  /// also sets isToMenu to 1.
  /// </summary>
  public void OpenPauseMenu()
  {
    // isTimeBack 2 marks a single-player pause that is already open, so a second call returns at
    // once. Continoue resets the flag to 0.
    if (PlayerPrefs.GetInt("isTimeBack") != 2)
    {
      usedCar.GetComponent<AxisCarController>().enabled = false;
      pause.SetActive(true);
      CameraMAP.SetActive(false);
      UI.SetActive(false);
      PhotoButton.SetActive(false);
      ChangeCameraButton.SetActive(false);
      kph_time_etc.SetActive(false);
      // AudioListener.volume is global, so this silences every sound until Continoue or a scene
      // load sets it back to 1.
      AudioListener.volume = 0;
      PlayerPrefs.SetInt("isToMenu", 1);
      MainCamera.GetComponent<Camera>().enabled = false;
      pauseCamera.SetActive(true);
      // Only single player freezes time and sets the guard flag. In multiplayer the game keeps
      // running, the room info is shown, and repeated calls re-run this block.
      if (PlayerPrefs.GetInt("isMultiPlayer") == 0)
      {
        PlayerPrefs.SetInt("isTimeBack", 2);
        Time.timeScale = 0;
      }
      else
      {
        roomInfoMP.SetActive(true);
      }
    }
  }

  //Pause-> back to game
  public void Continoue()
  {
	  	// Reverses everything OpenPauseMenu changed and also closes the options and confirmation
	  	// panels, so it is safe to call from any pause submenu.
	  	Options.SetActive(false);
	    isRetire.SetActive(false);
	    isRestart.SetActive(false);
	    CameraMAP.SetActive(true);
	    pause.SetActive(false);
	    UI.SetActive(true);
      MainCamera.GetComponent<Camera>().enabled = true;
      pauseCamera.SetActive(false);
	    PhotoButton.SetActive(true);
	    ChangeCameraButton.SetActive(true);
	    kph_time_etc.SetActive(true);
		  usedCar.GetComponent<AxisCarController>().enabled = true;
      AudioListener.volume = 1;
      // Clearing the flag lets the next OpenPauseMenu call act again.
      PlayerPrefs.SetInt("isTimeBack", 0);
      Time.timeScale = 1;
      roomInfoMP.SetActive(false);
  }

  //Pause-> restart yes stranka
  public void Restart()
  {
      // Shows the restart confirmation; isRestartYES or isRestartNO handles the answer.
      Options.SetActive(false);
      isRetire.SetActive(false);
      isRestart.SetActive(true);
  }

  //Pause-> options-> restart
  public void isRestartYES()
  {
    // Restores audio and time scale before loading, because both are global and would otherwise
    // stay at their paused values in the new scene.
    PlayerPrefs.SetInt("isToMenu", 0);
    AudioListener.volume = 1;
    Time.timeScale = 1;
    // Loads build index 2 with isToMenu set to 0. isRetireYES loads the same index with toLoad set
    // to 1 instead.
    SceneManager.LoadScene(2);
  }
  public void isRestartNO()
  {
    isRestart.SetActive(false);
  }

  //Pause-> options ->retire
  public void Retire()
  {
    Options.SetActive(false);
    isRestart.SetActive(false);
    isRetire.SetActive(true);
    roomInfoMP.SetActive(false);
  }

  public void isRetireYES()
  {
    // Leaves the network room and disconnects before the scene change. These calls run in single
    // player too.
    PhotonNetwork.LeaveRoom();
    PhotonNetwork.Disconnect();
    PlayerPrefs.SetInt("toLoad", 1);
    AudioListener.volume = 1;
    Time.timeScale = 1;
    SceneManager.LoadScene(2);
  }
  public void isRetireNO()
  {
    isRetire.SetActive(false);
    // Brings back the room panel that Retire hid, but only in multiplayer.
    if (PlayerPrefs.GetInt("isMultiPlayer") == 1)
    {
      roomInfoMP.SetActive(true);
    }
  }

  /// <summary>
  /// Maps the stored choice 1 to 14 onto the palette. Choices 1 to 8 and 10 use the field with the
  /// same number, and 11 to 14 use color12 to color15. Any other value, including 0, leaves the
  /// colour unchanged. Because the materials are shared, every renderer using them shows the
  /// change.
  /// </summary>
  private void set_color_2(Material mat)
  {
    switch (whichColor)
    {
      case 1:
        mat.color = color1;
        break;
      case 2:
        mat.color = color2;
        break;
      case 3:
        mat.color = color3;
        break;
      case 4:
        mat.color = color4;
        break;
      case 5:
        mat.color = color5;
        break;
      case 6:
        mat.color = color6;
        break;
      case 7:
        mat.color = color7;
        break;
      case 8:
        mat.color = color8;
        break;
      case 9:
        mat.color = color9;
        // Choice 9 gives color9, except for car 8 and car 9, which get color11 instead. For
        // example, car 9 with whichColor 9 ends up with color11.
        if (car == 9 || car == 8)
        {
          mat.color = color11;
        }
        break;
      case 10:
        mat.color = color10;
        break;
      case 11:
        mat.color = color12;
        break;
      case 12:
        mat.color = color13;
        break;
      case 13:
        mat.color = color14;
        break;
      case 14:
        mat.color = color15;
        break;
    }
  }

  /// <summary>
  /// Routes the current car index to its material and passes it to set_color_2. An index outside 0
  /// to 13 paints nothing.
  /// </summary>
  private void SetColor2()
  {
    switch (car)
    {
      case 0:
        set_color_2(vftsVerseny);
        break;
      case 1:
        set_color_2(volga);
        break;
      case 2:
        set_color_2(warnyu);
        break;
      case 3:
        set_color_2(melkus);
        break;
      case 4:
        set_color_2(gombos);
        break;
      case 5:
        set_color_2(rapid);
        break;
      case 6:
        set_color_2(zaporo);
        break;
      case 7:
        set_color_2(zasta);
        break;
      case 8:
        set_color_2(t800rs);
        break;
      case 9:
        set_color_2(kombiTrabi);
        break;
      case 10:
        set_color_2(dacia);
        break;
      case 11:
        set_color_2(kispolak);
        break;
      case 12:
        set_color_2(donkey);
        break;
      case 13:
        set_color_2(favorit);
        break;
    }
  }

  /// <summary>
  /// Sets the shader's _SpecCol property from the spec choice 1 to 10, using color1 to color10.
  /// Only car indices 0 to 10 have a branch, so cars 11, 12 and 13 keep their existing specular
  /// colour, and colours 11 to 15 are never used here.
  /// </summary>
  private void SetSpecColor()
  {
    // Each branch has the same shape and differs only in the material it writes to, so a new car
    // needs a new case here as well as in SetColor2.
    switch (car)
    {
      case 0:
        switch (whichSpecColor)
        {
          case 1:
            vftsVerseny.SetColor("_SpecCol", color1);
            break;
          case 2:
            vftsVerseny.SetColor("_SpecCol", color2);
            break;
          case 3:
            vftsVerseny.SetColor("_SpecCol", color3);
            break;
          case 4:
            vftsVerseny.SetColor("_SpecCol", color4);
            break;
          case 5:
            vftsVerseny.SetColor("_SpecCol", color5);
            break;
          case 6:
            vftsVerseny.SetColor("_SpecCol", color6);
            break;
          case 7:
            vftsVerseny.SetColor("_SpecCol", color7);
            break;
          case 8:
            vftsVerseny.SetColor("_SpecCol", color8);
            break;
          case 9:
            vftsVerseny.SetColor("_SpecCol", color9);
            break;
          case 10:
            vftsVerseny.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 1:
        switch (whichSpecColor)
        {
          case 1:
            volga.SetColor("_SpecCol", color1);
            break;
          case 2:
            volga.SetColor("_SpecCol", color2);
            break;
          case 3:
            volga.SetColor("_SpecCol", color3);
            break;
          case 4:
            volga.SetColor("_SpecCol", color4);
            break;
          case 5:
            volga.SetColor("_SpecCol", color5);
            break;
          case 6:
            volga.SetColor("_SpecCol", color6);
            break;
          case 7:
            volga.SetColor("_SpecCol", color7);
            break;
          case 8:
            volga.SetColor("_SpecCol", color8);
            break;
          case 9:
            volga.SetColor("_SpecCol", color9);
            break;
          case 10:
            volga.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 2:
        switch (whichSpecColor)
        {
          case 1:
            warnyu.SetColor("_SpecCol", color1);
            break;
          case 2:
            warnyu.SetColor("_SpecCol", color2);
            break;
          case 3:
            warnyu.SetColor("_SpecCol", color3);
            break;
          case 4:
            warnyu.SetColor("_SpecCol", color4);
            break;
          case 5:
            warnyu.SetColor("_SpecCol", color5);
            break;
          case 6:
            warnyu.SetColor("_SpecCol", color6);
            break;
          case 7:
            warnyu.SetColor("_SpecCol", color7);
            break;
          case 8:
            warnyu.SetColor("_SpecCol", color8);
            break;
          case 9:
            warnyu.SetColor("_SpecCol", color9);
            break;
          case 10:
            warnyu.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 3:
        switch (whichSpecColor)
        {
          case 1:
            melkus.SetColor("_SpecCol", color1);
            break;
          case 2:
            melkus.SetColor("_SpecCol", color2);
            break;
          case 3:
            melkus.SetColor("_SpecCol", color3);
            break;
          case 4:
            melkus.SetColor("_SpecCol", color4);
            break;
          case 5:
            melkus.SetColor("_SpecCol", color5);
            break;
          case 6:
            melkus.SetColor("_SpecCol", color6);
            break;
          case 7:
            melkus.SetColor("_SpecCol", color7);
            break;
          case 8:
            melkus.SetColor("_SpecCol", color8);
            break;
          case 9:
            melkus.SetColor("_SpecCol", color9);
            break;
          case 10:
            melkus.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 4:
        switch (whichSpecColor)
        {
          case 1:
            gombos.SetColor("_SpecCol", color1);
            break;
          case 2:
            gombos.SetColor("_SpecCol", color2);
            break;
          case 3:
            gombos.SetColor("_SpecCol", color3);
            break;
          case 4:
            gombos.SetColor("_SpecCol", color4);
            break;
          case 5:
            gombos.SetColor("_SpecCol", color5);
            break;
          case 6:
            gombos.SetColor("_SpecCol", color6);
            break;
          case 7:
            gombos.SetColor("_SpecCol", color7);
            break;
          case 8:
            gombos.SetColor("_SpecCol", color8);
            break;
          case 9:
            gombos.SetColor("_SpecCol", color9);
            break;
          case 10:
            gombos.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 5:
        switch (whichSpecColor)
        {
          case 1:
            rapid.SetColor("_SpecCol", color1);
            break;
          case 2:
            rapid.SetColor("_SpecCol", color2);
            break;
          case 3:
            rapid.SetColor("_SpecCol", color3);
            break;
          case 4:
            rapid.SetColor("_SpecCol", color4);
            break;
          case 5:
            rapid.SetColor("_SpecCol", color5);
            break;
          case 6:
            rapid.SetColor("_SpecCol", color6);
            break;
          case 7:
            rapid.SetColor("_SpecCol", color7);
            break;
          case 8:
            rapid.SetColor("_SpecCol", color8);
            break;
          case 9:
            rapid.SetColor("_SpecCol", color9);
            break;
          case 10:
            rapid.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 6:
        switch (whichSpecColor)
        {
          case 1:
            zaporo.SetColor("_SpecCol", color1);
            break;
          case 2:
            zaporo.SetColor("_SpecCol", color2);
            break;
          case 3:
            zaporo.SetColor("_SpecCol", color3);
            break;
          case 4:
            zaporo.SetColor("_SpecCol", color4);
            break;
          case 5:
            zaporo.SetColor("_SpecCol", color5);
            break;
          case 6:
            zaporo.SetColor("_SpecCol", color6);
            break;
          case 7:
            zaporo.SetColor("_SpecCol", color7);
            break;
          case 8:
            zaporo.SetColor("_SpecCol", color8);
            break;
          case 9:
            zaporo.SetColor("_SpecCol", color9);
            break;
          case 10:
            zaporo.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 7:
        switch (whichSpecColor)
        {
          case 1:
            zasta.SetColor("_SpecCol", color1);
            break;
          case 2:
            zasta.SetColor("_SpecCol", color2);
            break;
          case 3:
            zasta.SetColor("_SpecCol", color3);
            break;
          case 4:
            zasta.SetColor("_SpecCol", color4);
            break;
          case 5:
            zasta.SetColor("_SpecCol", color5);
            break;
          case 6:
            zasta.SetColor("_SpecCol", color6);
            break;
          case 7:
            zasta.SetColor("_SpecCol", color7);
            break;
          case 8:
            zasta.SetColor("_SpecCol", color8);
            break;
          case 9:
            zasta.SetColor("_SpecCol", color9);
            break;
          case 10:
            zasta.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 8:
        switch (whichSpecColor)
        {
          case 1:
            t800rs.SetColor("_SpecCol", color1);
            break;
          case 2:
            t800rs.SetColor("_SpecCol", color2);
            break;
          case 3:
            t800rs.SetColor("_SpecCol", color3);
            break;
          case 4:
            t800rs.SetColor("_SpecCol", color4);
            break;
          case 5:
            t800rs.SetColor("_SpecCol", color5);
            break;
          case 6:
            t800rs.SetColor("_SpecCol", color6);
            break;
          case 7:
            t800rs.SetColor("_SpecCol", color7);
            break;
          case 8:
            t800rs.SetColor("_SpecCol", color8);
            break;
          case 9:
            t800rs.SetColor("_SpecCol", color9);
            break;
          case 10:
            t800rs.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 9:
        switch (whichSpecColor)
        {
          case 1:
            kombiTrabi.SetColor("_SpecCol", color1);
            break;
          case 2:
            kombiTrabi.SetColor("_SpecCol", color2);
            break;
          case 3:
            kombiTrabi.SetColor("_SpecCol", color3);
            break;
          case 4:
            kombiTrabi.SetColor("_SpecCol", color4);
            break;
          case 5:
            kombiTrabi.SetColor("_SpecCol", color5);
            break;
          case 6:
            kombiTrabi.SetColor("_SpecCol", color6);
            break;
          case 7:
            kombiTrabi.SetColor("_SpecCol", color7);
            break;
          case 8:
            kombiTrabi.SetColor("_SpecCol", color8);
            break;
          case 9:
            kombiTrabi.SetColor("_SpecCol", color9);
            break;
          case 10:
            kombiTrabi.SetColor("_SpecCol", color10);
            break;
        }
        break;
      case 10:
        switch (whichSpecColor)
        {
          case 1:
            dacia.SetColor("_SpecCol", color1);
            break;
          case 2:
            dacia.SetColor("_SpecCol", color2);
            break;
          case 3:
            dacia.SetColor("_SpecCol", color3);
            break;
          case 4:
            dacia.SetColor("_SpecCol", color4);
            break;
          case 5:
            dacia.SetColor("_SpecCol", color5);
            break;
          case 6:
            dacia.SetColor("_SpecCol", color6);
            break;
          case 7:
            dacia.SetColor("_SpecCol", color7);
            break;
          case 8:
            dacia.SetColor("_SpecCol", color8);
            break;
          case 9:
            dacia.SetColor("_SpecCol", color9);
            break;
          case 10:
            dacia.SetColor("_SpecCol", color10);
            break;
        }
        break;
    }
  }
}
