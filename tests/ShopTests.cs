/*
 * Checks the garage colour shop, the options menu and the wrecked-car timer through the engine
 * harness. Garage, Options and Wreck each seed PlayerPrefs, build and activate one component and
 * return it; the tests then call its button methods in the order a player would and read the
 * resulting PlayerPrefs, texts, active menus, colours and timeScale. Near compares colours with a
 * tolerance so four-digit fractions still match, and colorBlack is compared exactly with the play
 * text once the car can be used.
 */
using System;
using System.Linq;
using BeautifyEffect;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : EngineTest
{
    /// <summary>
    /// The body colours the tests expect for saved colour indices 3 and 4.
    /// </summary>
    static readonly Color Red3 = new Color(0.5725f, 0f, 0f), Orange4 = new Color(0.5960f, 0.3921f, 0.0313f);

    /// <summary>
    /// Passes when the absolute RGB differences sum below 0.01, ignoring alpha: 0.5725 against 0.57
    /// differs by 0.0025 and passes.
    /// </summary>
    static void Near(Color want, Color got) =>
        Assert.True(Math.Abs(want.r - got.r) + Math.Abs(want.g - got.g) + Math.Abs(want.b - got.b) < 0.01f, $"{want.r},{want.g},{want.b} != {got.r},{got.g},{got.b}");

    /// <summary>
    /// Starts with car 0, body colour 3 and highlight colour 2 saved, so the first frame shows Red3
    /// with the dark red highlight.
    /// </summary>
    static ColorChange Garage(int money)
    {
        PlayerPrefs.SetInt("carInGame", 0);
        PlayerPrefs.SetInt("VftsColor", 3);
        PlayerPrefs.SetInt("VftsSpecColor", 2);
        PlayerPrefs.SetInt("mainMoney", money);
        var c = Make<ColorChange>();
        c.gameObject.SetActive(true);
        Engine.Step();
        return c;
    }

    [Fact]
    public void ColorChangeBuysBodyAndHighlightColoursWithMoney()
    {
        var c = Garage(10000);
        Near(Red3, c.vfts.color);
        Near(new Color(0.2627f, 0f, 0f), c.vfts.GetColor("_SpecColor"));

        // Browsing to another colour swaps OK for Buy and shows the 2,000 price; the preview
        // reaches Orange4 only after 3 s.
        c.OpenColorMenu();
        Assert.True(c.colorMenu.activeSelf && c.okButton.activeSelf && !c.buyButton.activeSelf);
        c.nextColor();
        Assert.True(c.buyButton.activeSelf && !c.okButton.activeSelf);
        Assert.Equal("2,000", c.priceText1.text);
        Engine.Run(3);
        Near(Orange4, c.vfts.color);
        // buyColor pauses the game for confirmation; buyColorFinal takes 2000 from 10000, saves
        // index 4, returns to the colour menu and resumes.
        c.buyColor();
        Assert.Equal(0f, Time.timeScale);
        c.buyColorFinal();
        Assert.Equal(4, PlayerPrefs.GetInt("VftsColor"));
        Assert.Equal(8000, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal("8000 $", c.moneyText.text);
        Assert.True(c.okButton.activeSelf && c.colorMenu.activeSelf && !c.buyColorMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Browsing and then backing out returns the preview to the bought colour and saves nothing
        // new.
        c.nextColor();
        Engine.Run(3);
        c.backButton();
        Engine.Run(3);
        Near(Orange4, c.vfts.color);
        Assert.Equal(4, PlayerPrefs.GetInt("VftsColor"));
        c.okColor();

        // The highlight colour costs 4000, and its price is written with a dot separator unlike
        // the body price; buying it saves index 3 and leaves 4000.
        c.OpenColorMenu2();
        Assert.True(c.SpecPoint2.activeSelf);
        c.nextColor2();
        Near(Red3, c.vfts.GetColor("_SpecColor"));
        Assert.Equal("4.000 $", c.priceText2.text);
        c.buySpecColor();
        c.buyColorFinal();
        Assert.Equal(3, PlayerPrefs.GetInt("VftsSpecColor"));
        Assert.Equal(4000, PlayerPrefs.GetInt("mainMoney"));
        Assert.True(c.okButton2.activeSelf && c.colorMenu2.activeSelf);
        // Here backing out restores the highlight at once, with no wait.
        c.nextColor2();
        c.backButton2();
        Near(Red3, c.vfts.GetColor("_SpecColor"));
        Assert.Equal(3, PlayerPrefs.GetInt("VftsSpecColor"));
        NoScriptErrors();
    }

    [Fact]
    public void ColorChangeWithoutEnoughMoneyBuysNothingAndBackRollsThePreviewBack()
    {
        // 100 is below both prices, so each purchase shows notEnoughMoney and no key or money
        // changes.
        var c = Garage(100);
        c.OpenColorMenu();
        c.nextColor();
        c.buyColor();
        c.buyColorFinal();
        Assert.True(c.notEnoughMoney.activeSelf);
        c.notBuyColor();
        Assert.True(c.colorMenu.activeSelf && !c.notEnoughMoney.activeSelf);
        Engine.Run(3);
        c.backButton();
        Engine.Run(3);
        Near(Red3, c.vfts.color);
        Assert.True(c.modifyMenu.activeSelf && !c.colorMenu.activeSelf);

        c.OpenColorMenu2();
        c.nextColor2();
        c.buySpecColor();
        c.buyColorFinal();
        Assert.True(c.notEnoughMoney.activeSelf);
        // BuyCoins opens the coin shop and saves 3 in tuningOrCar, which OptionsMenu.BackToMainIAP
        // maps back to BuyColorMenu in the coin-shop test.
        c.BuyCoins();
        Assert.True(c.BuyCoinsMenu.activeSelf && !c.buyColorMenu.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("tuningOrCar"));
        c.backButton2();
        Near(new Color(0.2627f, 0f, 0f), c.vfts.GetColor("_SpecColor"));
        Assert.Equal(3, PlayerPrefs.GetInt("VftsColor"));
        Assert.Equal(2, PlayerPrefs.GetInt("VftsSpecColor"));
        Assert.Equal(100, PlayerPrefs.GetInt("mainMoney"));
        NoScriptErrors();
    }

    static OptionsMenu Options()
    {
        // Beautify starts disabled so the test can see the menu enable it; each toggle button gets
        // an Image for its tint, and the foreground camera gets the vignette the menu switches.
        var beautify = Obj("Beautify", null, typeof(Beautify)).GetComponent<Beautify>();
        beautify.enabled = false;
        var o = Make<OptionsMenu>();
        foreach (var b in new[] { o.CCButton, o.RRButton, o.MBButton, o.DSButton, o.vignetteButton }) b.AddComponent<Image>();
        o.cam_fg.AddComponent<CC_FastVignette>();
        o.gameObject.SetActive(true);
        return o;
    }

    static Color Tint(GameObject button) => button.GetComponent<Image>().color;

    [Fact]
    public void OptionsMenuShowsEverySavedSettingAndEachToggleFlipsIt()
    {
        // Every toggle starts at 1 and graphLevel at 2; isMotionBlur is never set, so motion blur
        // starts OFF and its button's green tint is 0.
        foreach (var key in new[] { "isColorCorrection", "isRealtimeReflect", "isShadowsEnabled", "tiltOrButton", "kph_Mph", "is_arcade", "isVignette" })
            PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetFloat("graphLevel", 2);
        PlayerPrefs.SetInt("resolution_width", 1920);
        PlayerPrefs.SetInt("resolution_height", 1080);
        var o = Options();
        Assert.Equal(new[] { "ON", "ON", "OFF", "ON", "BUTTON", "MPH", "ARCADE", "ON" },
            new[] { o.CCButtonText.text, o.RRButtonText.text, o.MBButtonText.text, o.DSButtonText.text, o.controllButText.text, o.unitButtText.text, o.StyleButtonText.text, o.vignetteButtonText.text });
        Assert.True(Beautify.instance.enabled && o.cam_fg.GetComponent<CC_FastVignette>().enabled);
        Assert.Equal(0f, Tint(o.MBButton).g);
        Assert.Equal(1f, Tint(o.CCButton).g);
        // graphLevel 2 selects the top quality level.
        Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
        Assert.True(o.particles.activeSelf && o.SideBlurredCam.activeSelf);
        Assert.Equal(1920, Screen.width);

        // One call of each setter flips each setting; turning motion blur on also shows warning,
        // and SIMULATION text is drawn at size 35.
        o.setColorCorrection2(); o.setRealtimeReflection(); o.setMotionBlur(); o.setDynamicShadow();
        o.setControl(); o.kphOrMph(); o.setArcadeOrSimulation(); o.SetVignette();
        Assert.Equal(new[] { "OFF", "OFF", "ON", "OFF", "TILT", "KPH", "SIMULATION", "OFF" },
            new[] { o.CCButtonText.text, o.RRButtonText.text, o.MBButtonText.text, o.DSButtonText.text, o.controllButText.text, o.unitButtText.text, o.StyleButtonText.text, o.vignetteButtonText.text });
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0, 0 }, new[] { "isColorCorrection", "isRealtimeReflect", "isMotionBlur", "isShadowsEnabled", "tiltOrButton", "kph_Mph", "is_arcade", "isVignette" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.True(!Beautify.instance.enabled && !o.cam_fg.GetComponent<CC_FastVignette>().enabled && o.warning.activeSelf);
        Assert.Equal(1f, Tint(o.MBButton).g);
        Assert.Equal(0f, Tint(o.CCButton).g);
        Assert.Equal(35, o.StyleButtonText.fontSize);
        // After the warning is closed, a second motion-blur call turns it back off without
        // reopening it.
        o.closeWarning();
        o.setMotionBlur();
        Assert.Equal("OFF", o.MBButtonText.text);
        Assert.False(o.warning.activeSelf);
        NoScriptErrors();
    }

    /// <summary>
    /// graphLevel 0 picks the third quality level from the top and 1 the second, with particles
    /// only at 1. On Android the width follows the saved 1920: 1920 × 2/3 = 1280 at level 0, 1920 ×
    /// 0.8 = 1536 at level 1; elsewhere the 999 set beforehand stays.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, 0, 3, false, 1280)]
    [InlineData(RuntimePlatform.Android, 1, 2, true, 1536)]
    [InlineData(RuntimePlatform.IPhonePlayer, 1, 2, true, 999)]
    public void OptionsMenuGraphicsLevelSetsQualityParticlesAndAndroidResolution(RuntimePlatform platform, float level, int fromTop, bool particles, int width)
    {
        PlayerPrefs.SetInt("resolution_width", 1920);
        PlayerPrefs.SetInt("resolution_height", 1080);
        var o = Options();
        Application.platform = platform;
        Screen.SetResolution(999, 999, true);
        o.setGraphics(level);
        Assert.Equal(level, PlayerPrefs.GetFloat("graphLevel"));
        Assert.Equal(QualitySettings.names.Length - fromTop, QualitySettings.GetQualityLevel());
        Assert.Equal(particles, o.particles.activeSelf);
        Assert.False(o.SideBlurredCam.activeSelf);
        Assert.Equal(width, Screen.width);
    }

    [Fact]
    public void OptionsMenuScreensOpenAndReturnToTheMainMenu()
    {
        PlayerPrefs.SetFloat("graphLevel", 2);
        var o = Options();
        // EnterOptions pauses the game behind a blurred camera and BackToMain resumes it; liking
        // the page saves isFBliked, closes the social menu and hides the second like button.
        o.EnterOptions();
        Assert.True(o.OptionsMenuObj.activeSelf && o.BlurredCam.activeSelf && !o.mainMenu2.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        o.EnterCredits();
        Assert.True(o.creditsMenu.activeSelf && !o.OptionsMenuObj.activeSelf);
        o.BackFromCredits();
        Assert.True(o.OptionsMenuObj.activeSelf && !o.creditsMenu.activeSelf);
        o.BackToMain();
        Assert.True(o.mainMenu2.activeSelf && o.SideBlurredCam.activeSelf && !o.OptionsMenuObj.activeSelf && !o.BlurredCam.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        o.EnterSocialM();
        Assert.True(o.SocialMediaMenu.activeSelf && !o.mainMenu2.activeSelf);
        o.BackFromSocial();
        Assert.True(o.mainMenu2.activeSelf && !o.SocialMediaMenu.activeSelf);
        o.EnterSocialM();
        o.LikeFBPage();
        Assert.Equal(1, PlayerPrefs.GetInt("isFBliked"));
        Assert.True(o.mainMenu2.activeSelf && !o.SocialMediaMenu.activeSelf && !o.LikeButton2_2.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0, "mainMenu2")]
    [InlineData(1, "BuyTuningMenu")]
    [InlineData(2, "BuyMenu")]
    [InlineData(3, "BuyColorMenu")]
    [InlineData(4, "buyTyreMenu")]
    [InlineData(5, "buyHelmetMenu")]
    [InlineData(6, "repairMenu")]
    [InlineData(7, "cabalaMenu")]
    public void OptionsMenuCoinShopReturnsToTheScreenThatOpenedIt(int tuningOrCar, string opener)
    {
        // EnterIAP resets tuningOrCar to 0. BackToMainIAP reopens the screen the key names, looked
        // up here by field name, and resumes time only for 0, the main menu.
        var o = Options();
        o.EnterIAP();
        Assert.True(o.BuyCoinsMenu.activeSelf && !o.mainMenu2.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("tuningOrCar"));
        var back = (GameObject)typeof(OptionsMenu).GetField(opener).GetValue(o);
        back.SetActive(false);
        PlayerPrefs.SetInt("tuningOrCar", tuningOrCar);
        o.BackToMainIAP();
        Assert.True(back.activeSelf && !o.BuyCoinsMenu.activeSelf);
        Assert.Equal(tuningOrCar == 0 ? 1f : 0f, Time.timeScale);
    }

    static CarWreckCounter Wreck(int flag, TimeSpan ago, int coins)
    {
        // Car 10 with the wreck flag and a wreck time stored as DateTime.ToBinary text, ago before
        // now; one frame lets the counter read them.
        PlayerPrefs.SetInt("carInGame", 10);
        PlayerPrefs.SetInt("isDaciaWrecked", flag);
        PlayerPrefs.SetString("daciaWreckedTime", DateTime.Now.Subtract(ago).ToBinary().ToString());
        PlayerPrefs.SetInt("coolMoney", coins);
        var w = Make<CarWreckCounter>();
        w.gameObject.SetActive(true);
        Engine.Step();
        return w;
    }

    [Fact]
    public void CarWreckCounterCountsDownAndRepairsWithCoins()
    {
        // 30 min 30 s ago leaves 1:29:29 of about two hours, and the repair price is 44 coins;
        // with about 59 minutes left it is 29.
        var w = Wreck(1, new TimeSpan(0, 30, 30), 50);
        Assert.Equal("1:29:29", w.maradtIdo.text);
        Assert.Equal("RepaiR: 44", w.moneyText.text);
        Assert.Equal("RepaiRing...", w.repairText.text);
        Assert.True(w.wreckedImage.activeSelf && !w.maintainingImage.activeSelf);
        w.openRepairNowMenu();
        Assert.True(w.repairNowMenu.activeSelf && !w.isWreckedObj.activeSelf);
        // Repairing spends 44 of 50 coins, leaving 6, and clears the flag; afterwards the
        // countdown text stops changing and the play text is black.
        w.repairNow();
        Assert.Equal(0, PlayerPrefs.GetInt("isDaciaWrecked"));
        Assert.Equal(6, PlayerPrefs.GetInt("coolMoney"));
        Assert.Equal("6", w.coolMoneyText_1.text);
        Assert.False(w.repairNowMenu.activeSelf);
        string left = w.maradtIdo.text;
        Engine.Run(2);
        Assert.Equal((colorBlack, left), (w.play1text.color, w.maradtIdo.text));
        NoScriptErrors();
    }

    [Fact]
    public void CarWreckCounterWithoutEnoughCoinsOffersTheCoinShopOrCancel()
    {
        // With 10 coins against a price of 29 nothing is spent; BuyCoins saves 6 in tuningOrCar,
        // which the options coin shop maps back to repairMenu.
        var w = Wreck(1, new TimeSpan(1, 0, 30), 10);
        Assert.Equal("RepaiR: 29", w.moneyText.text);
        w.openRepairNowMenu();
        w.repairNow();
        Assert.True(w.notEnoughMoney.activeSelf && w.repairNowMenu.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isDaciaWrecked"));
        Assert.Equal(10, PlayerPrefs.GetInt("coolMoney"));
        w.BuyCoins();
        Assert.True(w.buyCoinsMenu.activeSelf && !w.notEnoughMoney.activeSelf && !w.repairMenu.activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("tuningOrCar"));
        w.canelRepairMenu();
        Assert.True(w.isWreckedObj.activeSelf && !w.repairNowMenu.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void CarWreckCounterClearsTheFlagWhenTheTimeHasPassed()
    {
        // With flag 2 and just over two hours passed, the counter shows maintaining... and clears
        // the flag on its first frame.
        var w = Wreck(2, new TimeSpan(2, 0, 5), 0);
        Assert.Equal("maintaining...", w.repairText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("isDaciaWrecked"));
        Assert.False(w.isWreckedObj.activeSelf);
        Assert.Equal(colorBlack, w.play1text.color);
        NoScriptErrors();
    }

    static readonly Color colorBlack = new Color(0, 0, 0, 1);
}
