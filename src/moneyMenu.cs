/*
 * Runs the garage menu: on load it seeds first-run defaults in PlayerPrefs, restores the settings
 * sliders and shows the stored balance. Buy opens the purchase dialog for the car selected on
 * cam_fg's tesztScript and caches its price. spendMoney then charges that price against the saved
 * mainMoney and records the unlock, while notBuy and closeInfo close the dialog and BuyCoins swaps
 * it for the coin menu. openInfo and Buy pause the game by setting Time.timeScale to 0, and
 * closeInfo, notBuy and a successful spendMoney set it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class moneyMenu : MonoBehaviour {

	public Slider menuSoundSlider;
	public Slider gameSoundSlider;
	public Slider kphMphSlider;
	public Slider graphLevelSlider;
	public Slider tiltOrButtonSlider;
    public GameObject MoneyObj;
    public GameObject MoneyObj2;
    public GameObject priceObj;
    public Text moneyText;
    public Text moneyText2;

    public Text carName;
    public Text displacement;
    public Text power;
    public Text torque;
    public Text acceleration;
    public Text topSpeed;
    public Text deceleration;
    public Text carPrice;

    /// <summary>
    /// Working copy of the saved mainMoney balance; spendMoney re-reads it from PlayerPrefs before
    /// charging, so a balance saved elsewhere since Awake is still counted.
    /// </summary>
    private int money;
    /// <summary>
    /// Price of the car shown in the dialog; Buy sets it and spendMoney reads it, so Buy has to run
    /// first, and until then it is 0.
    /// </summary>
    private int price;
    private string moneyString;

    public GameObject padlock;
    public GameObject blurredCam;
    public GameObject sideBlurredCam;
    public GameObject garageMenu;
    public GameObject sideImage;
    public GameObject sideImage2;
    public GameObject infoMenu;
    public GameObject okButton;
    public GameObject noButton;
    public GameObject yesButton;
    public GameObject priceObj2;
    public GameObject buyButton;
    public GameObject useButton;
    public GameObject repairButton;
    public GameObject NotEnoughMoney;
    public GameObject BuyCoinsMenu; 
    public GameObject cam_fg;
    public GameObject wreckedCar;
    public GameObject floorDecals;
    public GameObject floorDecals_whitoutWrecked;



	private void Awake ()
	{
        // PlayerPrefs.GetInt returns 0 for a missing key, so these three colour defaults are
        // written on any launch where the key is absent or holds 0, not just the first.
        if (PlayerPrefs.GetInt("KispolakColor") == 0)
            PlayerPrefs.SetInt("KispolakColor", 11);

        if (PlayerPrefs.GetInt("DonkeyColor") == 0)
            PlayerPrefs.SetInt("DonkeyColor", 1);

        if (PlayerPrefs.GetInt("FavoritColor") == 0)
            PlayerPrefs.SetInt("FavoritColor", 13);

        // isFirstGame reads 0 until this block sets it to 1 at its end, so the defaults below are
        // seeded once, until PlayerPrefs are cleared.
        if (PlayerPrefs.GetInt("isFirstGame") == 0) {
			PlayerPrefs.SetInt("targetFrameRate",30);
			PlayerPrefs.SetInt("WhichMissionL1",1);
			PlayerPrefs.SetInt("WhichMission",1);
			PlayerPrefs.SetInt("whichHelmet", -1);
			PlayerPrefs.SetInt("isVisible", 1);
			PlayerPrefs.SetInt("maxPlayers", 2);
			
			PlayerPrefs.SetFloat ("MenuMusic", 1f);
			PlayerPrefs.SetFloat ("GameMusic", 1f);
			
			// systemMemorySize is in megabytes; devices with more than 800 get level 1 unless
			// level 2 is already saved, and others keep the stored value, which reads 0 if never
			// set.
			if (SystemInfo.systemMemorySize>800 && PlayerPrefs.GetFloat("graphLevel")!=2)
				PlayerPrefs.SetFloat("graphLevel",1);

            PlayerPrefs.SetInt("mainMoney", 19900);
            PlayerPrefs.SetInt("coolMoney", 3);

			PlayerPrefs.SetInt("VftsColor",1);
			PlayerPrefs.SetInt ("VolgaColor", 10);
			PlayerPrefs.SetInt("WarnyuColor",7);
			PlayerPrefs.SetInt ("melkusColor", 2);
			PlayerPrefs.SetInt ("GombszemuColor", 2);			
			PlayerPrefs.SetInt ("DaciaColor", 3);
			PlayerPrefs.SetInt ("RapidColor", 3);
			PlayerPrefs.SetInt ("ZapiColor", 1);
			PlayerPrefs.SetInt ("ZastaColor", 9);
			PlayerPrefs.SetInt ("T800Color", 6);
			PlayerPrefs.SetInt ("KTrabiColor", 9);

			PlayerPrefs.SetInt ("VftsSpecColor", 8);
			PlayerPrefs.SetInt ("VolgaSpecColor", 8);
			PlayerPrefs.SetInt ("WarnyuSpecColor", 8);
			PlayerPrefs.SetInt ("melkusSpecColor", 8);
			PlayerPrefs.SetInt ("GombszemuSpecColor", 8);			
			PlayerPrefs.SetInt ("DaciaSpecColor", 8);
			PlayerPrefs.SetInt ("RapidSpecColor", 8);
			PlayerPrefs.SetInt ("ZapiSpecColor", 8);
			PlayerPrefs.SetInt ("ZastaSpecColor", 8);
			PlayerPrefs.SetInt ("T800SpecColor", 8);
			PlayerPrefs.SetInt ("KTrabiSpecColor", 8);

            PlayerPrefs.SetInt("isFirstGame", 1);

        } else {
			// The quality level is applied here only on later launches; the float is truncated to
			// an int index, so a saved 1.0 selects quality level 1.
			QualitySettings.SetQualityLevel ((int)PlayerPrefs.GetFloat ("graphLevel"), false);
		}

		menuSoundSlider.value = PlayerPrefs.GetFloat ("MenuMusic");
		gameSoundSlider.value = PlayerPrefs.GetFloat ("GameMusic");
		// Speed unit and control mode are stored as ints and loaded into float slider values.
		kphMphSlider.value = PlayerPrefs.GetInt ("kph_Mph");
		graphLevelSlider.value = PlayerPrefs.GetFloat ("graphLevel");
		tiltOrButtonSlider.value = PlayerPrefs.GetInt ("tiltOrButton");

        money = PlayerPrefs.GetInt("mainMoney"); 
		moneyString = money.ToString("n0");
        moneyText.text = moneyString;
        moneyText2.text = moneyString;

        // spendMoney sets this flag for car index 13; the wrecked car and its decals are swapped
        // for the plain decals only here, at load.
        if (PlayerPrefs.GetInt("isDaciaRepaired") == 1) {
            wreckedCar.SetActive(false);
            floorDecals.SetActive(false);
            floorDecals_whitoutWrecked.SetActive(true);
        }

        // Below level 2 the side blurred camera starts off; the dialog-closing methods turn it
        // back on only when graphLevel is exactly 2.
        if (PlayerPrefs.GetFloat("graphLevel") < 2)
            sideBlurredCam.SetActive(false);
    }


    /// <summary>
    /// Shows the info panel with only the OK button, hides the price, balances and side panels, and
    /// freezes game time until closeInfo resets it.
    /// </summary>
    public void openInfo() {
        okButton.SetActive(true);
        yesButton.SetActive(false);
        noButton.SetActive(false);
        priceObj2.SetActive(false);

        MoneyObj.SetActive(false);
        MoneyObj2.SetActive(false);


        blurredCam.SetActive(true);
        infoMenu.SetActive(true);
        garageMenu.SetActive(false);
        sideBlurredCam.SetActive(false);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        Time.timeScale = 0.0f;
    }


    public void closeInfo() {
        blurredCam.SetActive(false);
        infoMenu.SetActive(false);
        garageMenu.SetActive(true);
        MoneyObj2.SetActive(true);
        if (PlayerPrefs.GetFloat("graphLevel") == 2)
            sideBlurredCam.SetActive(true);
        sideImage2.SetActive(true);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Reuses the info panel as a confirm dialog with Yes/No buttons and the price, pausing time
    /// just as openInfo does.
    /// </summary>
    public void Buy() {
        MoneyObj.SetActive(false);
        MoneyObj2.SetActive(false);

        blurredCam.SetActive(true);
        infoMenu.SetActive(true);

        okButton.SetActive(false);
        yesButton.SetActive(true);
        noButton.SetActive(true);
        priceObj2.SetActive(true);

        garageMenu.SetActive(false);
        sideBlurredCam.SetActive(false);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);

        // whichCar is the selection index on cam_fg's tesztScript; the price looked up for it is
        // kept in the price field for spendMoney.
        int which = cam_fg.GetComponent<tesztScript>().whichCar;
        price = cam_fg.GetComponent<tesztScript>().carPrice(which);
        carPrice.text = price.ToString("n0");
        carName.text = cam_fg.GetComponent<tesztScript>().carName(which);
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Closes the purchase dialog without charging and also hides the not-enough-money notice that
    /// a failed spendMoney may have shown.
    /// </summary>
    public void notBuy() {

        blurredCam.SetActive(false);
        infoMenu.SetActive(false);
        garageMenu.SetActive(true);
        MoneyObj2.SetActive(true);
        if (PlayerPrefs.GetFloat("graphLevel") == 2)
            sideBlurredCam.SetActive(true);
        sideImage2.SetActive(true);
        Time.timeScale = 1.0f;
        NotEnoughMoney.SetActive(false);
    }

    public void spendMoney() {
        // The balance is read again instead of trusting the field. With 19900 saved and a price of
        // 5000, 5000 <= 19900 passes and 14900 is stored; a price equal to the balance is allowed
        // and leaves 0.
        money = PlayerPrefs.GetInt("mainMoney");
        if (price <= money) {
            money -= price;
            PlayerPrefs.SetInt("mainMoney", money);
            // Uses "n0", as Awake does, so 19900 shows as "19,900".
            moneyString = money.ToString("n0");
            moneyText.text = moneyString;
            moneyText2.text = moneyString;
            // On success the padlock is hidden, the dialog closes, the buy and repair buttons give
            // way to the use button, and time resumes.
            padlock.SetActive(false);

            blurredCam.SetActive(false);
            infoMenu.SetActive(false);
            garageMenu.SetActive(true);
            if (PlayerPrefs.GetFloat("graphLevel") == 2)
                sideBlurredCam.SetActive(true);
            sideImage2.SetActive(true);
            buyButton.SetActive(false);
            repairButton.SetActive(false);
            useButton.SetActive(true);

            Time.timeScale = 1.0f;
            int whichCar = cam_fg.GetComponent<tesztScript>().whichCar;

            // Records the purchase under a per-index key; index 13 stores the repair flag that
            // Awake checks on the next load.
            switch (whichCar) {
                case 0:
                    PlayerPrefs.SetInt("isVftsBought", 1);
                    break;
                case 1:
                    PlayerPrefs.SetInt("isVolgaBought", 1);
                    break;
                case 2:
                    PlayerPrefs.SetInt("isWarnyuBought", 1);
                    break;
                case 3:
                    PlayerPrefs.SetInt("ismelkusBought", 1);
                    break;
                case 4:
                    PlayerPrefs.SetInt("isGombszemuBought", 1);
                    break;
                case 5:
                    PlayerPrefs.SetInt("isRapidBought", 1);
                    break;
                case 6:
                    PlayerPrefs.SetInt("isZapiBought", 1);
                    break;
                case 7:
                    PlayerPrefs.SetInt("isZastavaBought", 1);
                    break;
                case 8:
                    PlayerPrefs.SetInt("is800RSBought", 1);
                    break;
                case 9:
                    PlayerPrefs.SetInt("isKombiTrabiBought", 1);
                    break;
                case 10:
                    PlayerPrefs.SetInt("isKispolakBought", 1);
                    break;
                case 11:
                    PlayerPrefs.SetInt("isTurboDonkeyBought", 1);
                    break;
                case 12:
                    PlayerPrefs.SetInt("isFavoritBought", 1);
                    break;
                case 13:
                    PlayerPrefs.SetInt("isDaciaRepaired", 1);
                    break;

                default:
                    break;
            }

            priceObj.SetActive(false);
            MoneyObj2.SetActive(true);
        } else {
            // With too little money the dialog stays open and time stays paused; only the notice
            // appears, and notBuy or BuyCoins continue from it.
            NotEnoughMoney.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves the dialog for the coin menu without resetting Time.timeScale, and saves tuningOrCar
    /// as 2.
    /// </summary>
    public void BuyCoins() {
        NotEnoughMoney.SetActive(false);
        infoMenu.SetActive(false);
        BuyCoinsMenu.SetActive(true);
        PlayerPrefs.SetInt("tuningOrCar", 2);
    }
}
