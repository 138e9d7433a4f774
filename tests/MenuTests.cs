/*
 * Builds the menu scene's objects in code and drives the intro, the garage and its shops through
 * their public methods. Results are read from PlayerPrefs, UI text and which objects are active.
 * Garage() makes the tesztScript camera with its tutorial, wreck panel, helmets and car dots.
 * Money() adds a moneyMenu that shares the garage's padlock, buy and use buttons, so a purchase in
 * one shows in the other. Timed scripts are advanced with RunTo, which stops at an absolute time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    static int Pref(string key) => PlayerPrefs.GetInt(key);
    /// <summary>
    /// Engine.Run takes a duration, so subtracting Time.time makes each call stop at the given
    /// time; RunTo(3f) after RunTo(2.1f) runs 0.9 seconds.
    /// </summary>
    static void RunTo(float time) => Engine.Run(time - Time.time);

    /// <summary>Every public object of the script starts hidden, as a scene's menus do.</summary>
    static void AllOff(object c)
    {
        // Only GameObject fields are switched off; fields of other types keep what Make and Fill
        // gave them.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.GetValue(c) is GameObject g) g.SetActive(false);
    }

    /// <summary>The menu camera "cam_fg" as the menu scene holds it: tesztScript, its animation, the camera
    /// controls, the wreck panel with its CarWreckCounter, the helmets, the car dots; "_manager" holds the tutorial.</summary>
    static tesztScript Garage()
    {
        // The point the camera turns toward in the ornament-menu test.
        Obj("CabalaPosition").transform.position = new Vector3(0, 1, 5);
        var tutorial = Make<TutorialScriptMenu>("_manager");
        // The tutorial component and its panel start off, so the garage test can see both switched
        // on at about 13 seconds.
        tutorial.enabled = false;
        tutorial.tutorial.SetActive(false);
        tutorial.gameObject.SetActive(true);
        var t = Make<tesztScript>("cam_fg");
        AllOff(t);
        // Seven ornaments to page through.
        t.cabalas_count = 7;
        t.gameObject.AddComponent<Animation>();
        t.gameObject.AddComponent<CameraRotate>();
        // CameraRotate starts enabled and the two look scripts disabled; opening the ornament menu
        // is shown turning CameraRotate off.
        t.gameObject.AddComponent<CamRotateMenu>().enabled = false;
        t.gameObject.AddComponent<SmoothLookAtCs>().enabled = false;
        t.isWrecked.AddComponent<Animation>();
        Fill(t.isWrecked.AddComponent<CarWreckCounter>());
        // Eighteen helmets and fourteen car dots under carDots.
        t.helmets = Enumerable.Range(0, 18).Select(i => new GameObject("helmet" + i)).ToArray();
        for (int i = 0; i < 14; i++) new GameObject("dot" + i).transform.parent = t.carDots;
        t.cabalaPriceObj.AddComponent<Text>();
        t.gameObject.SetActive(true);
        return t;
    }

    static moneyMenu Money(tesztScript t)
    {
        var m = Make<moneyMenu>();
        AllOff(m);
        m.cam_fg = t.gameObject;
        // Sharing these buttons lets a purchase through moneyMenu change what the garage shows.
        m.padlock = t.padlock; m.buyButton = t.buyButton; m.useButton = t.useButton;
        m.gameObject.SetActive(true);
        return m;
    }

    [Fact]
    public void IntroFadesHidesItsTextsAndEndsInTheFirstMissionOnTrack3()
    {
        var f = Make<Fading>();
        f.texts = Enumerable.Range(0, 7).Select(i => new GameObject("text" + i)).ToArray();
        f.gameObject.AddComponent<FirstMissionLoader>().enabled = false;
        f.loadingCanvas.SetActive(false);
        f.dummy_sit_cam.SetActive(false);
        f.gameObject.SetActive(true);
        // Reads the alpha of the fadeOutTexture drawn this frame; Single fails if it is drawn more
        // than once or not at all.
        float Black() => GUI.Drawn.Single(d => d.texture == f.fadeOutTexture).color.a;

        // The fade is clear at 2.1 s and fully black by 3 s.
        RunTo(2.1f);
        Assert.Equal(0f, Black());
        RunTo(3f);
        Assert.Equal(1f, Black());
        // Text 2 hides between 10.9 and 11.1 s. By 16.8 s text 6 has replaced text 5, and by 17.7
        // s it has given way to dummy_walk.
        RunTo(10.9f);
        Assert.True(f.texts[2].activeSelf);
        RunTo(11.1f);
        Assert.False(f.texts[2].activeSelf);
        RunTo(16.8f);
        Assert.False(f.texts[5].activeSelf);
        Assert.True(f.texts[6].activeSelf);
        RunTo(17.7f);
        Assert.False(f.texts[6].activeSelf);
        Assert.True(f.dummy_walk.activeSelf);
        // By 20.4 s the seated camera replaces the walk. By 24.4 s the loading canvas shows and
        // the fade is no longer drawn. The loader starts between 27.3 and 27.5 s.
        RunTo(20.4f);
        Assert.False(f.dummy_walk.activeSelf);
        Assert.True(f.dummy_sit_cam.activeSelf);
        RunTo(24.4f);
        Assert.True(f.loadingCanvas.activeSelf);
        Assert.DoesNotContain(GUI.Drawn, d => d.texture == f.fadeOutTexture);
        RunTo(27.3f);
        Assert.False(f.GetComponent<FirstMissionLoader>().enabled);
        RunTo(27.5f);
        Assert.True(f.GetComponent<FirstMissionLoader>().enabled);
        // The loader saves toLoad 3 and isToMenu 0, and twelve more frames reach build index 2.
        Assert.Equal(3, Pref("toLoad"));
        Assert.Equal(0, Pref("isToMenu"));
        Engine.Step(12);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        NoScriptErrors();
    }

    [Fact]
    public void ChangeToSceneStoresTheTargetAndLoadsScene1()
    {
        // ChangeToScene keeps the target in toLoad and opens build index 1.
        new GameObject("Changer").AddComponent<ChangeScene>().ChangeToScene(6);
        Engine.Step();
        Assert.Equal(6, Pref("toLoad"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FirstGarageRunWritesTheDefaultsAndPaysForACar()
    {
        // On a first run with 2048 MB, Garage writes the starting money (19900 main, 3 cool), the
        // default colours and isFirstGame 1.
        SystemInfo.systemMemorySize = 2048;
        tesztScript t = Garage();
        moneyMenu m = Money(t);
        Assert.Equal((19900, 3, 1, 8, 11, 1), (Pref("mainMoney"), Pref("coolMoney"), Pref("VftsColor"), Pref("KTrabiSpecColor"), Pref("KispolakColor"), Pref("isFirstGame")));
        // The invariant culture set in the base class gives comma thousands separators.
        Assert.Equal("19,900", m.moneyText.text);
        Assert.Equal((1f, 1f), (m.menuSoundSlider.value, m.graphLevelSlider.value));
        // The info panel stops time; closing it returns to the garage menu.
        m.openInfo();
        Assert.True(m.infoMenu.activeSelf && m.okButton.activeSelf && !m.yesButton.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        m.closeInfo();
        Assert.True(m.garageMenu.activeSelf && !m.infoMenu.activeSelf);

        t.CarChanger();
        // Four nextCar calls from the first car reach the one priced 15,500. Buying it leaves
        // 19900 − 15500 = 4400, saves isGombszemuBought and swaps the padlock and buy button for
        // the use button.
        for (int i = 0; i < 4; i++) t.nextCar();
        m.Buy();
        Assert.Equal(("15,500", "G0Mb0S"), (m.carPrice.text, m.carName.text));
        Assert.True(m.yesButton.activeSelf);
        m.spendMoney();
        Assert.Equal(4400, Pref("mainMoney"));
        Assert.Equal("4,400", m.moneyText.text);
        Assert.Equal(1, Pref("isGombszemuBought"));
        Assert.True(t.useButton.activeSelf && !t.padlock.activeSelf && !t.buyButton.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        NoScriptErrors();
    }

    [Fact]
    public void LaterLaunchKeepsTheSavedSettingsAndRefusesACarItCannotPay()
    {
        PlayerPrefs.SetInt("isFirstGame", 1);
        PlayerPrefs.SetInt("mainMoney", 1000);
        PlayerPrefs.SetInt("isDaciaRepaired", 1);
        PlayerPrefs.SetInt("isVftsBought", 1);
        // Saved settings from an earlier run: graphLevel 2 becomes quality level 2, and the unit
        // and control flags set their sliders to 1.
        PlayerPrefs.SetFloat("graphLevel", 2);
        PlayerPrefs.SetInt("kph_Mph", 1);   // as OptionsMenu saves it
        PlayerPrefs.SetInt("tiltOrButton", 1);
        tesztScript t = Garage();
        moneyMenu m = Money(t);
        Assert.Equal(1000, Pref("mainMoney"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal((1f, 1f), (m.kphMphSlider.value, m.tiltOrButtonSlider.value));
        Assert.True(m.floorDecals_whitoutWrecked.activeSelf);

        // The next car costs 24,000, more than the 1000 saved. Spending shows NotEnoughMoney with
        // time stopped and saves neither money nor ownership.
        t.nextCar();
        m.Buy();
        Assert.Equal("24,000", m.carPrice.text);
        m.spendMoney();
        Assert.True(m.NotEnoughMoney.activeSelf && m.infoMenu.activeSelf);
        Assert.Equal((1000, 0), (Pref("mainMoney"), Pref("isVolgaBought")));
        Assert.Equal(0f, Time.timeScale);
        // BuyCoins from the car shop saves tuningOrCar 2; notBuy returns to the garage and
        // restarts time.
        m.BuyCoins();
        Assert.True(m.BuyCoinsMenu.activeSelf && !m.NotEnoughMoney.activeSelf);
        Assert.Equal(2, Pref("tuningOrCar"));
        m.notBuy();
        Assert.True(m.garageMenu.activeSelf && m.sideBlurredCam.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        NoScriptErrors();
    }

    [Fact]
    public void GarageOpensOnAnOwnedCarBrowsesAndStartsASingleRace()
    {
        PlayerPrefs.SetInt("isVftsBought", 1);
        PlayerPrefs.SetInt("isVolgaBought", 1);
        // carInGame 5 is not owned, so the garage saves 1 instead and shows VGA.
        PlayerPrefs.SetInt("carInGame", 5);
        // The intro flag shows the intro, mutes the listener, clears the flag and saves
        // is_tutorial_finished 1. The tutorial appears between 12.9 and 13.1 s.
        PlayerPrefs.SetInt("isIntroEnabled", 1);
        tesztScript t = Garage();
        var tutorial = GameObject.Find("_manager").GetComponent<TutorialScriptMenu>();
        Assert.Equal(1, Pref("carInGame"));
        Assert.Equal("VGA", t.carNameText.text);
        Assert.True(t.useButton.activeSelf && !t.padlock.activeSelf);
        Assert.Equal(3, Pref("toLoad"));
        Assert.Equal("SweaR MasteR", t.MapNameText.text);
        Assert.True(t.intro.activeSelf);
        Assert.Equal((0f, 0, 1), (AudioListener.volume, Pref("isIntroEnabled"), Pref("is_tutorial_finished")));
        RunTo(12.9f);
        Assert.False(tutorial.tutorial.activeSelf);
        RunTo(13.1f);
        Assert.True(tutorial.enabled && tutorial.tutorial.activeSelf);

        t.CarChanger();
        // From car 1, two steps back land on garage number 12, an unowned car at 25,000; one step
        // forward from 12 lands on 0.
        t.prevCar();
        t.prevCar();
        Assert.Equal(12, t.whichCar);
        Assert.Equal(("Fav0Rit", "25,000"), (t.carNameText.text, t.priceText.text));
        Assert.True(t.buyButton.activeSelf && t.padlock.activeSelf && !t.useButton.activeSelf);
        t.nextCar();
        Assert.Equal(0, t.whichCar);
        Assert.True(t.useButton.activeSelf && !t.padlock.activeSelf);
        // buyCar on an owned car saves it as carInGame and opens mainMenu2.
        t.buyCar();
        Assert.Equal(0, Pref("carInGame"));
        Assert.True(t.mainMenu2.activeSelf && !t.garageMenu.activeSelf);

        t.chooseSinglOrMP();
        Assert.True(t.singleOrMulti.activeSelf);
        t.chooseSingle();
        Assert.Equal(0, Pref("isMultiPlayer"));
        Assert.True(t.mapMenu.activeSelf && !t.singleOrMulti.activeSelf);
        // prevMap on track 3 stays at 3; nextMap goes to 4, Hillclimb, and shows its preview.
        t.prevMap();
        Assert.Equal(3, Pref("toLoad"));
        t.nextMap();
        Assert.Equal(4, Pref("toLoad"));
        Assert.Equal("Hillclimb", t.MapNameText.text);
        Assert.True(t.hill.activeSelf && !t.monza.activeSelf);
        t.playMap();
        Assert.True(t.mapMenu2.activeSelf);
        // PlayMain loads build index 2 within twelve frames.
        t.PlayMain();
        Engine.Step(12);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(5, "isRapidBought", 5, "RAPID")]
    [InlineData(10, "isDaciaRepaired", 13, "M0NStr")]
    [InlineData(11, "isKispolakBought", 10, "KisP0lak")]
    [InlineData(12, "isTurboDonkeyBought", 11, "tuRb0 D0nkey")]
    [InlineData(13, "isFavoritBought", 12, "Fav0Rit")]
    public void SavedCarNumbersMapToGarageNumbersAndBack(int saved, string owned, int garage, string name)
    {
        // Saved and garage numbers differ from 10 up: saved 10, 11, 12 and 13 show as garage 13,
        // 10, 11 and 12, and buyCar writes the saved number back.
        PlayerPrefs.SetInt(owned, 1);
        PlayerPrefs.SetInt("carInGame", saved);
        tesztScript t = Garage();
        Assert.Equal((garage, name), (t.whichCar, t.carNameText.text));
        PlayerPrefs.SetInt("carInGame", 0);
        t.buyCar();
        Assert.Equal(saved, Pref("carInGame"));
        NoScriptErrors();
    }

    [Fact]
    public void AWreckedCarCannotStartARace()
    {
        PlayerPrefs.SetInt("isVftsBought", 1);
        PlayerPrefs.SetInt("isVftsWrecked", 1);
        // With the wreck time set to now, one frame shows the wreck panel, and chooseSinglOrMP
        // plays wreckedcarpanel instead of opening the choice.
        PlayerPrefs.SetString("vftsWreckedTime", DateTime.Now.ToBinary().ToString());
        tesztScript t = Garage();
        Engine.Step();
        Assert.True(t.isWrecked.activeSelf);
        t.chooseSinglOrMP();
        Assert.False(t.singleOrMulti.activeSelf);
        Assert.Equal("wreckedcarpanel", t.isWrecked.GetComponent<Animation>().playing);
        NoScriptErrors();
    }

    [Fact]
    public void MultiplayerAsksForANameOfSixCharactersAtLeastAndCutsItToThirteen()
    {
        tesztScript t = Garage();
        TextReader stdin = Console.In;
        try
        {
            // chooseMulti reads the name from standard input here. Bob is refused, and
            // SpeedyDriver2000 is cut to thirteen characters, SpeedyDriver2, which is saved, set
            // on PhotonNetwork and shown.
            Console.SetIn(new StringReader("Bob\nSpeedyDriver2000\n"));
            t.chooseMulti();
        }
        finally { Console.SetIn(stdin); }
        Assert.Equal(1, Pref("isMultiPlayer"));
        Assert.Equal("SpeedyDriver2", PlayerPrefs.GetString("playerName"));
        Assert.Equal("SpeedyDriver2", PhotonNetwork.playerName);
        Assert.Equal("SpeedyDriver2", t.player_name_mp.text);
        Assert.True(t.MP_Menu.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void OrnamentsAndHelmetsArePaidInTheirOwnCurrencyOrRefused()
    {
        PlayerPrefs.SetInt("mainMoney", 12000);
        PlayerPrefs.SetInt("coolMoney", 12);
        tesztScript t = Garage();
        t.openModifyMenu();
        // Opening the tyre menu hides the modify menu.
        t.openTyreChange();
        Assert.True(t.tyreMenu.activeSelf && !t.modifyMenu.activeSelf);
        t.closeTyreChange();
        t.openCabalaMenu();
        // The next ornament costs 10,000 in main money. Buying it leaves 12000 − 10000 = 2000 and
        // saves isCabala1 and whichCabala 1, and time stops only while the question is open.
        t.nextCabala();
        Assert.Equal("10,000", t.cabalaPrice2.text);
        Assert.False(t.cabalaCoolMoney.activeSelf);
        t.buyCabala();
        Assert.Equal(0f, Time.timeScale);
        t.yesCabala();
        Assert.Equal((2000, 1, 1), (Pref("mainMoney"), Pref("isCabala1"), Pref("whichCabala")));
        Assert.Equal("2,000", t.mainMoneyText.text);
        Assert.Equal(1f, Time.timeScale);
        // The following one costs 30 in coolMoney, more than the 12 held, so it is refused;
        // BuyCoinsCabala saves tuningOrCar 7.
        t.nextCabala();
        Assert.Equal("30", t.cabalaPrice2.text);
        Assert.True(t.cabalaCoolMoney.activeSelf);
        t.buyCabala();
        t.yesCabala();
        Assert.True(t.notEnoughMoney_cabala.activeSelf);
        Assert.Equal((12, 0), (Pref("coolMoney"), Pref("isCabala2")));
        t.BuyCoinsCabala();
        Assert.Equal(7, Pref("tuningOrCar"));
        // Three more steps reach ornament 5, which takes coolMoney from 12 to 2.
        for (int i = 0; i < 3; i++) t.nextCabala();
        t.buyCabala();
        t.yesCabala();
        Assert.Equal((2, 1), (Pref("coolMoney"), Pref("isCabala5")));
        t.useCabala();
        Assert.Equal(5, Pref("whichCabala"));

        t.openDriver();
        // Helmet 0 takes main money from 2000 to 500 and is shown and chosen. Helmet 4 costs 5
        // coolMoney, more than the 2 left, so it is refused, and BuyCoins saves tuningOrCar 5.
        t.nextHelmet();
        t.buyHelmet();
        t.buyHelmet_yes();
        Assert.Equal((500, 1, 0), (Pref("mainMoney"), Pref("isHelmet0"), Pref("whichHelmet")));
        Assert.True(t.helmets[0].activeSelf);
        for (int i = 0; i < 4; i++) t.nextHelmet();
        Assert.Equal("5", t.helmetPriceText.text);
        t.buyHelmet();
        t.buyHelmet_yes();
        Assert.True(t.notEnoughMoney_helmet.activeSelf);
        Assert.Equal((2, 0), (Pref("coolMoney"), Pref("isHelmet4")));
        t.BuyCoins();
        Assert.Equal(5, Pref("tuningOrCar"));
        t.buyHelmet_no();
        // closeDriver hides the helmet. After reopening, prevHelmet and useHelmet save whichHelmet
        // -1 and close the driver menu.
        t.closeDriver();
        Assert.False(t.helmets[0].activeSelf);
        t.openDriver();
        t.prevHelmet();
        t.useHelmet();
        Assert.False(t.driverMenu.activeSelf);
        Assert.Equal(-1, Pref("whichHelmet"));
        NoScriptErrors();
    }

    [Fact]
    public void MenuCameraTurnsByDragAndLooksSmoothlyAtTheOrnament()
    {
        tesztScript t = Garage();
        // A drag of (100, 50) turns the camera to yaw 20. With the screenshot menu open, the next
        // frame reaches pitch -10 and yaw 40.
        Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(100, 50) });
        Engine.Step();
        Assert.True(t.transform.rotation == Quaternion.Euler(0, 20, 0));
        var photo = Make<FBScreenshotShare>();
        photo.gameObject.SetActive(true);
        photo.OpenScreenshotMenu();
        Engine.Step();
        Assert.True(t.transform.rotation == Quaternion.Euler(-10, 40, 0));
        photo.CloseScreenshotMenu();
        Input.touches.Clear();

        // The ornament menu turns CameraRotate off. Within two seconds of frames, the camera's
        // forward comes within 0.9999 of the direction to CabalaPosition.
        t.openCabalaMenu();
        Assert.False(t.GetComponent<CameraRotate>().enabled);
        Engine.Step();
        Vector3 toOrnament = (GameObject.Find("CabalaPosition").transform.position - t.transform.position).normalized;
        float first = Vector3.Dot(t.transform.forward, toOrnament);
        Engine.Run(2);
        Assert.True(first < 0.99f && Vector3.Dot(t.transform.forward, toOrnament) > 0.9999f);
        NoScriptErrors();
    }

    [Fact]
    public void CarSwitchMenuShowsTheChosenCar()
    {
        var c = Make<CarSwitchMenu>();
        c.gameObject.SetActive(true);
        // carInGame 2 shows nissan and 1 shows volga; 7 leaves volga showing.
        PlayerPrefs.SetInt("carInGame", 2);
        Engine.Step();
        Assert.True(c.nissan.activeSelf && !c.vfts.activeSelf && !c.volga.activeSelf);
        PlayerPrefs.SetInt("carInGame", 1);
        Engine.Step();
        Assert.True(c.volga.activeSelf && !c.nissan.activeSelf);
        PlayerPrefs.SetInt("carInGame", 7);
        Engine.Step();
        Assert.True(c.volga.activeSelf);
    }

    [Fact]
    public void MusicPlaysRandomTracksNeverTheSameTwiceInARowAndShowsEachTitle()
    {
        float length = AudioClip.DefaultLength;
        // Short clips let 300 frames hold many tracks; the finally block restores the default
        // length even if an assertion fails.
        AudioClip.DefaultLength = 0.1f;
        try
        {
            var m = Make<music>();
            var source = m.gameObject.AddComponent<AudioSource>();
            m.gameObject.SetActive(true);
            var played = new List<string>();
            for (int i = 0; i < 300; i++)
            {
                Engine.Step();
                // A clip is counted once, on the frame near its start where time is at most 0.03
                // s.
                if (!source.isPlaying || source.time > 0.03f) continue;
                Assert.Equal(source.clip.name, m.MusicTitleText.text);
                Assert.NotEqual(played.LastOrDefault(), source.clip.name);
                played.Add(source.clip.name);
            }
            // Between 45 and 61 starts in 300 frames, with at least five different titles among
            // them.
            Assert.InRange(played.Count, 45, 61);
            Assert.True(played.Distinct().Count() >= 5);
            NoScriptErrors();
        }
        finally { AudioClip.DefaultLength = length; }
    }
}
