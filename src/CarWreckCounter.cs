/*
 * Shows a repair countdown for the car chosen by the carInGame pref, and lets the player pay
 * coolMoney to end it early. OnEnable resets the state flags and calls carWreckChecker, which
 * reads that car's wreck pref and picks its timestamp key, countdown length and maintaining state.
 * Each frame Update decodes the stored wreck time, writes the remaining h:mm:ss into maradtIdo,
 * greys the menu labels and clears the wreck pref once time runs out. costCalculator then prices
 * the remaining time from the hour and minute fields Update left behind, and repairNow charges
 * that price. The menu methods show and hide panels and the side camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class CarWreckCounter : MonoBehaviour {

    public GameObject repairNowMenu, money1, money2, mainmenu1, mainmenu2, options1, options2, sideImage1, sideImage2, sideCam;
    public GameObject isWreckedObj, wreckedImage, maintainingImage;
    /// <summary>
    /// True only while carWreckChecker found the current car's pref at 1 or more and the countdown
    /// has not run out or been paid off; it drives the per-frame branch in Update.
    /// </summary>
    bool isWrecked;
    /// <summary>
    /// Set when the car's pref is exactly 2; it only chooses which image and label OnEnable shows.
    /// </summary>
    bool isMaintaining;
    float timer;
    public Text maradtIdo, moneyText, moneyText2, repairText;
    long temp;
    System.DateTime currentDate, oldDate;
    /// <summary>
    /// x is the remaining whole seconds, and orak, percek and masodpercek are its hours, minutes
    /// and seconds; they are fields so costCalculator can read what the last Update computed.
    /// </summary>
    int orak, percek, masodpercek, x;
    string percekStr, mpStr;
    /// <summary>
    /// Countdown length; carWreckChecker replaces this 12-hour starting value with the current
    /// car's length whenever it sets isWrecked.
    /// </summary>
    System.TimeSpan timespan = new System.TimeSpan(12, 0, 0);
    System. TimeSpan dif2, difference;

    string wreckedCarTime, wreckedCarName;
    int repairCost, plusMinutes, finalCost;

    Color colorBlack = new Color(0, 0, 0, 1);
    /// <summary>
    /// The same black at half alpha, used to grey out the labels while the car is wrecked.
    /// </summary>
    Color colorGray = new Color(0, 0, 0, 0.5f);

    public Text coolMoneyText_1, coolMoneyText_2;
    public GameObject notEnoughMoney;
    public GameObject repairMenu;
    public GameObject buyCoinsMenu;

    public Text driver1text, driver2text, play1text, play2text, modifie1text, modifie2text;

    /// <summary>
    /// Restores the six menu labels to opaque black, undoing the grey that Update applies while a
    /// countdown runs.
    /// </summary>
    public void setColorsBlack()
    {
        driver1text.color = colorBlack;
        driver2text.color = colorBlack;
        play1text.color = colorBlack;
        play2text.color = colorBlack;
        modifie1text.color = colorBlack;
        modifie2text.color = colorBlack;
    }
    private void OnEnable()
    {
        setColorsBlack();
        // carWreckChecker only ever sets these flags to true, so they must be reset here, or a car
        // that is no longer wrecked would still count as wrecked from an earlier enable.
        isWrecked = false; //fontos! ne törölheted ki!
        isMaintaining = false;
        // Must run before the image choice below, because it decides isMaintaining.
        carWreckChecker();
        if(isMaintaining)
        {
            maintainingImage.SetActive(true);
            wreckedImage.SetActive(false);
            repairText.text = "maintaining...";
        }
        else
        {
            maintainingImage.SetActive(false);
            wreckedImage.SetActive(true);
            repairText.text = "RepaiRing...";
        }
        notEnoughMoney.SetActive(false);
    }
    // Update is called once per frame
    void Update () {
        if (isWrecked)
        {
            // The pref under wreckedCarTime must hold, as text, a long from DateTime.ToBinary,
            // since FromBinary turns it back into the moment of the wreck.
            temp = System.Convert.ToInt64(PlayerPrefs.GetString(wreckedCarTime));
            oldDate = System.DateTime.FromBinary(temp);
            currentDate = System.DateTime.Now;
            difference = currentDate.Subtract(oldDate);
            // Remaining time is the car's countdown minus the elapsed time, and it goes negative
            // once the countdown has passed.
            dif2 = timespan - difference;
            x = (int)dif2.TotalSeconds;

            // Example: with 1 h 15 min left, x = 4500, so orak = 1, percek = 15, masodpercek = 0
            // and the label reads 1:15:00; hours are not zero-padded.
            orak = x / 3600;
            percek = (x % 3600) / 60;
            masodpercek = (x % 3600) % 60;
            percekStr = percek.ToString("00");
            mpStr = masodpercek.ToString("00");
            maradtIdo.text = orak + ":" + percekStr + ":" + mpStr.ToString();
            // Greyed every frame while wrecked; the else branch and the expiry branch turn them
            // black again.
            driver1text.color = colorGray;
            driver2text.color = colorGray;
            play1text.color = colorGray;
            play2text.color = colorGray;
            modifie1text.color = colorGray;
            modifie2text.color = colorGray;
        }
        else
        {
            setColorsBlack();
        }
    
    
        // x keeps its last value when no countdown runs, so the isWrecked test limits this branch
        // to a live countdown. Setting the car's pref to 0 keeps it repaired across reloads, and
        // the wreck overlay is hidden.
        if (x < 0 && isWrecked)
        {
            setColorsBlack();
            PlayerPrefs.SetInt(wreckedCarName, 0);
            isWrecked = false;
            isWreckedObj.SetActive(false);
        }
        // Runs every frame, so finalCost follows the time shown in the last frame when repairNow
        // reads it.
        costCalculator();
    }

    /// <summary>
    /// Prices the remaining time at one unit per two whole minutes, ignoring seconds, with a floor
    /// of 1 and a price of 0 only when all three fields are zero. Examples: 0:03:40 gives (0 + 3) /
    /// 2 = 1; 1:15:00 gives (60 + 15) / 2 = 37; 0:00:30 gives 0, raised to 1.
    /// </summary>
    public void costCalculator()
    {
        plusMinutes = 60 * orak;
        finalCost = (plusMinutes + percek) / 2;
        if (finalCost < 1)
        {
            finalCost = 1;
        }
        // All-zero fields mean that no time remains, or that no countdown has run yet on this
        // component, so the price drops to 0.
        if(percek == 0 && masodpercek == 0 && orak == 0)
        {
            finalCost = 0;
        }
        // The "n0" format adds group separators and drops decimals, following the current culture.
        moneyText.text = "RepaiR: " + finalCost.ToString("n0");
        moneyText2.text = finalCost.ToString("n0");
        Debug.Log("FINAL_COST " + finalCost.ToString());
    }

    /// <summary>
    /// Hides the wreck overlay, both side images and the side camera while the repair confirmation
    /// menu is open.
    /// </summary>
    public void openRepairNowMenu()
    {
        isWreckedObj.SetActive(false);
        sideImage1.SetActive(false);
        sideImage2.SetActive(false);
        sideCam.SetActive(false);
        repairNowMenu.SetActive(true);
    }

    public void canelRepairMenu()
    {
        isWreckedObj.SetActive(true);
        sideImage2.SetActive(true);
        // The side camera comes back only when the graphLevel pref is exactly 2.
        if (PlayerPrefs.GetFloat("graphLevel") == 2f) { sideCam.SetActive(true); }
        else { sideCam.SetActive(false); }
        repairNowMenu.SetActive(false);
    }

    /// <summary>
    /// Charges finalCost from the coolMoney pref when the balance is at least that much; an equal
    /// balance is enough and leaves 0.
    /// </summary>
    public void repairNow()
    {
        int coolPrefs = PlayerPrefs.GetInt("coolMoney");
        if (coolPrefs >= finalCost)
        {
            // Clears the current car's wreck pref, using the same index-to-key table as
            // carWreckChecker; an index outside 0 to 13 clears nothing but the price is still
            // charged.
            switch (PlayerPrefs.GetInt("carInGame"))
            {
                case 0:
                    if (PlayerPrefs.GetInt("isVftsWrecked") >= 1) { PlayerPrefs.SetInt("isVftsWrecked", 0); }
                    break;
                case 1:
                    if (PlayerPrefs.GetInt("isVgaWrecked") >= 1) { PlayerPrefs.SetInt("isVgaWrecked", 0); }
                    break;
                case 2:
                    if (PlayerPrefs.GetInt("isWarnyuWrecked") >= 1) { PlayerPrefs.SetInt("isWarnyuWrecked", 0); }
                    break;
                case 3:
                    if (PlayerPrefs.GetInt("ismelkusWrecked") >= 1) { PlayerPrefs.SetInt("ismelkusWrecked", 0); }
                    break;
                case 4:
                    if (PlayerPrefs.GetInt("isGombosWrecked") >= 1) { PlayerPrefs.SetInt("isGombosWrecked", 0); }
                    break;
                case 5:
                    if (PlayerPrefs.GetInt("isRapidWrecked") >= 1) { PlayerPrefs.SetInt("isRapidWrecked", 0); }
                    break;
                case 6:
                    if (PlayerPrefs.GetInt("isZaporoWrecked") >= 1) { PlayerPrefs.SetInt("isZaporoWrecked", 0); }
                    break;
                case 7:
                    if (PlayerPrefs.GetInt("isZastaWrecked") >= 1) { PlayerPrefs.SetInt("isZastaWrecked", 0); }
                    break;
                case 8:
                    if (PlayerPrefs.GetInt("isT800Wrecked") >= 1) { PlayerPrefs.SetInt("isT800Wrecked", 0); }
                    break;
                case 9:
                    if (PlayerPrefs.GetInt("isKTrabiWrecked") >= 1) { PlayerPrefs.SetInt("isKTrabiWrecked", 0); }
                    break;
                case 10:
                    if (PlayerPrefs.GetInt("isDaciaWrecked") >= 1) { PlayerPrefs.SetInt("isDaciaWrecked", 0); }
                    break;
                case 11:
                    if (PlayerPrefs.GetInt("isKispolakWrecked") >= 1) { PlayerPrefs.SetInt("isKispolakWrecked", 0); }
                    break;
                case 12:
                    if (PlayerPrefs.GetInt("isTurboDonkeykWrecked") >= 1) { PlayerPrefs.SetInt("isTurboDonkeykWrecked", 0); }
                    break;
                case 13:
                    if (PlayerPrefs.GetInt("isFavoritWrecked") >= 1) { PlayerPrefs.SetInt("isFavoritWrecked", 0); }
                    break;
            }
            // The on-screen flag is cleared with the pref, so Update stops the countdown at once.
            isWrecked = false;
            sideImage2.SetActive(true);
            if (PlayerPrefs.GetFloat("graphLevel") == 2f) { sideCam.SetActive(true); }
            else { sideCam.SetActive(false); }
            setColorsBlack();
            // The new balance is written to the pref and to both money labels, so they match
            // without a reload.
            coolPrefs -= finalCost;
            PlayerPrefs.SetInt("coolMoney", coolPrefs);
            coolMoneyText_1.text = coolPrefs.ToString("n0");
            coolMoneyText_2.text = coolPrefs.ToString("n0");
            repairNowMenu.SetActive(false);
        }
        else
        {
            // Nothing is charged or cleared here; OnEnable or BuyCoins hides the popup again.
            notEnoughMoney.SetActive(true);
            Debug.Log("NINCS ELÉG VAGÁNYPÉNZ");
        }
    }

    /// <summary>
    /// Maps the carInGame index 0 to 13 to that car's wreck pref, timestamp pref, countdown length
    /// and repairCost. A pref of 1 or more marks the car as wrecked, and exactly 2 also marks it as
    /// maintaining. Any other index, or a pref below 1, leaves the fields as they were, which is
    /// why OnEnable clears the flags first.
    /// </summary>
    void carWreckChecker()
    {
        switch (PlayerPrefs.GetInt("carInGame"))
        {
            case 0:
                if (PlayerPrefs.GetInt("isVftsWrecked") >= 1)
                {
                    wreckedCarTime = "vftsWreckedTime";
                    wreckedCarName = "isVftsWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 5, 0);
                    // repairNow does not charge this value; it charges finalCost, which
                    // costCalculator works out from the time left.
                    repairCost = 2;
                }
                if(PlayerPrefs.GetInt("isVftsWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("isVgaWrecked") >= 1)
                {
                    wreckedCarTime = "vgaWreckedTime";
                    wreckedCarName = "isVgaWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 6, 0);
                    repairCost = 2;
                }
                if (PlayerPrefs.GetInt("isVgaWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("isWarnyuWrecked") >= 1)
                {
                    wreckedCarTime = "warnyuWreckedTime";
                    wreckedCarName = "isWarnyuWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 5, 0);
                    repairCost = 2;
                }
                if (PlayerPrefs.GetInt("isWarnyuWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("ismelkusWrecked") >= 1)
                {
                    wreckedCarTime = "melkusWreckedTime";
                    wreckedCarName = "ismelkusWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 25, 0);
                    repairCost = 13;
                }
                if (PlayerPrefs.GetInt("ismelkusWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("isGombosWrecked") >= 1)
                {
                    wreckedCarTime = "gombosWreckedTime";
                    wreckedCarName = "isGombosWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 15, 0);
                    repairCost = 7;
                }
                if (PlayerPrefs.GetInt("isGombosWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("isRapidWrecked") >= 1)
                {
                    wreckedCarTime = "rapidWreckedTime";
                    wreckedCarName = "isRapidWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 30, 0);
                    repairCost = 15;
                }
                if (PlayerPrefs.GetInt("isRapidWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("isZaporoWrecked") >= 1)
                {
                    wreckedCarTime = "zaporoWreckedTime";
                    wreckedCarName = "isZaporoWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 5, 0);
                    repairCost = 2;
                }
                if (PlayerPrefs.GetInt("isZaporoWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("isZastaWrecked") >= 1)
                {
                    wreckedCarTime = "zastaWreckedTime";
                    wreckedCarName = "isZastaWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 5, 0);
                    repairCost = 2;
                }
                if (PlayerPrefs.GetInt("isZastaWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("isT800Wrecked") >= 1)
                {
                    wreckedCarTime = "t800WreckedTime";
                    wreckedCarName = "isT800Wrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 45, 0);
                    repairCost = 22;
                }
                if (PlayerPrefs.GetInt("isT800Wrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("isKTrabiWrecked") >= 1)
                {
                    wreckedCarTime = "ktrabiWreckedTime";
                    wreckedCarName = "isKTrabiWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(1, 15, 0);
                    repairCost = 37;
                }
                if (PlayerPrefs.GetInt("isKTrabiWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 10:
                if (PlayerPrefs.GetInt("isDaciaWrecked") >= 1)
                {
                    wreckedCarTime = "daciaWreckedTime";
                    wreckedCarName = "isDaciaWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(2, 0, 0);
                    repairCost = 60;
                }
                if (PlayerPrefs.GetInt("isDaciaWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 11:
                if (PlayerPrefs.GetInt("isKispolakWrecked") >= 1)
                {
                    wreckedCarTime = "kispolakWreckedTime";
                    wreckedCarName = "isKispolakWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 15, 0);
                    repairCost = 7;
                }
                if (PlayerPrefs.GetInt("isKispolakWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 12:
                if (PlayerPrefs.GetInt("isTurboDonkeykWrecked") >= 1)
                {
                    wreckedCarTime = "donkeyWreckedTime";
                    wreckedCarName = "isTurboDonkeykWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 30, 0);
                    repairCost = 15;
                }
                if (PlayerPrefs.GetInt("isTurboDonkeykWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
            case 13:
                if (PlayerPrefs.GetInt("isFavoritWrecked") >= 1)
                {
                    wreckedCarTime = "favoritWreckedTime";
                    wreckedCarName = "isFavoritWrecked";
                    isWrecked = true;
                    timespan = new System.TimeSpan(0, 15, 0);
                    repairCost = 7;
                }
                if (PlayerPrefs.GetInt("isFavoritWrecked") == 2)
                {
                    isMaintaining = true;
                }
                break;
        }
    }

    /// <summary>
    /// Swaps the not-enough-money popup and the repair menu for the coin shop, and stores 6 in the
    /// tuningOrCar pref.
    /// </summary>
    public void BuyCoins() { notEnoughMoney.SetActive(false); repairMenu.SetActive(false); buyCoinsMenu.SetActive(true);
        PlayerPrefs.SetInt("tuningOrCar", 6);
            }

    /// <summary>
    /// Shows the rewardedVideo placement only when the ads service reports it ready; otherwise the
    /// call does nothing.
    /// </summary>
    public void ShowAdvertisement()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    /// <summary>
    /// No branch touches money or the wreck state, so a finished, skipped or failed video leaves
    /// the repair unchanged.
    /// </summary>
    static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    break;
                }
            case ShowResult.Skipped:
                {
                    break;
                }
            case ShowResult.Failed:
                {
                    break;
                }
        }
    }
}
