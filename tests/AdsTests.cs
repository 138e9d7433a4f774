/*
 * Tests the ad, reward, sharing and photo-mode scripts by setting PlayerPrefs, building components
 * with Make and Obj, advancing the engine with Engine.Step (frames) or Engine.Run (seconds) and
 * checking prefs, active objects and console text. Out captures what the stubs print, such as the
 * ads, share and URL lines, so tests can assert on it. Menu and Photo assemble the ad panel and
 * photo mode, and wire fields by reflection where a scene would. An ad's result reaches its
 * callback on a later frame, so every Show is followed by at least one Step before the payout is
 * checked.
 */
using System;
using System.IO;
using System.Threading;
using BeautifyEffect;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using VoxelBusters.NativePlugins;
using Xunit;

public class AdsTests : EngineTest
{
    /// <summary>
    /// Swaps Console.Out for a buffer and restores it in finally, so a throwing action cannot leave
    /// later tests writing into the buffer. Console.Error is not captured, so Debug.LogError text
    /// never appears in the result.
    /// </summary>
    static string Out(Action a)
    {
        var w = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>
    /// Stores a local time that many seconds in the past as the string of DateTime.ToBinary's long,
    /// the form read back by DateTime.FromBinary(long.Parse(...)) in
    /// SharingOnEachNetworkPays2000OncePerWait. Example: Ago(24 * 3600 - 90.5) is 90.5 s short of
    /// one day ago.
    /// </summary>
    static string Ago(double seconds) => DateTime.Now.AddSeconds(-seconds).ToBinary().ToString();

    /// <summary>
    /// Reads a public instance field by name; a name with no such field makes GetField return null,
    /// and the call then throws NullReferenceException.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name).GetValue(o);

    /// <summary>The menu's ad panel at a saved step; as in the scene, each ShowAdN is the transform of ShowAdNobj.</summary>
    static MenuAds Menu(int step)
    {
        // The step is saved before the component is made and activated, so its startup reads it.
        PlayerPrefs.SetInt("RewardedVideo", step);
        var m = Make<MenuAds>();
        // Wires five Button objects into both the ShowAdNobj and the ShowAdN fields, the second
        // holding the same object's transform.
        for (int n = 1; n <= 5; n++)
        {
            GameObject b = Obj("ShowAd" + n, null, typeof(Button));
            typeof(MenuAds).GetField("ShowAd" + n + "obj").SetValue(m, b);
            typeof(MenuAds).GetField("ShowAd" + n).SetValue(m, b.transform);
        }
        // The opener starts hidden so MenuAdsPaysTheFirstStepAndRunsItsMenu can see the panel turn
        // it on after about 14 s.
        m.AdMenuOpener.SetActive(false);
        m.gameObject.SetActive(true);
        return m;
    }

    [Fact]
    public void AsyncLoadingMovesTheCarHoldsTheSceneAndShowsTheThirdInterstitial()
    {
        // adCount 2 makes this the third held load, the one that shows an interstitial.
        PlayerPrefs.SetInt("toLoad", 4);
        PlayerPrefs.SetInt("adCount", 2);
        var a = Make<AsyncLoading>();
        a.tapToPlay.SetActive(false);
        a.gameObject.SetActive(true);
        // Three frames in, the car has moved to 30% of the screen width; by frame 23 it is off
        // screen at width + 300.
        Engine.Step(3);
        Assert.Equal(0.3f * Screen.width, a.dacia.rectTransform.position.x, 1);
        Assert.Contains("[ads] showing interstitial", Out(() => Engine.Step(20)));
        Assert.Equal(Screen.width + 300, a.dacia.rectTransform.position.x, 1);
        Assert.True(a.tapToPlay.activeSelf);
        Assert.False(a.wheelIcon.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("lastLoadedMap"));
        Assert.Equal(0, PlayerPrefs.GetInt("adCount"));
        // The loaded scene is held, so the active index stays 0 until ActivateScene and two more
        // frames make it 4.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        a.ActivateScene();
        Engine.Step(2);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0, 0, 0, 1)] // the first and second loads only count
    [InlineData(0, 2, 1, 2)] // ads removed: no ad, the count stays
    [InlineData(1, 2, 0, 2)] // to the menu: activates at once, nothing counted
    public void OnlyTheThirdHeldLoadShowsAnAd(int toMenu, int count, int removed, int countAfter)
    {
        // No test-mode ad is set up here, so ShownCount stays 0 in every row; only the change to
        // adCount tells them apart. Row one counts 0 to 1, and rows two and three leave 2
        // unchanged.
        PlayerPrefs.SetInt("toLoad", 3);
        PlayerPrefs.SetInt("isToMenu", toMenu);
        PlayerPrefs.SetInt("adCount", count);
        PlayerPrefs.SetInt("isAdRemoved", removed);
        Make<AsyncLoading>().gameObject.SetActive(true);
        Engine.Step(15);
        Assert.Equal(countAfter, PlayerPrefs.GetInt("adCount"));
        Assert.Equal(0, Advertisement.ShownCount);
        // Only the to-menu row activates scene 3 without ActivateScene; the held rows stay on 0.
        Assert.Equal(toMenu == 1 ? 3 : 0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MenuAdsPaysTheFirstStepAndRunsItsMenu()
    {
        // Step 0 pays 1000, so the 5000 start becomes 6000.
        PlayerPrefs.SetInt("mainMoney", 5000);
        MenuAds m = Menu(0);
        Assert.False(m.Ad1Black.activeSelf);
        Assert.True(m.Ad2Black.activeSelf);
        Assert.Equal(1.1f, m.ShowAd1.localScale.y, 3);
        Assert.False(m.TimeToAds.activeSelf);

        // Opening pauses time (timeScale 0) and hides the main and wrecked menus; closing restores
        // both.
        m.openAdMenu();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(m.AdMenu.activeSelf);
        Assert.False(m.mainMenu2.activeSelf);
        Assert.False(m.wreckedMenu.activeSelf);
        m.ShowAdvertisement1();
        Engine.Step();
        Assert.Equal(6000, PlayerPrefs.GetInt("mainMoney"));
        // Compared with ToString("n0") rather than a literal, since the digit grouping depends on
        // the current culture.
        Assert.Equal(6000.ToString("n0"), m.moneyText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("RewardedVideo"));
        Assert.Equal(1f, m.ShowAd1.localScale.y, 3);
        Assert.Equal(1.1f, m.ShowAd2.localScale.y, 3);

        m.closeAdMenu();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(m.AdMenu.activeSelf);
        Assert.True(m.mainMenu2.activeSelf);
        Assert.True(m.wreckedMenu.activeSelf);
        Assert.False(m.SideBlurredCam.activeSelf);
        m.wreckedMenu.SetActive(false);
        m.openAdMenu();
        m.closeAdMenu();
        Assert.False(m.wreckedMenu.activeSelf); // shown again only when it was open
        // The opener appears between 13.9 and 14.1 s of engine time.
        Engine.Run(13.9f);
        Assert.False(m.AdMenuOpener.activeSelf);
        Engine.Run(0.2f);
        Assert.True(m.AdMenuOpener.activeSelf);

        m.ErrorObj.SetActive(true);
        m.CloseError();
        Assert.False(m.ErrorObj.activeSelf);
        // Both handlers go through Application.OpenURL, which only prints the address, so Out
        // catches the URLs.
        string o = Out(() => { m.open7nap(); m.openParisSolemn(); });
        Assert.Contains("https://soundcloud.com/artist-one", o);
        Assert.Contains("https://soundcloud.com/artist-two", o);
        NoScriptErrors();
    }

    /// <summary>
    /// Fresh prefs start mainMoney at 0, so each row's amount is that step's payout: steps 1 and 2
    /// both pay 2000.
    /// </summary>
    [Theory]
    [InlineData(0, 1000)]
    [InlineData(1, 2000)]
    [InlineData(2, 2000)]
    [InlineData(3, 3000)]
    [InlineData(4, 4000)]
    public void EachLadderStepPaysItsAmountAndUnlocksOnlyTheNext(int step, int pay)
    {
        MenuAds m = Menu(step);
        // Reflection calls the button of the saved step, e.g. ShowAdvertisement3 at step 2.
        typeof(MenuAds).GetMethod("ShowAdvertisement" + (step + 1)).Invoke(m, null);
        Engine.Step();
        Assert.Equal(pay, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal(step + 1, PlayerPrefs.GetInt("RewardedVideo"));
        // Only button step + 2 ends enabled, unblackened and scaled to 1.1, e.g. button 3 after
        // step 1 is paid; at step 4 there is no sixth button, so all five are locked.
        for (int n = 1; n <= 5; n++)
        {
            bool next = n == step + 2;
            Assert.Equal(next, Field<GameObject>(m, "ShowAd" + n + "obj").GetComponent<Button>().enabled);
            Assert.Equal(!next, Field<GameObject>(m, "Ad" + n + "Black").activeSelf);
            Assert.Equal(next ? 1.1f : 1f, Field<Transform>(m, "ShowAd" + n).localScale.y, 3);
        }
        Assert.Equal(step == 4, m.TimeToAds.activeSelf);
        // After the fifth payout the wait starts: the time is saved under sysString and TimeToAds
        // shows.
        Assert.Equal(step == 4, PlayerPrefs.HasKey("sysString"));
        // Menu saves step + 1 again and builds a second panel, which shows the wait only at step
        // 5.
        Assert.Equal(step == 4, Menu(step + 1).TimeToAds.activeSelf); // a panel woken at 5 shows the wait
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, ShowResult.Failed, true)]
    [InlineData(RuntimePlatform.Android, ShowResult.Skipped, false)]
    [InlineData(RuntimePlatform.LinuxPlayer, ShowResult.Finished, false)] // no ads off Android and iPhone
    public void AnAdNotWatchedToTheEndPaysNothing(RuntimePlatform platform, ShowResult result, bool error)
    {
        Application.platform = platform;
        MenuAds m = Menu(0);
        m.ErrorObj.SetActive(false);
        // Set after Menu so the override is used by this test's single Show call.
        Advertisement.NextResult = result;
        m.ShowAdvertisement1();
        Engine.Step();
        Assert.Equal(error, m.ErrorObj.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal(0, PlayerPrefs.GetInt("RewardedVideo"));
    }

    [Theory]
    [InlineData("127.0.0.1", false)]
    [InlineData("", true)] // no host to reach: the ping is never answered, and no packet is sent
    public void AnUnansweredPingShowsTheErrorAfterTenSeconds(string host, bool error)
    {
        // Ping.Host is static, so it is restored in finally for the tests that follow.
        string old = Ping.Host;
        Ping.Host = host;
        try
        {
            MenuAds m = Menu(0);
            m.ErrorObj.SetActive(false);
            // A frame runs before the one-second real-time sleep, so a ping started at startup has
            // time to be answered.
            Engine.Step();
            Thread.Sleep(1000); // the reply comes in real time
            // Past 10 s of engine time with no answer, the next ad request shows ErrorObj.
            Engine.Run(10.1f);
            m.ShowAdvertisement1();
            Assert.Equal(error, m.ErrorObj.activeSelf);
            Engine.Step();
            Assert.Equal(1000, PlayerPrefs.GetInt("mainMoney")); // the ad still plays, by design
        }
        finally { Ping.Host = old; }
    }

    [Fact]
    public void DateCounterShowsTheTimeLeftAndUnlocksTheLadderOnlyAWholeSecondPast24Hours()
    {
        PlayerPrefs.SetInt("RewardedVideo", 5);
        PlayerPrefs.SetString("sysString", Ago(24 * 3600 - 90.5));
        var d = Make<DateCounter>();
        // The button is added disabled, so the test can see the counter enable it when the wait
        // ends.
        d.ShowAd1obj.AddComponent<Button>().enabled = false;
        d.gameObject.SetActive(true);
        Engine.Step();
        // 90.5 s left shows as 0:01:30, the half second dropped.
        Assert.Equal("0:01:30", d.maradtIdo.text);

        // Half a second past, the seconds left truncate to 0: still shown as 0:00:00 and locked.
        PlayerPrefs.SetString("sysString", Ago(24 * 3600 + 0.5));
        Engine.Step();
        Assert.Equal("0:00:00", d.maradtIdo.text);
        Assert.Equal(5, PlayerPrefs.GetInt("RewardedVideo"));

        // Two whole seconds past 24 hours resets the ladder to step 0 and unlocks the first
        // button.
        PlayerPrefs.SetString("sysString", Ago(24 * 3600 + 2));
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("RewardedVideo"));
        Assert.True(d.ShowAd1obj.GetComponent<Button>().enabled);
        Assert.False(d.Ad1Black.activeSelf);
        Assert.False(d.TimeToAds.activeSelf);
        Assert.Equal(1.1f, d.ShowAd1.localScale.y, 3);
        NoScriptErrors();
    }

    /// <summary>
    /// Facebook has 90.5 s left of its 12-hour wait, while Twitter's wait ended 2 s ago.
    /// </summary>
    [Fact]
    public void FBShareTimerCountsDownOneNetworkAndClearsThePassedOne()
    {
        PlayerPrefs.SetInt("mainMoney", 2500);
        PlayerPrefs.SetInt("isSharedPhoto", 1);
        PlayerPrefs.SetString("sysStringFB", Ago(12 * 3600 - 90.5));
        PlayerPrefs.SetInt("isSharedPhotoTW", 1);
        PlayerPrefs.SetString("sysStringTW", Ago(12 * 3600 + 2));
        var t = Make<FBShareTimer>();
        t.TW2000.SetActive(false);
        t.gameObject.SetActive(true);
        Engine.Step();
        // The running wait hides the Facebook reward badge; the passed one clears its flag and
        // text and shows its badge again.
        Assert.Equal("- unitl 0:01:30", t.maradtIdo.text);
        Assert.False(t.FB2000.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("isSharedPhotoTW"));
        Assert.Equal("", t.maradtIdoTW.text);
        Assert.True(t.TW2000.activeSelf);
        // The money text here has no digit grouping: 2500 shows as "2500 $".
        Assert.Equal("2500 $", t.moneyText.text);
        NoScriptErrors();
    }

    /// <summary>Photo mode as a scene holds it: in game the race camera CameraReflect, in the menu cam_fg.</summary>
    GameObject cam, blob;
    /// <summary>
    /// Creates the camera, blob shadow and Beautify objects before the share script is activated,
    /// and gives skidSmoke a ParticleRenderer whose material the screenshot swaps.
    /// </summary>
    FBScreenshotShare Photo(bool ingame)
    {
        cam = ingame ? Obj("CameraReflect", null, typeof(SunShafts), typeof(CC_FastVignette))
            : Obj("cam_fg", null, typeof(CameraRotate), typeof(CamRotateMenu), typeof(CC_FastVignette));
        blob = Obj("Blob", "BlobShadow");
        Obj("Beautify", null, typeof(Beautify));
        var s = Make<FBScreenshotShare>();
        s.isIngame = ingame;
        s.skidSmoke.AddComponent<ParticleRenderer>();
        s.gameObject.SetActive(true);
        return s;
    }

    [Theory]
    [InlineData(0, 3, false, false, 1280)]
    [InlineData(1, 2, false, true, 1536)]
    [InlineData(2, 1, true, true, 1920)]
    public void SetGraphicsPicksQualityShaftsBlobShadowsAndResolution(int level, int fromTop, bool shafts, bool blobs, int width)
    {
        // With a saved 1920x1080, level 0 gives width 1280, level 1 gives 1536 (80% of 1920) and
        // level 2 the full 1920.
        PlayerPrefs.SetInt("resolution_width", 1920);
        PlayerPrefs.SetInt("resolution_height", 1080);
        FBScreenshotShare s = Photo(true);
        s.setGraphics(level);
        // The width is read and Screen reset to 1280x720 before any assertion, so a failing row
        // cannot leave the static Screen changed for other tests.
        int w = Screen.width;
        Screen.SetResolution(1280, 720, true);
        Assert.Equal(width, w);
        Assert.Equal(level, PlayerPrefs.GetFloat("graphLevel"));
        // The quality level counts from the top of the names: fromTop 3 of 6 names is level 3, 2
        // is level 4 and 1 is level 5.
        Assert.Equal(QualitySettings.names.Length - fromTop, QualitySettings.GetQualityLevel());
        Assert.Equal(shafts, cam.GetComponent<SunShafts>().enabled);
        Assert.Equal(blobs, blob.activeSelf);
    }

    [Theory]
    [InlineData(false)] // the menu waits 0.7 s of scaled time
    [InlineData(true)]  // in game it waits 0.7 s of real time, even paused
    public void TakeScreenshotRaisesWhatThePlayerTurnedOffAndPutsItBack(bool ingame)
    {
        PlayerPrefs.SetFloat("graphLevel", 1);
        QualitySettings.SetQualityLevel(4);
        FBScreenshotShare s = Photo(ingame);
        // In the menu the shafts camera is a separate CameraReflect, created after the share
        // script has started.
        SunShafts shafts = (ingame ? cam : Obj("CameraReflect", null, typeof(SunShafts))).GetComponent<SunShafts>();
        var vignette = cam.GetComponent<CC_FastVignette>();
        // The vignette starts off, so the test can see TakeScreenshot turn it on and restore it.
        vignette.enabled = false;
        bool beautify = Beautify.instance.enabled;
        s.OpenScreenshotMenu();
        Assert.False(s.canvas.activeSelf);
        Assert.False(s.sideCam.activeSelf);
        Assert.True(s.canvasScreensoht.activeSelf);
        if (!ingame) Assert.True(cam.GetComponent<CamRotateMenu>().enabled && !cam.GetComponent<CameraRotate>().enabled);

        // With time paused, only a real-time wait can end in game.
        if (ingame) Time.timeScale = 0;
        s.TakeScreenshot();
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.True(vignette.enabled);
        Assert.Equal(LightShadows.Soft, s.mainLight.shadows);
        Assert.NotEqual(beautify, Beautify.instance.enabled);
        Assert.Same(s.mat_soft, s.skidSmoke.GetComponent<ParticleRenderer>().material);
        Assert.True(shafts.enabled);
        Assert.True(s.ICR_Text.activeSelf);
        Assert.False(s.BackButton.activeSelf || s.TakeScreenshotButton.activeSelf || s.FB_Button.activeSelf);
        // After 34 frames the raised settings still hold; two more frames put everything back.
        Engine.Step(34);
        Assert.True(s.ICR_Text.activeSelf);
        Engine.Step(2);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Assert.False(vignette.enabled);
        Assert.Equal(LightShadows.None, s.mainLight.shadows);
        Assert.Equal(beautify, Beautify.instance.enabled);
        Assert.Same(s.mat_regular, s.skidSmoke.GetComponent<ParticleRenderer>().material);
        Assert.False(shafts.enabled);
        Assert.False(s.ICR_Text.activeSelf);
        Assert.True(s.BackButton.activeSelf && s.TakeScreenshotButton.activeSelf && s.FB_Button.activeSelf);

        s.CloseScreenshotMenu();
        Assert.True(s.canvas.activeSelf);
        Assert.False(s.sideCam.activeSelf); // back only at graphics level 2
        Assert.False(s.canvasScreensoht.activeSelf);
        if (!ingame) Assert.True(!cam.GetComponent<CamRotateMenu>().enabled && cam.GetComponent<CameraRotate>().enabled);
        NoScriptErrors();
    }

    [Fact]
    public void SharingOnEachNetworkPays2000OncePerWait()
    {
        FBScreenshotShare s = Photo(false);
        s.TakeScreenshot();
        // The second Facebook share pays nothing more, so two networks give 4000 in all.
        string o = Out(() => { s.ShareScreenshotOnFB(); s.ShareScreenshotOnFB(); s.ShareScreenshotOnTW(); });
        Assert.Contains("[share] FBShareComposer: share message with a screenshot", o);
        Assert.Contains("[share] TwitterShareComposer: share message with a screenshot", o);
        Assert.Equal(4000, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("isSharedPhoto"));
        Assert.Equal(1, PlayerPrefs.GetInt("isSharedPhotoTW"));
        // The share time is saved as a ToBinary string within 5 s of now.
        Assert.True((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("sysStringFB")))).TotalSeconds < 5);
        // After 51 frames the Facebook button is gone and the back button is shown again.
        Engine.Step(51);
        Assert.False(s.FB_Button.activeSelf);
        Assert.True(s.BackButton.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void WithNoAccountOnTheDeviceSharingShowsTheAlertAndPaysNothing()
    {
        FBScreenshotShare s = Photo(false);
        s.TakeScreenshot();
        // The account flags are static and restored in finally, so later sharing tests find
        // accounts again.
        Sharing.FacebookAccount = Sharing.TwitterAccount = false;
        string o;
        try { o = Out(() => { s.ShareScreenshotOnFB(); s.ShareScreenshotOnTW(); }); }
        finally { Sharing.FacebookAccount = Sharing.TwitterAccount = true; }
        Assert.Contains("Facebook is not avaiable. Please log in!", o);
        Assert.Contains("Twitter is not avaiable. Please log in!", o);
        // With no account, no share composer line is printed at all.
        Assert.DoesNotContain("[share]", o);
        Assert.Equal(0, PlayerPrefs.GetInt("mainMoney"));
    }

    [Fact]
    public void FinishCircleVideoPaysTheRaceRewardAgainAndGreysTheButtons()
    {
        Obj("BestTime", null, typeof(Text));
        Obj("Timer");
        Obj("CountdownTimerText", null, typeof(Text));
        var timer = Make<TimerScript>("TimerStarter");
        // The timer object is active but its script disabled, so it does not run while the finish
        // scripts start.
        timer.enabled = false;
        timer.gameObject.SetActive(true);
        var f = Make<FinishCircle>();
        foreach (GameObject b in new[] { f.RewardedVidButton, f.RewardedVidButtonMP })
        {
            b.AddComponent<Button>();
            b.AddComponent<Image>();
        }
        f.gameObject.SetActive(true);
        // Starting the finish pays the race reward of 500 once.
        Engine.Step();
        Assert.Equal(500, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal("get +500 $", f.RewardedButtonText.text);
        // Watching pays the same 500 again, for 1000 in all.
        f.ShowAdvertisement();
        Engine.Step();
        Assert.Equal(1000, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal("Watched", f.RewardedButtonText.text);
        Assert.Equal("Watched", f.RewardedButtonTextMP.text);
        Assert.False(f.RewardedVidButton.GetComponent<Button>().enabled || f.RewardedVidButtonMP.GetComponent<Button>().enabled);
        // The greyed buttons get alpha 0.388 and no green.
        Assert.Equal(0.388f, f.RewardedVidButton.GetComponent<Image>().color.a, 3);
        Assert.Equal(0f, f.RewardedVidButton.GetComponent<Image>().color.g);
        NoScriptErrors();
    }

    [Fact]
    public void CarWreckCounterVideoPlaysAndPaysNothing()
    {
        PlayerPrefs.SetInt("mainMoney", 300);
        // Menu also leaves RewardedVideo at 0, which the video must not change.
        Menu(0); // the garage menu's ad panel starts the ad service
        var c = Make<CarWreckCounter>();
        c.gameObject.SetActive(true);
        Engine.Step();
        c.ShowAdvertisement();
        Engine.Step(2);
        // The ad counts as shown, yet mainMoney keeps its 300.
        Assert.Equal(1, Advertisement.ShownCount);
        Assert.Equal(300, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal(0, PlayerPrefs.GetInt("RewardedVideo"));
        NoScriptErrors();
    }
}
