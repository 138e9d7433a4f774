/*
 * Builds the race scene in code and drives its scripts through frames, SendMessage calls and their
 * public methods. Race() makes the objects that ColorSetter, DashBoard, NoSignal, CarParticle and
 * RealtimeCarReflection meet in a scene and runs an optional hook while the pause screen is still
 * inactive. Unless told not to, it then steps one frame, and its fields hold what each test
 * checks. PlayerPrefs carries state both ways: keys set before Race shape Awake and Start, and
 * keys read afterwards show what menu calls, collisions or frames saved. Smaller scripts such as
 * ShiftSetter, ShiftHand, RewindSound and PauseMenuScript are made alone with Make and Fill.
 */
using System;
using System.Linq;
using BeautifyEffect;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class InRaceTests : EngineTest
{
    /// <summary>
    /// Replaced by every call to Race; tests that never call Race leave it and the fields below
    /// null.
    /// </summary>
    ColorSetter cs;
    /// <summary>
    /// car and noSignal are made by Race; projector is the SoftShadowProjector object Race finds by
    /// name.
    /// </summary>
    GameObject car, projector, noSignal;

    /// <summary>
    /// Prefixes of each car's "Color" and "SpecColor" keys, in the same order as Mats, so index i
    /// in both arrays refers to the same car.
    /// </summary>
    static readonly string[] ColorKeys = { "Vfts", "Volga", "Warnyu", "melkus", "Gombszemu", "Rapid", "Zapi", "Zasta", "T800", "KTrabi", "Dacia", "Kispolak", "Donkey", "Favorit" };
    /// <summary>
    /// Expected colours by palette number. A stored value n normally shows as Palette[n]. Entry 0
    /// is clear, which the theory below uses as the colour a material keeps when its stored value
    /// is not applied.
    /// </summary>
    static readonly Color[] Palette = { Color.clear, new Color(0.0313f, 0.2f, 0.59607f), new Color(0.2627f, 0f, 0f), new Color(0.5725f, 0f, 0f),
        new Color(0.596f, 0.3921f, 0.0313f), new Color(0.5411f, 0.596f, 0.0313f), new Color(0f, 0.4117f, 0.1568f), new Color(0.3f, 0.4549f, 0.0784f),
        new Color(0.63f, 0.63f, 0.63f), new Color(0.3f, 0.3f, 0.3f), new Color(0f, 0f, 0f), new Color(0.1732f, 0.498f, 0.7059f),
        new Color(0.4588f, 0.0235f, 0.7254f), new Color(0.8196f, 0.0235f, 0.5921f), new Color(1f, 1f, 1f), new Color(1f, 1f, 0f) };

    /// <summary>
    /// Built again on every read, so it always lists the materials of the ColorSetter from the
    /// latest Race.
    /// </summary>
    Material[] Mats => new[] { cs.vftsVerseny, cs.volga, cs.warnyu, cs.melkus, cs.gombos, cs.rapid, cs.zaporo, cs.zasta, cs.t800rs, cs.kombiTrabi, cs.dacia, cs.kispolak, cs.donkey, cs.favorit };

    /// <summary>
    /// The race scene as it holds these scripts: the pause screen (ColorSetter) on the main camera, the reflect camera,
    /// the shadow projector, the dashboard, the no-signal screen and the player's car with a reflecting body. `before`
    /// sets what the scene hands in before Awake; Start runs on the first frame.
    /// </summary>
    void Race(Action<ColorSetter> before = null, bool start = true)
    {
        // These three exist as plain named objects before the pause screen is activated. The tests
        // reach the projector and CameraMAP by name.
        foreach (string n in new[] { "ChangeCameraButton", "CameraMAP", "SoftShadowProjector" }) Obj(n);
        projector = GameObject.Find("SoftShadowProjector");
        // The reflect camera carries SunShafts and CC_DoubleVision, which the graphics-level and
        // collision tests switch and read.
        Obj("CameraReflect", null, typeof(Camera), typeof(SunShafts), typeof(CC_DoubleVision));
        // Fill gives the dashboard fresh objects for its empty fields, among them the kph_mph text
        // that kphOrMph rewrites.
        Fill(Obj("DashBoard", null, typeof(DashBoard)).GetComponent<DashBoard>());
        // Make leaves the pause screen inactive. Its Awake therefore waits for the SetActive(true)
        // below, after the tag, camera effects, button images, music source and hook are in place.
        cs = Make<ColorSetter>("Camera Main");
        cs.tag = "MainCamera";
        cs.MainCamera = cs.gameObject;
        foreach (Type t in new[] { typeof(Camera), typeof(CC_FastVignette), typeof(Beautify), typeof(AmplifyMotionEffect) }) cs.gameObject.AddComponent(t);
        // Every settings button gets an Image, whose colour the toggles tint green or red.
        foreach (GameObject b in new[] { cs.CCButton, cs.RRButton, cs.DSButton, cs.vignetteButton }) b.AddComponent<Image>();
        cs.musicObj.AddComponent<AudioSource>();
        // The hook runs while the object is still inactive, so whatever it sets is what Awake
        // finds.
        before?.Invoke(cs);
        cs.gameObject.SetActive(true);
        noSignal = NoSignalScreen().gameObject;
        car = Make<CarParticle>("Car").gameObject;
        car.tag = "Car";
        car.AddComponent<MobileCarController>();
        car.AddComponent<Drivetrain>();
        // The body uses the vftsVerseny material, so the cubemap RealtimeCarReflection writes
        // lands on the material the reflection test reads.
        GameObject body = Obj("body", null, typeof(MeshRenderer));
        body.GetComponent<MeshRenderer>().material = cs.vftsVerseny;
        body.transform.SetParent(car.transform);
        body.AddComponent<RealtimeCarReflection>();
        car.SetActive(true);
        // With start false, no frame has run yet, so a test sees the state right after Awake and
        // before Start.
        if (start) Engine.Step();
    }

    /// <summary>
    /// The screen is left active, with its text, noise and image objects hidden and its AudioSource
    /// disabled. A later disable and enable then counts as a second enable.
    /// </summary>
    NoSignal NoSignalScreen()
    {
        var ns = Make<NoSignal>("NoSignal");
        ns.gameObject.AddComponent<AudioSource>().enabled = false;
        foreach (GameObject g in new[] { ns.noSignalText, ns.wreckedText, ns.noise, ns.noSignalImage }) g.SetActive(false);
        ns.gameObject.SetActive(true);
        return ns;
    }

    /// <summary>
    /// An active object holding a GUITexture, used for the touch buttons whose object or colour the
    /// scripts change.
    /// </summary>
    static GUITexture Tex(string name) => Obj(name, null, typeof(GUITexture)).GetComponent<GUITexture>();

    [Fact]
    public void AwakePaintsEveryCarWithItsSavedColourAndHighlightAndShowsTheSavedSettings()
    {
        // Car i gets palette number i + 1 and highlight number 3.
        for (int i = 0; i < 14; i++) { PlayerPrefs.SetInt(ColorKeys[i] + "Color", i + 1); PlayerPrefs.SetInt(ColorKeys[i] + "SpecColor", 3); }
        foreach (string k in new[] { "isColorCorrection", "isVignette", "isRealtimeReflect", "isShadowsEnabled", "tiltOrButton", "kph_Mph" }) PlayerPrefs.SetInt(k, 1);
        PlayerPrefs.SetFloat("GameMusic", 0.4f);
        // Beautify, the vignette and the music object start off, so the checks show Awake
        // switching each back on from the saved flags.
        Race(c => { c.GetComponent<Beautify>().enabled = false; c.GetComponent<CC_FastVignette>().enabled = false; c.musicObj.SetActive(false); }, false);

        // index 9 is color11 on car 8, indexes 11..14 take color12..color15
        int[] shown = { 1, 2, 3, 4, 5, 6, 7, 8, 11, 10, 12, 13, 14, 15 };
        // Only materials 0 to 10 get a _SpecCol; the last three are checked to have none at all.
        for (int i = 0; i < 14; i++)
        {
            Assert.Equal(Palette[shown[i]], Mats[i].color);
            Assert.Equal(i <= 10, Mats[i].IsSet("_SpecCol"));
            if (i <= 10) Assert.Equal(Palette[3], Mats[i].GetColor("_SpecCol"));
        }
        // With all six flags at 1, the four effects read ON, the control button reads BUTTON and
        // the unit button reads MPH.
        Assert.Equal(new[] { "ON", "ON", "ON", "ON", "BUTTON", "MPH" },
            new[] { cs.CCButtonText, cs.vignetteButtonText, cs.RRButtonText, cs.DSButtonText, cs.controllButText, cs.unitButtText }.Select(t => t.text));
        // An ON button is green at alpha 0.388; the toggle test shows red at the same alpha for
        // OFF.
        Assert.Equal(new Color(0f, 1f, 0f, 0.388f), cs.CCButton.GetComponent<Image>().color);
        Assert.True(cs.GetComponent<Beautify>().enabled && cs.GetComponent<CC_FastVignette>().enabled && cs.musicObj.activeSelf);
        Assert.Equal(0.4f, cs.gameSoundSlider.value);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0, 9, 9)]
    [InlineData(9, 9, 11)]
    [InlineData(0, 0, 0)]
    [InlineData(0, 15, 0)]
    public void PaletteIndexNineDiffersOnTheTrabantsAndUnknownIndexesKeepTheColour(int carIndex, int index, int palette)
    {
        // Only this car's colour key is set, and the hook clears both materials the cases read. A
        // colour that is not applied therefore reads as Palette[0]. For example, stored 9 gives
        // Palette[9] on car 0 but Palette[11] on car 9, while stored 0 or 15 leaves car 0 clear.
        PlayerPrefs.SetInt(ColorKeys[carIndex] + "Color", index);
        Race(c => { c.vftsVerseny.color = Color.clear; c.kombiTrabi.color = Color.clear; }, false);
        Assert.Equal(Palette[palette], Mats[carIndex].color);
    }

    [Theory]
    [InlineData(0, false, 3, false)]
    [InlineData(1, false, 4, true)]
    [InlineData(2, true, 5, true)]
    public void StartAppliesTheGraphicsLevelAndLeavesTheRaceRunning(int level, bool sunShafts, int quality, bool blobShadows)
    {
        // Levels 0, 1 and 2 give quality 3, 4 and 5. Sun shafts are on only at level 2, and the
        // BlobShadow-tagged object stays active from level 1 up.
        PlayerPrefs.SetFloat("graphLevel", level);
        GameObject blob = Obj("blob", "BlobShadow");
        // The hook sets SunShafts to the opposite of what the level should give, so the check
        // shows that Start set it.
        Race(c => GameObject.Find("CameraReflect").GetComponent<SunShafts>().enabled = !sunShafts);

        Assert.Equal(sunShafts, GameObject.Find("CameraReflect").GetComponent<SunShafts>().enabled);
        Assert.Equal(quality, QualitySettings.GetQualityLevel());
        Assert.Equal(blobShadows, blob.activeSelf);
        // Start also saves isToMenu as 1 and leaves the race running: pause hidden, UI, map camera
        // and car control on, time at 1.
        Assert.Equal(1, PlayerPrefs.GetInt("isToMenu"));
        Assert.False(cs.pause.activeSelf);
        Assert.True(cs.UI.activeSelf && GameObject.Find("CameraMAP") != null && car.GetComponent<AxisCarController>().enabled);
        Assert.Equal(1f, Time.timeScale);
        NoScriptErrors();
    }

    [Fact]
    public void GoingToTheBackgroundPausesTheRaceAndContinueResumesIt()
    {
        Race();
        // SendMessage calls the handler by name, as the engine does when the app goes to the
        // background.
        cs.SendMessage("OnApplicationPause", true);
        Assert.Equal(0f, Time.timeScale);
        // isTimeBack 2 marks a pause; the rewind test uses 1 while rewinding, and 0 is neither.
        Assert.Equal(2, PlayerPrefs.GetInt("isTimeBack"));
        Assert.True(cs.pause.activeSelf && cs.pauseCamera.activeSelf);
        Assert.False(cs.UI.activeSelf || cs.kph_time_etc.activeSelf || cs.roomInfoMP.activeSelf || cs.GetComponent<Camera>().enabled);
        Assert.False(car.GetComponent<AxisCarController>().enabled);
        Assert.Equal(0f, AudioListener.volume);

        // Coming back to the foreground keeps time stopped; only Continoue restarts it, clears
        // isTimeBack and restores the camera, controls and sound.
        cs.SendMessage("OnApplicationPause", false);
        Assert.Equal(0f, Time.timeScale);
        cs.Continoue();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("isTimeBack"));
        Assert.False(cs.pause.activeSelf || cs.pauseCamera.activeSelf);
        Assert.True(cs.UI.activeSelf && car.GetComponent<AxisCarController>().enabled && cs.GetComponent<Camera>().enabled);
        Assert.Equal(1f, AudioListener.volume);
        NoScriptErrors();
    }

    [Fact]
    public void PauseDoesNothingWhileTheGameIsAlreadyStopped()
    {
        Race();
        // With isTimeBack already 2, OpenPauseMenu leaves the pause screen closed and the race
        // controls on.
        PlayerPrefs.SetInt("isTimeBack", 2);
        cs.OpenPauseMenu();
        Assert.False(cs.pause.activeSelf);
        Assert.True(cs.UI.activeSelf && car.GetComponent<AxisCarController>().enabled);
    }

    [Fact]
    public void RestartAndRetireAskFirstAndThenLoadTheMenuScene()
    {
        Race();
        cs.OpenPauseMenu();
        cs.openOptions();
        // Restart opens its question and hides the options screen behind it.
        cs.Restart();
        Assert.True(cs.isRestart.activeSelf);
        Assert.False(cs.Options.activeSelf);
        cs.isRestartNO();
        // Retire closes the restart question; retire's NO also hides roomInfoMP.
        cs.Retire();
        Assert.True(cs.isRetire.activeSelf);
        Assert.False(cs.isRestart.activeSelf);
        cs.isRetireNO();
        Assert.False(cs.isRetire.activeSelf || cs.roomInfoMP.activeSelf);
        // Retiring saves toLoad 1, restores time and sound, and loads build index 2. The car
        // object is destroyed with the old scene, so it compares equal to null.
        cs.isRetireYES();
        Assert.Equal(1, PlayerPrefs.GetInt("toLoad"));
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(car == null);

        // A second race is built in the new scene. Restarting from it saves isToMenu 0, restores
        // time and sound, and again removes the car.
        Race();
        cs.OpenPauseMenu();
        cs.Restart();
        cs.isRestartYES();
        Assert.Equal(0, PlayerPrefs.GetInt("isToMenu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(car == null);
        NoScriptErrors();
    }

    [Fact]
    public void EachSettingToggleSavesItsFlagAndShowsIt()
    {
        // Beautify starts off so that setColorCorrection2 can be seen switching it on.
        Race(c => c.GetComponent<Beautify>().enabled = false);
        DashBoard dash = GameObject.Find("DashBoard").GetComponent<DashBoard>();
        // Each SetVignette call flips the saved state: the first call turns the effect on, the
        // second turns it off and tints the button red.
        cs.SetVignette();
        Assert.True(PlayerPrefs.GetInt("isVignette") == 1 && cs.GetComponent<CC_FastVignette>().enabled && cs.vignetteButtonText.text == "ON");
        cs.SetVignette();
        Assert.False(cs.GetComponent<CC_FastVignette>().enabled);
        Assert.Equal(new Color(1f, 0f, 0f, 0.388f), cs.vignetteButton.GetComponent<Image>().color);
        cs.setControl();
        Assert.True(PlayerPrefs.GetInt("tiltOrButton") == 1 && cs.controllButText.text == "BUTTON");
        // Each unit writes its own factor to the dashboard, 2.237 for Mph and 3.6 for Kmh, with a
        // matching label and button text; kph_Mph is saved as 0 for Kmh.
        cs.kphOrMph();
        Assert.True(dash.digitalSpeedoUnit == DashBoard.Unit.Mph && dash.factor == 2.237f && dash.kph_mph.text == "Mph" && cs.unitButtText.text == "MPH");
        cs.kphOrMph();
        Assert.True(PlayerPrefs.GetInt("kph_Mph") == 0 && dash.digitalSpeedoUnit == DashBoard.Unit.Kmh && dash.factor == 3.6f && dash.kph_mph.text == "Kph");
        cs.setColorCorrection2();
        Assert.True(PlayerPrefs.GetInt("isColorCorrection") == 1 && cs.GetComponent<Beautify>().enabled && cs.CCButtonText.text == "ON");
        // The shadow toggle shows or hides the SoftShadowProjector object and saves
        // isShadowsEnabled.
        cs.setDynamicShadow();
        Assert.True(PlayerPrefs.GetInt("isShadowsEnabled") == 1 && projector.activeSelf && cs.DSButtonText.text == "ON");
        cs.setDynamicShadow();
        Assert.False(projector.activeSelf);
        // A volume of 0.05 turns the music object off; 0.6 turns it back on, sets the source
        // volume and saves GameMusic.
        cs.GameMusicVol(0.05f);
        Assert.False(cs.musicObj.activeSelf);
        cs.GameMusicVol(0.6f);
        Assert.True(cs.musicObj.activeSelf && cs.musicObj.GetComponent<AudioSource>().volume == 0.6f && PlayerPrefs.GetFloat("GameMusic") == 0.6f);
        NoScriptErrors();
    }

    [Fact]
    public void HitsSparkAtEachContactBlurTheViewAndAHardOneShowsTheNoSignalScreen()
    {
        // These flags make Start show the soft-shadow projector and enable AmplifyMotionEffect.
        // The blob projector stays off and the unharmed mission starts as succeeded.
        PlayerPrefs.SetInt("isShadowsEnabled", 1);
        PlayerPrefs.SetInt("isMotionBlur", 1);
        Projector blob = Obj("BlobShadowProjector", null, typeof(Projector)).GetComponent<Projector>();
        PlayerPrefs.SetInt("is_unharmed_mission", 1);
        SpecialMissions goals = Obj("Timer", null, typeof(SpecialMissions)).GetComponent<SpecialMissions>();
        Race(c => c.GetComponent<AmplifyMotionEffect>().enabled = false);
        Assert.True(projector.activeSelf && cs.GetComponent<AmplifyMotionEffect>().enabled && goals.is_unharmed_succeeded);
        Assert.False(blob.enabled || noSignal.activeSelf);

        CarParticle cp = car.GetComponent<CarParticle>();
        CC_DoubleVision dv = GameObject.Find("CameraReflect").GetComponent<CC_DoubleVision>();
        dv.enabled = false;
        Collider wall = Obj("wall", null, typeof(BoxCollider)).GetComponent<Collider>();
        // Builds a collision with the wall that has an impulse along z and one contact at each
        // given x.
        Collision Hit(float impulse, params float[] xs) => new Collision { collider = wall, impulse = new Vector3(0, 0, impulse), contacts = xs.Select(x => new ContactPoint { point = new Vector3(x, 0, 0) }).ToArray() };
        // Sparks come 25 per contact: two contacts give 50 in szikrak, placed at the last contact
        // (x = 2), and the later single-contact stay adds 25 for 75. The hit also turns double
        // vision on.
        car.SendMessage("OnCollisionEnter", Hit(30000, 1, 2));
        Assert.Equal(50, cp.szikrak.particleCount);
        Assert.Equal(new Vector3(2, 0, 0), cp.szikrak.transform.localPosition);
        Assert.True(dv.enabled);
        // One frame after the hit, the unharmed mission counts as failed.
        Engine.Step();
        Assert.False(goals.is_unharmed_succeeded);
        Assert.False(noSignal.activeSelf); // a first game is spared
        car.SendMessage("OnCollisionStay", Hit(100, 3));
        Assert.Equal(75, cp.szikrak.particleCount);
        // Leaving the collision turns double vision off again.
        car.SendMessage("OnCollisionExit", Hit(0));
        Assert.False(dv.enabled);

        // Once isFirstGame is 1, an impulse of 28000 still leaves the screen hidden, while 28001
        // shows the no-signal screen and mutes the listener.
        PlayerPrefs.SetInt("isFirstGame", 1);
        car.SendMessage("OnCollisionEnter", Hit(28000, 1));
        Assert.False(noSignal.activeSelf);
        car.SendMessage("OnCollisionEnter", Hit(28001, 1));
        Assert.True(noSignal.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        NoScriptErrors();
    }

    [Fact]
    public void TheSecondEnableMarksTheCarWreckedAndPlaysTheNoSignalSequence()
    {
        // carInGame 2 selects the Warnyu keys.
        PlayerPrefs.SetInt("carInGame", 2);
        NoSignal ns = NoSignalScreen();
        Assert.Equal(0, PlayerPrefs.GetInt("isWarnyuWrecked"));
        // The first enable happened inside NoSignalScreen. This second one saves the wreck flag
        // and starts the noise, the image and the sound, which ignores the listener volume.
        ns.gameObject.SetActive(false);
        ns.gameObject.SetActive(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isWarnyuWrecked"));
        Assert.True(ns.noise.activeSelf && ns.noSignalImage.activeSelf && ns.GetComponent<AudioSource>().enabled && ns.GetComponent<AudioSource>().ignoreListenerVolume);

        // Run adds time, so the checks fall at 0.2, 0.6, 1.2 and 5.5 seconds: noise alone, then
        // the text without noise, then neither, then the wrecked text.
        Engine.Run(0.2f);
        Assert.True(ns.noise.activeSelf && !ns.noSignalText.activeSelf);
        Engine.Run(0.4f);
        Assert.True(!ns.noise.activeSelf && ns.noSignalText.activeSelf);
        Engine.Run(0.6f);
        Assert.False(ns.noSignalText.activeSelf);
        Engine.Run(4.3f);
        Assert.True(ns.wreckedText.activeSelf && !ns.noSignalText.activeSelf);

        // retireRace restores time from 0, saves toLoad 1 and loads build index 2.
        Time.timeScale = 0;
        ns.retireRace();
        Assert.Equal(1, PlayerPrefs.GetInt("toLoad"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0, "isVftsWrecked", "vftsWreckedTime")]
    [InlineData(1, "isVgaWrecked", "vgaWreckedTime")]
    [InlineData(2, "isWarnyuWrecked", "warnyuWreckedTime")]
    [InlineData(3, "ismelkusWrecked", "melkusWreckedTime")]
    [InlineData(4, "isGombosWrecked", "gombosWreckedTime")]
    [InlineData(5, "isRapidWrecked", "rapidWreckedTime")]
    [InlineData(6, "isZaporoWrecked", "zaporoWreckedTime")]
    [InlineData(7, "isZastaWrecked", "zastaWreckedTime")]
    [InlineData(8, "isT800Wrecked", "t800WreckedTime")]
    [InlineData(9, "isKTrabiWrecked", "ktrabiWreckedTime")]
    [InlineData(10, "isDaciaWrecked", "daciaWreckedTime")]
    [InlineData(11, "isKispolakWrecked", "kispolakWreckedTime")]
    [InlineData(12, "isTurboDonkeykWrecked", "donkeyWreckedTime")]
    [InlineData(13, "isFavoritWrecked", "favoritWreckedTime")]
    public void EachCarIsMarkedWreckedUnderItsOwnKeys(int carInGame, string flag, string time)
    {
        // Each carInGame value writes its own flag and a time key holding DateTime.ToBinary as
        // text, checked to be within a minute of now.
        PlayerPrefs.SetInt("carInGame", carInGame);
        NoSignal ns = NoSignalScreen();
        ns.gameObject.SetActive(false);
        ns.gameObject.SetActive(true);
        Assert.Equal(1, PlayerPrefs.GetInt(flag));
        Assert.True((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(time)))).Duration() < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void ShiftButtonSwitchesBetweenAutomaticAndManualWithItsGearButtons()
    {
        // A car whose four gear buttons are GUITexture objects that the shift setter shows or
        // hides.
        GameObject c = Obj("Car", "Car", typeof(AxisCarController), typeof(Drivetrain));
        var acc = c.GetComponent<AxisCarController>();
        AxisCarController.TouchButton[] gears = Enumerable.Range(0, 4).Select(i => new AxisCarController.TouchButton { texture = Tex("gear" + i) }).ToArray();
        (acc.gearUpButton, acc.gearDownButton, acc.gearUpButton2, acc.gearDownButton2) = (gears[0], gears[1], gears[2], gears[3]);
        ShiftSetter ss = Make<ShiftSetter>();
        ss.gameObject.SetActive(true);

        // With no saved manualShift, init_vars sets up automatic shifting: AUTO text, manualShift
        // false, an automatic Drivetrain and hidden gear buttons.
        ss.init_vars();
        Assert.True(ss.shiftButtonText.text == "AUTO" && !acc.manualShift && c.GetComponent<Drivetrain>().automatic);
        Assert.DoesNotContain(gears, g => g.texture.gameObject.activeSelf);
        // Each setShifting call flips the mode, saves manualShift as 1 or 0 and shows or hides the
        // four gear buttons.
        ss.setShifting();
        Assert.True(PlayerPrefs.GetInt("manualShift") == 1 && ss.shiftButtonText.text == "MANUAL" && acc.manualShift && !c.GetComponent<Drivetrain>().automatic);
        Assert.All(gears, g => Assert.True(g.texture.gameObject.activeSelf));
        ss.setShifting();
        Assert.True(PlayerPrefs.GetInt("manualShift") == 0 && !acc.manualShift);
        NoScriptErrors();
    }

    [Fact]
    public void HandMovesToTheShifterWhileShiftingAndBackAfter()
    {
        // The hand starts at the origin, with handOnShifter at x = 1.
        ShiftHand hand = Make<ShiftHand>();
        hand.handOnShifter.transform.position = new Vector3(1, 0, 0);
        hand.gameObject.SetActive(true);
        Engine.Step();
        // With carInGame unset (0), the theory below gives a top gear of 5, so gear 2 lets the
        // hand move.
        PlayerPrefs.SetInt("isShifting", 1);
        PlayerPrefs.SetInt("actual_gear", 2);
        // Ten shifting frames bring the hand halfway to x = 0.5. Once it has arrived, it follows
        // the moved shifter to x = 2 within one frame. Ten frames after shifting ends, it has come
        // back only to x = 1.7.
        Engine.Step(10);
        Assert.Equal(0.5f, hand.transform.position.x, 4);
        Engine.Step(12);
        hand.handOnShifter.transform.position = new Vector3(2, 0, 0);
        Engine.Step();
        Assert.Equal(2f, hand.transform.position.x, 4);
        PlayerPrefs.SetInt("isShifting", 0);
        Engine.Step(10);
        Assert.Equal(1.7f, hand.transform.position.x, 4);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0, 5)]
    [InlineData(2, 4)]
    [InlineData(10, 6)]
    [InlineData(999, 6)]
    public void HandStaysAtEachCarsTopGear(int carInGame, int topGear)
    {
        // When the saved gear equals the car's top gear, the hand stays at the origin even with
        // isShifting2 set. Cars 0, 2 and 10 top out at 5, 4 and 6, and 999 gets 6.
        PlayerPrefs.SetInt("carInGame", carInGame);
        PlayerPrefs.SetInt("isShifting2", 1);
        PlayerPrefs.SetInt("actual_gear", topGear);
        ShiftHand hand = Make<ShiftHand>();
        hand.handOnShifter.transform.position = new Vector3(1, 0, 0);
        hand.gameObject.SetActive(true);
        Engine.Step(5);
        Assert.Equal(Vector3.zero, hand.transform.position);
    }

    [Fact]
    public void FinishedCarIsHeldBraked()
    {
        // The controller starts disabled. The brake is zeroed between frames to show that
        // BrakeCarWhenFinished sets it to 0.95 again on the next frame.
        MobileCarController mc = Obj("Car", "Car", typeof(MobileCarController)).GetComponent<MobileCarController>();
        mc.enabled = false;
        Obj("finish", null, typeof(BrakeCarWhenFinished));
        Engine.Step();
        mc.brake = 0;
        Engine.Step();
        Assert.True(mc.enabled);
        Assert.Equal(0.95f, mc.brake);
    }

    [Fact]
    public void RewindSoundPlaysOverTheMutedGameWhileRewinding()
    {
        RewindSound rs = Make<RewindSound>();
        rs.gameObject.SetActive(true);
        // isTimeBack 1 plays rewindSound, ignoring the listener volume, while the listener is
        // muted; 0 stops it and restores the volume.
        PlayerPrefs.SetInt("isTimeBack", 1);
        Engine.Step();
        AudioSource src = rs.GetComponent<AudioSource>();
        Assert.True(src.isPlaying && src.ignoreListenerVolume && src.clip == rs.rewindSound);
        Assert.Equal(0f, AudioListener.volume);
        PlayerPrefs.SetInt("isTimeBack", 0);
        Engine.Step();
        Assert.False(src.isPlaying);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void CarReflectionRendersLiveIntoTheCarAndTheToggleRestoresItsOwnCubemap()
    {
        // The material's own cubemap, which the live reflection replaces while it runs and the
        // toggle puts back.
        var cube = new Cubemap(64, TextureFormat.RGB24, false);
        Race(c => c.vftsVerseny.SetTexture("_Cube", cube));
        RealtimeCarReflection rr = car.GetComponentInChildren<RealtimeCarReflection>();
        Assert.True(rr.Reflection.isCubemap);
        Assert.Same(rr.Reflection, cs.vftsVerseny.GetTexture("_Cube"));
        // Each frame renders the main camera once more: two frames, two renders.
        int rendered = cs.GetComponent<Camera>().renderCount;
        Engine.Step(2);
        Assert.Equal(rendered + 2, cs.GetComponent<Camera>().renderCount);

        // setRealtimeReflection turns the reflection on. setMotionBlur then saves
        // isRealtimeReflect 0, disables it, shows OFF and restores the original cubemap.
        cs.setRealtimeReflection();
        Assert.True(PlayerPrefs.GetInt("isRealtimeReflect") == 1 && rr.enabled && cs.RRButtonText.text == "ON");
        cs.setMotionBlur();
        Assert.True(PlayerPrefs.GetInt("isRealtimeReflect") == 0 && !rr.enabled && cs.RRButtonText.text == "OFF");
        Assert.Same(cube, cs.vftsVerseny.GetTexture("_Cube"));
        NoScriptErrors();
    }

    [Theory]
    [InlineData(45f, 16, 1)]
    [InlineData(135f, 32, 1)]
    [InlineData(225f, 32, 2)]
    [InlineData(315f, 16, 2)]
    public void CarReflectionRefreshesTheFacesTheCameraLooksToward(float yaw, int oddFrameFace, int evenFrameFace)
    {
        // Odd frames refresh the Z face and even frames the X face the camera looks toward, in the
        // cubemap face-mask bits (1 and 2 for +X and -X, 16 and 32 for +Z and -Z). For example,
        // yaw 45 looks toward +X and +Z and gives 16, then 1; yaw 225 gives 32, then 2.
        PlayerPrefs.SetInt("carInGame", 99);
        Obj("cam", "MainCamera", typeof(Camera)).transform.rotation = Quaternion.Euler(0, yaw, 0);
        RealtimeCarReflection rr = Obj("body", null, typeof(MeshRenderer), typeof(RealtimeCarReflection)).GetComponent<RealtimeCarReflection>();
        Engine.Step();
        Assert.Equal(oddFrameFace, rr.face_mask);
        Engine.Step();
        Assert.Equal(evenFrameFace, rr.face_mask);
    }

    [Fact]
    public void ShadowOptionsTurnsOnSoftShadowsWhenEnabled()
    {
        // With isShadowsEnabled 1, one frame sets the main light to soft shadows.
        PlayerPrefs.SetInt("isShadowsEnabled", 1);
        ShadowOptions so = Make<ShadowOptions>();
        so.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal(LightShadows.Soft, so.mainLight.shadows);
    }

    [Fact]
    public void PauseMenuStartHidesTheRetireButtonAndAHeldTouchOnPausePausesTheGame()
    {
        // Start zeroes the alpha of the retire and back button colours and keeps their RGB.
        PauseMenuScript pm = Make<PauseMenuScript>();
        pm.retireButton = new PauseMenuScript.TouchButton { texture = Tex("retire") };
        pm.pauseBack = new PauseMenuScript.TouchButton { texture = Tex("back") };
        pm.retireButton.texture.color = new Color(1, 0, 0, 0.5f);
        pm.pauseButton = new PauseMenuScript.TouchButton { texture = Tex("pause") };
        // A 64 by 64 inset at the origin places the touch at (30, 30) inside the pause button.
        pm.pauseButton.texture.pixelInset = new Rect(0, 0, 64, 64);
        pm.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal(new Color(1, 0, 0, 0), pm.retireButton.texture.color);
        Assert.Equal(new Color(1, 0, 0, 0), pm.pauseBack.texture.color);
        Input.touches.Add(new Touch { position = new Vector2(30, 30), phase = TouchPhase.Stationary });   // held on the pause button
        Engine.Step();
        // A held touch stops time and dims the pause button to alpha 0.2.
        Assert.Equal((0f, 0.2f), (Time.timeScale, pm.pauseButton.texture.color.a));
        NoScriptErrors();
    }
}
