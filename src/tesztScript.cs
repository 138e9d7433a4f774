/*
 * Runs the garage and main menu scene. On Awake it checks the saved car choice against the
 * ownership flags in PlayerPrefs, picks the map preview and either the intro layout or the return
 * layout, spawns the chosen car model from Resources and restores the equipped helmet and
 * dashboard item. UI button handlers then move between panels, each pairing SetActive toggles with
 * an Animation CrossFade of the camera. Cars use two index schemes: a garage index for browsing,
 * models, names, prices and wreck flags, and a stored index kept in the carInGame key, translated
 * by getCarFromPlayerprefs. Helmet and cabala purchases share one pattern: a setter caches the
 * price of the previewed item, the buy dialog pauses time, and the yes handler deducts mainMoney
 * or coolMoney and marks the item bought.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using VoxelBusters.NativePlugins;

/// <summary>
/// Expects the public GameObject and Text fields to be assigned in the inspector, and an Animation,
/// CameraRotate and SmoothLookAtCs component on the same GameObject. Awake dereferences several of
/// them at once, so an unassigned field fails at scene start.
/// </summary>
public class tesztScript : MonoBehaviour {

    public const string ColorProp = "pc";
    public Text MapNameText;

        public GameObject screenshotButton;

    public GameObject OptionsButton;
    public GameObject OptionsButton2;

    public GameObject car;
    public Animation anim;
    /// <summary>
    /// Taken from the wreck warning panel and played when a wreck-gated menu refuses to open.
    /// </summary>
    private Animation wreckedPanelAnim;
    public GameObject mainMenu;
        public GameObject mainMenu2;
        public GameObject singleOrMulti;
        public GameObject MP_Menu;
        public GameObject MP_Menu2;
        public GameObject MP_Friends;
    public GameObject NameFirst;
    public GameObject wrongName;
    public GameObject SideBlurredCam;
    public GameObject mapMenu;
        public GameObject mapMenu2;
    public GameObject tuningMenu;
      public GameObject modifyMenu;

    public GameObject monza;
    public GameObject hill;
    public GameObject hun;
    public GameObject austria;
        public GameObject belga;
        public GameObject germ;

    /// <summary>
    /// Garage index of the car shown (0-13), not the stored carInGame index; getCarFromPlayerprefs
    /// converts between the two.
    /// </summary>
    public int whichCar;
    public GameObject garageMenu;
        public GameObject buyButton;
        public GameObject useButton;
        public GameObject repairButton;
        public GameObject priceObj;
        public Text priceText;

    public GameObject CarDotsMain;
        public GameObject CarDots1;
        public GameObject CarDots2;
        public GameObject CarDots3;

    public GameObject padlock;
    public GameObject intro;
    public GameObject sideImage;
        public GameObject sideImage2;
    public GameObject moneyBut;
        public GameObject moneyBut2;
    public GameObject TuningCanvas;
    public GameObject tyreMenu;
    public GameObject isWrecked;
    /// <summary>
    /// Lives on the same panel as wreckedPanelAnim; CarInstantiate calls it on every car change, so
    /// Awake must fetch it before the first CarInstantiate.
    /// </summary>
    private CarWreckCounter carwreckcounter;
    /// <summary>
    /// Result of the last carWreckChecker call since the flag was cleared; carWreckChecker can only
    /// raise it.
    /// </summary>
    private bool isWreckedBool = false;

    public Text player_name_mp;

        public GameObject driverMenu;
        public GameObject buyHelmetMenu;
        public GameObject useHelmetButton;
        public GameObject buyHelmetButton;
        public GameObject helmetPrice;
        public Text helmetPriceText;
        public Text helmetPriceText2;
        public GameObject notEnoughMoney_helmet;
    public GameObject HelmetCoolMoneyImage;
    public Text mainMoneyText;
    public Text coolMoneyText;
    public GameObject buyCoinsMenu;
    public GameObject fadedCam;
    public GameObject GameCenterButton;

    public Text carNameText;
    /// <summary>
    /// Parent of the indicator dots; child i stands for garage index i.
    /// </summary>
    public Transform carDots;
    public GameObject PlayMultiInfo;

    public GameObject cabalaMenu;
        public GameObject useCabalaButton;
        public GameObject buyCabalaButton;
    public GameObject cabalaPriceObj;
    public Text cabalaPrice2;
    public GameObject cabalaCoolMoney;
        public GameObject cabalaBuyMenu;
        public GameObject notEnoughMoney_cabala;
    /// <summary>
    /// Highest cabala number the browser can reach; 0 means no cabala, so items run from 0 to
    /// cabalas_count.
    /// </summary>
    public int cabalas_count;

	/// <summary>
	/// Build index of the map scene to load, kept between 3 and 8 by the map browser; the persisted
	/// copy is the toLoad key.
	/// </summary>
	private int sceneToChangeTo = 3;
    /// <summary>
    /// Last garage index that nextCar and prevCar cycle through. With 12 the browser wraps over
    /// 0..12, so garage index 13 appears only when Awake restores it from the saved selection.
    /// </summary>
    public int cars_length = 12; //0-tol 12-ig jo igy

        /// <summary>
        /// Helmet models indexed like the isHelmetN keys; a whichHelmet of -1 means no helmet and
        /// no model is active.
        /// </summary>
        public GameObject[] helmets;
        /// <summary>
        /// Helmet being previewed, -1 for none; only a purchase or useHelmet saves it to the
        /// whichHelmet key.
        /// </summary>
        private int whichHelmet;
        /// <summary>
        /// Helmet that was equipped when the driver menu opened; closeDriver restores it to cancel
        /// browsing.
        /// </summary>
        private int origiHelmet;

        /// <summary>
        /// The spawned cabala model; nothing is spawned for cabala 0.
        /// </summary>
        private GameObject cabala;
        private int whichCabala;

        /// <summary>
        /// Prices of the previewed cabala as last set through instantiateCabala; yesCabala charges
        /// these, so they must belong to whichCabala.
        /// </summary>
        private int cabala_price;
        private int cabala_cool_price;

        /// <summary>
        /// Prices of the previewed helmet as cached by helmetPriceSetter; buyHelmet_yes charges
        /// these.
        /// </summary>
        private int price_helmet;
        private int cool_price_helmet;

        /// <summary>
        /// Guards the delayed model swap in Waiting. Only an unrepaired car 13 sets it, and every
        /// CarInstantiate clears it at its start.
        /// </summary>
        private bool can_load_dacia = true;


    // Use this for initialization
    void Start () {
        // Start runs after Awake, so this hides the screenshot button that CarInstantiate may have
        // shown for garage cars 10-12 during Awake.
        screenshotButton.SetActive(false);
	}
	
	/// <summary>
	/// The order here matters. carInGame is corrected before it is read back into whichCar, and
	/// toLoad is written before setMapImages, so later map browsing starts from the restored map.
	/// </summary>
	void Awake () {

        // If the saved car is not owned, it is replaced by the highest-numbered owned car, or by
        // stored index 0 when none is owned.
        PlayerPrefs.SetInt("carInGame", isCarBought());

        anim = transform.GetComponent<Animation>();
        wreckedPanelAnim = isWrecked.GetComponent<Animation>();
        carwreckcounter = isWrecked.GetComponent<CarWreckCounter>();

        // A missing key reads as 0. Values 0 and 9 fall back to scene 3: lastLoadedMap 6 stays 6,
        // lastLoadedMap 9 becomes 3.
        sceneToChangeTo = PlayerPrefs.GetInt("lastLoadedMap");
        if (sceneToChangeTo == 0 || sceneToChangeTo == 9)
        {
            sceneToChangeTo = 3;
        }
        PlayerPrefs.SetInt("toLoad", sceneToChangeTo);
        setMapImages(sceneToChangeTo);

        // This runs before the 1-to-2 step below, so it applies only on later launches. There it
        // shows the panel with a one in ten chance, since Random.Range(0, 10) yields 0 to 9.
        if (PlayerPrefs.GetInt("is_tutorial_finished") == 2 && UnityEngine.Random.Range(0, 10) == 1)
        {
            PlayMultiInfo.SetActive(true);
        }

        if (PlayerPrefs.GetInt("is_tutorial_finished") == 1)
        {
            PlayerPrefs.SetInt("is_tutorial_finished", 2);
            PlayMultiInfo.SetActive(true);
        }

        // Intro path. Audio is muted and the flag is cleared so the intro does not repeat on the
        // next Awake; the Game Center button stays hidden for 20 seconds.
        if (PlayerPrefs.GetInt("isIntroEnabled") == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("isIntroEnabled", 0);
            intro.SetActive(true);
            
            StartCoroutine(GameCenterButtonActivation(20f));

            // First intro run with no tutorial state. The flag moves to 1 here, and the check
            // above turns it into 2 on the next Awake; the tutorial component is enabled 13
            // seconds later.
            if(PlayerPrefs.GetInt("is_tutorial_finished") == 0)
            {
                PlayerPrefs.SetInt("is_tutorial_finished", 1);
                StartCoroutine(startTutorial());
            }

        }
        else
        {
            // Return path. It restores the music volume from the saved setting and swaps the
            // intro-layout widgets for their second-layout counterparts.
            AudioListener.volume = PlayerPrefs.GetFloat("MenuMusic");

            OptionsButton.SetActive(false);
            mainMenu.SetActive(false);
            moneyBut.SetActive(false);
            sideImage.SetActive(false);
            intro.SetActive(false);

            OptionsButton2.SetActive(true);
            mainMenu2.SetActive(true);
            moneyBut2.SetActive(true);
            sideImage2.SetActive(true);
            StartCoroutine(GameCenterButtonActivation(2f));
        }

        // Converts the stored index into the garage index. For example, stored 10 becomes garage
        // 13, the car loaded as cupeNew2.
        whichCar = getCarFromPlayerprefs(PlayerPrefs.GetInt("carInGame"), true);
        CarInstantiate(whichCar);

        // Repeats the map preview toggle for scenes 3 to 5 only. It leaves austria and belga
        // untouched, so for scenes 6 to 8 the state set by setMapImages stands.
        if (sceneToChangeTo == 3)
        {
            monza.SetActive(true);
            hill.SetActive(false);
            hun.SetActive(false);
            germ.SetActive(false);
        }

        else if (sceneToChangeTo == 4)
        {
            monza.SetActive(false);
            hill.SetActive(true);
            hun.SetActive(false);
            germ.SetActive(false);
        }

        else if (sceneToChangeTo == 5)
        {
            monza.SetActive(false);
            hill.SetActive(false);
            hun.SetActive(true);
            germ.SetActive(false);
        }

            // While isFirstGame is still 0, no helmet is equipped (-1). Otherwise the saved helmet
            // is restored along with its buttons and model.
            if(PlayerPrefs.GetInt("isFirstGame") != 0)
            {
                whichHelmet = PlayerPrefs.GetInt("whichHelmet");
            }
            else
            {
                whichHelmet = -1;
            }
            helmetSetter(whichHelmet);

    }

    /// <summary>
    /// Requires an active object named _manager that carries TutorialScriptMenu when the 13 seconds
    /// run out.
    /// </summary>
    IEnumerator startTutorial()
    {
        yield return new WaitForSeconds(13f);
        GameObject.Find("_manager").GetComponent<TutorialScriptMenu>().enabled = true;
    }

    /// <summary>
    /// Delayed reveal used by Awake: 20 seconds after the intro, 2 seconds otherwise.
    /// </summary>
    IEnumerator GameCenterButtonActivation(float time)
    {
        yield return new WaitForSeconds(time);
        GameCenterButton.SetActive(true);
    }


    /// <summary>
    /// Opens the garage; CrossFade blends the camera animation in over 1.4 seconds.
    /// </summary>
    public void CarChanger()
    {
        OptionsButton.SetActive(false);
        OptionsButton2.SetActive(false);
        GameCenterButton.SetActive(false);
        mainMenu.SetActive(false);
        mainMenu2.SetActive(false);
        garageMenu.SetActive(true);
        screenshotButton.SetActive(true);
	    anim.CrossFade ("garageAnim", 1.4f);
    }

    /// <summary>
    /// Rebuilds the garage view for a garage index. It resets and re-evaluates the wreck panel,
    /// fills in name, price and dots, then swaps the model and the buy, use and repair buttons.
    /// Each case destroys the previous model immediately and unloads unused assets before loading
    /// the next, so car always refers to the one spawned model. An index outside 0-13 keeps the old
    /// model and buttons.
    /// </summary>
    public void CarInstantiate(int carInt)
    {
        // Wreck state is cleared first because carWreckChecker can only set it.
        carwreckcounter.setColorsBlack();
        isWrecked.SetActive(false);
        isWreckedBool = false;

        carWreckChecker(carInt);

        carNameText.text = carName(carInt);
        // The n0 format adds group separators and no decimals; for example, 24750 shows as 24,750
        // in an English culture.
        priceText.text = carPrice(carInt).ToString("n0");

        carDotChanger(carInt);
        // Cleared for every car so that a pending Waiting from an earlier visit to car 13 does not
        // replace the model of the car now shown.
        can_load_dacia = false;

        switch (carInt)
        {
            case 0:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("vfts2016")) as GameObject;
                repairButton.SetActive(false);
                // An ownership flag of 0 (or a missing key) shows the locked layout: buy button,
                // padlock and price. Any other value shows the use button. Every case below
                // follows this pattern with its own key.
                if (PlayerPrefs.GetInt("isVftsBought") == 0)
                {
                    useButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 1:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("vga2")) as GameObject;
                if (PlayerPrefs.GetInt("isVolgaBought") == 0)
                {
                    useButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 2:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("353")) as GameObject;
                if (PlayerPrefs.GetInt("isWarnyuBought") == 0)
                {
                    useButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 3:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("melkuseresezer")) as GameObject;
                if (PlayerPrefs.GetInt("ismelkusBought") == 0)
                {
                    useButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 4:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("gombos")) as GameObject;
                if (PlayerPrefs.GetInt("isGombszemuBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 5:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("rapid")) as GameObject;
                if (PlayerPrefs.GetInt("isRapidBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 6:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("zapiAsd")) as GameObject;
                if (PlayerPrefs.GetInt("isZapiBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 7:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("zastava")) as GameObject;
                if (PlayerPrefs.GetInt("isZastavaBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 8:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("800rs4")) as GameObject;
                if (PlayerPrefs.GetInt("is800RSBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 9:
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("KombiTrabi")) as GameObject;
                if (PlayerPrefs.GetInt("isKombiTrabiBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 10:
                // Garage cars 10 to 12 also show the screenshot button.
                screenshotButton.SetActive(true);
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("kispokocskaMenu")) as GameObject;
                if (PlayerPrefs.GetInt("isKispolakBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 11:
                screenshotButton.SetActive(true);
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                car = Instantiate(Resources.Load("turboDonkeyMenu")) as GameObject;
                if (PlayerPrefs.GetInt("isTurboDonkeyBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            case 12:
                screenshotButton.SetActive(true);
                DestroyImmediate(car);
                Resources.UnloadUnusedAssets();
                StopCoroutine(Waiting());
                car = Instantiate(Resources.Load("favoritMenu")) as GameObject;
                if (PlayerPrefs.GetInt("isFavoritBought") == 0)
                {
                    useButton.SetActive(false);
                    repairButton.SetActive(false);
                    buyButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                }
                else
                {
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
            // Car 13 is repaired, not bought. While isDaciaRepaired is 0, the repair button and
            // price show, and the model swap is deferred one second through Waiting. During that
            // second the previous model stays on screen while the bloomOnOff camera animation
            // plays.
            case 13:
                if (PlayerPrefs.GetInt("isDaciaRepaired") == 0)
                {
                    // Set after the reset at the top, so Waiting sees true unless another
                    // CarInstantiate runs within the second.
                    can_load_dacia = true;
                    StartCoroutine(Waiting());
                    anim.CrossFade("bloomOnOff", 1.4f);
                    useButton.SetActive(false);
                    buyButton.SetActive(false);
                    repairButton.SetActive(true);
                    padlock.SetActive(true);
                    priceObj.SetActive(true);
                    screenshotButton.SetActive(false);
                }
                else
                {
                    // Once repaired, the model is swapped at once and the regular garage camera is
                    // used.
                    DestroyImmediate(car);
                    Resources.UnloadUnusedAssets();
                    car = Instantiate(Resources.Load("cupeNew2")) as GameObject;
                    anim.CrossFade("garageAnim", 1.4f);
                    useButton.SetActive(true);
                    repairButton.SetActive(false);
                    buyButton.SetActive(false);
                    padlock.SetActive(false);
                    priceObj.SetActive(false);
                }
                break;
        }

        // Re-spawns the saved dashboard item for the new model, which also resets any cabala being
        // previewed back to the equipped one.
        instantiateCabala(PlayerPrefs.GetInt("whichCabala"));
    }

    /// <summary>
    /// Price of a garage index in main money; indexes outside 0-13 cost 0. For example,
    /// carPrice(13) returns 100000, which is shown next to the repair button.
    /// </summary>
    public int carPrice(int price_int)
    {
        int price_need = 0;
        switch (price_int)
        {
            case 0:
                price_need = 17000;
                break;
            case 1:
                price_need = 24000;
                break;
            case 2:
                price_need = 25000;
                break;
            case 3:
                price_need = 40000;
                break;
            case 4:
                price_need = 15500;
                break;
            case 5:
                price_need = 24750;
                break;
            case 6:
                price_need = 20000;
                break;
            case 7:
                price_need = 23500;
                break;
            case 8:
                price_need = 20300;
                break;
            case 9:
                price_need = 28000;
                break;
            case 10:
                price_need = 35000;
                break;
            case 11:
                price_need = 60000;
                break;
            case 12:
                price_need = 25000;
                break;
            case 13:
                price_need = 100000;
                break;
        }
        return price_need;
    }

    /// <summary>
    /// Display name by garage index; an unknown index gives an empty string.
    /// </summary>
    public string carName(int car_int)
    {
        string car_name = string.Empty;
        switch (car_int)
        {
            case 0:
                car_name = "VFtS";
                break;
            case 1:
                car_name = "VGA";
                break;
            case 2:
                car_name = "WARNYU";
                break;
            case 3:
                car_name = "RS1000";
                break;
            case 4:
                car_name = "G0Mb0S";
                break;
            case 5:
                car_name = "RAPID";
                break;
            case 6:
                car_name = "ZAPI";
                break;
            case 7:
                car_name = "ZAStA";
                break;
            case 8:
                car_name = "t800";
                break;
            case 9:
                car_name = "KtR";
                break;
            case 10:
                car_name = "KisP0lak";
                break;
            case 11:
                car_name = "tuRb0 D0nkey";
                break;
            case 12:
                car_name = "Fav0Rit";
                break;
            case 13:
                car_name = "M0NStr";
                break;
        }
        return car_name;
    }

    /// <summary>
    /// Looks up the wreck counter key for a garage index; any value of 1 or more shows the panel
    /// and sets isWreckedBool. It never lowers either one, so callers clear isWreckedBool first,
    /// and CarInstantiate also hides the panel.
    /// </summary>
    void carWreckChecker(int car_tmp)
    {
        switch (car_tmp)
        {
            case 0:
                if(PlayerPrefs.GetInt("isVftsWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("isVgaWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("isWarnyuWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("ismelkusWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("isGombosWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("isRapidWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("isZaporoWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("isZastaWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("isT800Wrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("isKTrabiWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 10:
                if (PlayerPrefs.GetInt("isKispolakWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 11:
                if (PlayerPrefs.GetInt("isTurboDonkeykWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 12:
                if (PlayerPrefs.GetInt("isFavoritWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
            case 13:
                if (PlayerPrefs.GetInt("isDaciaWrecked") >= 1)
                {
                    isWrecked.SetActive(true);
                    isWreckedBool = true;
                }
                break;
        }
    }

    /// <summary>
    /// Deferred load for an unrepaired car 13, started by CarInstantiate. After one second it swaps
    /// in the model only if can_load_dacia is still set, which means no other car was picked in the
    /// meantime.
    /// </summary>
    IEnumerator Waiting()
    {
        yield return new WaitForSeconds(1f);
        if (can_load_dacia)
        {
            DestroyImmediate(car);
            Resources.UnloadUnusedAssets();
            car = Instantiate(Resources.Load("cupeNew2")) as GameObject;
        }
    }

    /// <summary>
    /// Picks the tyre-view camera animation by garage index. Cars 3, 5, 6 and 10 use the melkus
    /// shot and disable CameraRotate until AnimFromMelkusTuning turns it back on; car 13 fades its
    /// bloom off; all others use tyre.
    /// </summary>
    public void AnimToMelkus()
    {
        if(whichCar == 3 || whichCar == 5 || whichCar == 6 || whichCar == 10)
        {
            gameObject.GetComponent<CameraRotate>().enabled = false;
            anim.CrossFade("melkus", 1.4f);
        }
        else if(whichCar == 13)
        {
            anim.CrossFade("bloomOff", 1.5f);
        }
        else
        {
	        anim.CrossFade ("tyre", 1.5f);
        }
    }

    /// <summary>
    /// Returns from the tyre view and re-enables the CameraRotate that AnimToMelkus may have
    /// disabled.
    /// </summary>
    public void AnimFromMelkusTuning()
    {
        gameObject.GetComponent<CameraRotate>().enabled = true;
        anim.CrossFade("tuningCam", 1.4f);
    }

    /// <summary>
    /// Cycles forward through 0..cars_length and wraps to 0. For example, 12 + 1 = 13 exceeds 12,
    /// so car 0 loads; starting from 13 also wraps to 0.
    /// </summary>
    public void nextCar()
    {
        whichCar++;
        if(whichCar <= cars_length)
        {

        }
        else
        {
            whichCar = 0;
        }
        anim.CrossFade("garageAnim", 1.4f);
        CarInstantiate(whichCar);
    }

    /// <summary>
    /// Cycles backward, wrapping from 0 to cars_length.
    /// </summary>
    public void prevCar()
    {
        whichCar--;
        if (whichCar >= 0)
        {

        }
        else
        {
            whichCar = cars_length;
        }
        anim.CrossFade("garageAnim", 1.4f);
        CarInstantiate(whichCar);
    }

    /// <summary>
    /// Scales the selected dot to 2 and every other dot to 1. An index with no matching child
    /// leaves all dots at 1.
    /// </summary>
    void carDotChanger(int car)
    {
        for(int i = 0; i < carDots.childCount; i++)
        {
            carDots.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
            if (i == car)
            {
                carDots.GetChild(i).localScale = new Vector3(2f, 2f, 2f);
            }
        }
    }

    /// <summary>
    /// Translates between the two car index schemes. With is_player_prefs true it maps stored to
    /// garage (11→10, 12→11, 13→12, 10→13); with false it maps garage to stored (10→11, 11→12,
    /// 12→13, 13→10). 0-9 and any other value pass through unchanged, and the two directions undo
    /// each other.
    /// </summary>
    int getCarFromPlayerprefs(int car_tmp, bool is_player_prefs)
    {
        int return_int = car_tmp; //If car tmp is 0-9

        if (is_player_prefs)
        {
            switch (car_tmp)
            {
                case 11:
                    return_int = 10;
                    break;
                case 12:
                    return_int = 11;
                    break;
                case 13:
                    return_int = 12;
                    break;
                case 10:
                    return_int = 13;
                    break;
            }
        }
        else
        {
            switch (car_tmp)
            {
                case 10: //Kispokoscska
                    return_int = 11;
                    break;
                case 11: //Turbo donkey
                    return_int = 12;
                    break;
                case 12: //Favorit
                    return_int = 13;
                    break;
                case 13:
                    return_int = 10;
                    break;
            }
        }

        return return_int;
    }

    /// <summary>
    /// Commits the previewed car for play by saving its stored index; for example, garage 13 is
    /// saved as 10. No ownership or money check happens here.
    /// </summary>
    public void buyCar()
    {
        OptionsButton2.SetActive(true);
        GameCenterButton.SetActive(true);
        screenshotButton.SetActive(false);
        mainMenu2.SetActive(true);
        garageMenu.SetActive(false);

        PlayerPrefs.SetInt("carInGame", getCarFromPlayerprefs(this.whichCar, false));

        anim.CrossFade("camera_pan_slow2", 1.4f);
    }

    /// <summary>
    /// Gate before the mode selector: a wrecked car plays the wreck panel animation instead of
    /// opening it.
    /// </summary>
    public void chooseSinglOrMP()
    {
        isWreckedBool = false;
        carWreckChecker(whichCar);

        if (!isWreckedBool)
        {
            OptionsButton.SetActive(false);
            OptionsButton2.SetActive(false);
            mainMenu.SetActive(false);
            mainMenu2.SetActive(false);
            singleOrMulti.SetActive(true);
            GameCenterButton.SetActive(false);
        }
        else
        {
            wreckedPanelAnim.Play("wreckedcarpanel");
        }
    }

    /// <summary>
    /// Works in stored indexes. It returns the saved carInGame if that car's flag is nonzero
    /// (isDaciaRepaired for stored 10), or if the value lies outside 0-13. Otherwise it returns the
    /// highest stored index whose flag equals 1, or 0 when none does.
    /// </summary>
    int isCarBought()
    {
        int car = PlayerPrefs.GetInt("carInGame");
        bool isCarBought = true;

        int car_tmp = 0;

        switch (car)
        {
            case 0:
                if (PlayerPrefs.GetInt("isVftsBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("isVolgaBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("isWarnyuBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("ismelkusBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("isGombszemuBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("isRapidBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("isZapiBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 7:
                if (PlayerPrefs.GetInt("isZastavaBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 8:
                if (PlayerPrefs.GetInt("is800RSBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 9:
                if (PlayerPrefs.GetInt("isKombiTrabiBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 10:
                if (PlayerPrefs.GetInt("isDaciaRepaired") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 11:
                if (PlayerPrefs.GetInt("isKispolakBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 12:
                if (PlayerPrefs.GetInt("isTurboDonkeyBought") == 0)
                {
                    isCarBought = false;
                }
                break;
            case 13:
                if (PlayerPrefs.GetInt("isFavoritBought") == 0)
                {
                    isCarBought = false;
                }
                break;
        }

        // Each later check overwrites the earlier ones, so the last owned car in this order wins;
        // owning only cars 2 and 9 yields 9.
        if (!isCarBought)
        {
            if (PlayerPrefs.GetInt("isVftsBought") == 1)
            {
                car_tmp = 0;
            }
            if (PlayerPrefs.GetInt("isVolgaBought") == 1)
            {
                car_tmp = 1;
            }
            if (PlayerPrefs.GetInt("isWarnyuBought") == 1)
            {
                car_tmp = 2;
            }
            if (PlayerPrefs.GetInt("ismelkusBought") == 1)
            {
                car_tmp = 3;
            }
            if (PlayerPrefs.GetInt("isGombszemuBought") == 1)
            {
                car_tmp = 4;
            }
            if (PlayerPrefs.GetInt("isRapidBought") == 1)
            {
                car_tmp = 5;
            }
            if (PlayerPrefs.GetInt("isZapiBought") == 1)
            {
                car_tmp = 6;
            }
            if (PlayerPrefs.GetInt("isZastavaBought") == 1)
            {
                car_tmp = 7;
            }
            if (PlayerPrefs.GetInt("is800RSBought") == 1)
            {
                car_tmp = 8;
            }
            if (PlayerPrefs.GetInt("isKombiTrabiBought") == 1)
            {
                car_tmp = 9;
            }
            if (PlayerPrefs.GetInt("isDaciaRepaired") == 1)
            {
                car_tmp = 10;
            }
            if (PlayerPrefs.GetInt("isKispolakBought") == 1)
            {
                car_tmp = 11;
            }
            if (PlayerPrefs.GetInt("isTurboDonkeyBought") == 1)
            {
                car_tmp = 12;
            }
            if (PlayerPrefs.GetInt("isFavoritBought") == 1)
            {
                car_tmp = 13;
            }

            car = car_tmp;
        }

        return car;
    }

    public void backFromSPorMP()
    {
        singleOrMulti.SetActive(false);
        mainMenu2.SetActive(true);
        OptionsButton2.SetActive(true);
        moneyBut2.SetActive(true);
        GameCenterButton.SetActive(true);
        anim.CrossFade("camera_pan_slow2", 1.4f);
    }

    /// <summary>
    /// graphLevel is read as a float, and only the value 2 turns the blurred side camera back on,
    /// here and in the purchase dialogs.
    /// </summary>
    public void backFromMulti()
    {
        singleOrMulti.SetActive(true);
        sideImage2.SetActive(true);
        moneyBut2.SetActive(true);
        if (PlayerPrefs.GetFloat("graphLevel") == 2)
        {
            SideBlurredCam.SetActive(true);
        }
        MP_Menu.SetActive(false);
        MP_Menu2.SetActive(false);
        MP_Friends.SetActive(false);
        anim.CrossFade("camera_pan_slow2", 1.4f);
    }

    /// <summary>
    /// Saves single-player mode and opens the map browser.
    /// </summary>
    public void chooseSingle()
    {
        PlayerPrefs.SetInt("isMultiPlayer", 0);
        mapMenu.SetActive(true);
        singleOrMulti.SetActive(false);
        anim.CrossFade("mapAnim2", 2f);
    }

    /// <summary>
    /// Saves multiplayer mode. With no saved name it opens a native text prompt whose answer
    /// arrives later in SingleFieldPromptDialogClosed, while the multiplayer panels below open
    /// straight away.
    /// </summary>
    public void chooseMulti()
    {
        PlayerPrefs.SetInt("isMultiPlayer", 1);
        singleOrMulti.SetActive(false);
        if (PlayerPrefs.GetString("playerName").Length == 0)
        {
            String[] NameButtons = new [] { "Ok" };
            NPBinding.UI.ShowSingleFieldPromptDialogWithPlainText("ICR",
               "Enter Your Name",
               string.Empty,
               NameButtons,
               SingleFieldPromptDialogClosed);
        }
        else
        {
            player_name_mp.text = PlayerPrefs.GetString("playerName");
        }
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        moneyBut.SetActive(false);
        moneyBut2.SetActive(false);
        SideBlurredCam.SetActive(false);
	    MP_Menu.SetActive(true);
        MP_Menu2.SetActive(true);
        anim.CrossFade("mapAnim2", 2f);
    }

    /// <summary>
    /// Prompt callback; the button pressed is ignored. A name of 6 or more characters is cut to 13,
    /// then given to Photon, saved and displayed. A shorter one reopens the prompt with this same
    /// callback, repeating until a valid name is entered: a 20-character entry keeps its first 13
    /// characters, while a 4-character entry prompts again.
    /// </summary>
    void SingleFieldPromptDialogClosed(string _buttonPressed, string _input)
    {
        if(_input.Length >= 6)
        {
            if(_input.Length > 13)
            {
                _input = _input.Substring(0, 13);
            }
            PhotonNetwork.playerName = _input;
            PlayerPrefs.SetString("playerName", _input);
            player_name_mp.text = _input;
        }
        else
        {
            String[] NameButtons = new[] { "Ok" };
            NPBinding.UI.ShowSingleFieldPromptDialogWithPlainText("ICR",
               "Enter Your Name\n(6 character minimum)",
               string.Empty,
               NameButtons,
               SingleFieldPromptDialogClosed);
        }
        
    }

    /// <summary>
    /// Closes the first-name panel only if a name of at least 6 characters is already saved;
    /// otherwise it shows the wrong-name notice.
    /// </summary>
    public void SaveNameFirst()
    {
        if (PlayerPrefs.GetString("playerName").Length >= 6)
        {
            NameFirst.SetActive(false);
        }
        else
        {
            wrongName.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the same validated prompt flow that chooseMulti uses.
    /// </summary>
    public void openNameSetter()
    {
        String[] NameButtons = new [] { "Ok" };
        NPBinding.UI.ShowSingleFieldPromptDialogWithPlainText("ICR",
           "Enter Your Name",
           string.Empty,
           NameButtons,
           SingleFieldPromptDialogClosed);
    }

    public void mapChanger()
    {
        OptionsButton.SetActive(false);
        OptionsButton2.SetActive(false);
        mapMenu.SetActive(true);
	    anim.CrossFade ("mapAnim2", 2f);
    }

    /// <summary>
    /// Steps the saved map forward without wrapping: scene 8 + 1 = 9 is rejected, so toLoad and the
    /// preview stay on 8. The field keeps the rejected value, but both map steppers read toLoad
    /// again before using it.
    /// </summary>
    public void nextMap()
    {
        sceneToChangeTo = PlayerPrefs.GetInt("toLoad");
        sceneToChangeTo++;
        if (sceneToChangeTo <= 8)
        {
            PlayerPrefs.SetInt("toLoad", sceneToChangeTo);
            setMapImages(sceneToChangeTo);
        }
    }

    /// <summary>
    /// Steps the map back, stopping at scene 3 in the same way.
    /// </summary>
    public void prevMap()
    {
        sceneToChangeTo = PlayerPrefs.GetInt("toLoad");
        sceneToChangeTo--;
        if (sceneToChangeTo >= 3)
        {
            PlayerPrefs.SetInt("toLoad", sceneToChangeTo);
            setMapImages(sceneToChangeTo);
        }
    }

    /// <summary>
    /// Hides all six previews, then shows the one for scenes 3 to 8 and sets its name. Any other id
    /// leaves all previews hidden and the name text unchanged.
    /// </summary>
    void setMapImages(int id)
    {
        Debug.Log("SET MAP IMAGES: " + id);
        monza.SetActive(false);
	    hill.SetActive (false);
	    hun.SetActive (false);
        austria.SetActive(false);
        belga.SetActive(false);
        germ.SetActive(false);
        switch (id) {
		case 3:
			monza.SetActive (true);
            MapNameText.text = "SweaR MasteR";
            break;
		case 4:
			hill.SetActive (true);
            MapNameText.text = "Hillclimb";
            break;
		case 5:
			hun.SetActive (true);
            MapNameText.text = "GulasRing";
            break;
		case 6:
			austria.SetActive (true);
            MapNameText.text = "HastaLaRing";
            break;
	    case 7:
		    belga.SetActive (true);
            MapNameText.text = "Ch0c0lateRign";
            break;
	    case 8:
		    germ.SetActive (true);
            MapNameText.text = "BierRaceTrack";
            break;
        }
    }

    public void playMap()
    {
        mapMenu.SetActive(false);
        mapMenu2.SetActive(true);
        anim.CrossFade("mapAnim", 1.2f);
    }

    public void backToMain()
    {
        singleOrMulti.SetActive(true);
        mapMenu.SetActive(false);
        anim.CrossFade("camera_pan_slow2", 1.4f);
    }

    /// <summary>
    /// Clears isToMenu and loads build scene 2 asynchronously; the chosen map remains in the toLoad
    /// key.
    /// </summary>
    public void PlayMain()
    {
        PlayerPrefs.SetInt("isToMenu", 0);
        SceneManager.LoadSceneAsync(2);
    }

    public void BackToMapselect()
    {
        mapMenu2.SetActive(false);
        mapMenu.SetActive(true);
	    anim.CrossFade ("mapAnim2", 1.2f);
    }

    /// <summary>
    /// Shows the tuning panel in place of the modify menu; this method and backFromTuning both
    /// write isExplode as 1.
    /// </summary>
    public void isExplodeChange()
    {
        modifyMenu.SetActive(false);
        tuningMenu.SetActive(true);
        PlayerPrefs.SetInt("isExplode", 1);
        TuningCanvas.SetActive(false);
    }

    public void backFromTuning()
    {
        modifyMenu.SetActive(true);
        tuningMenu.SetActive(false);
        TuningCanvas.SetActive(true);
        PlayerPrefs.SetInt("isExplode", 1);
    }

    /// <summary>
    /// Applies the same wreck gate as chooseSinglOrMP before opening tuning.
    /// </summary>
    public void openModifyMenu()
    {
        isWreckedBool = false;
        carWreckChecker(whichCar);

        if (!isWreckedBool)
        {
            OptionsButton.SetActive(false);
            OptionsButton2.SetActive(false);
            GameCenterButton.SetActive(false);
            mainMenu.SetActive(false);
            mainMenu2.SetActive(false);
            TuningCanvas.SetActive(true);
            modifyMenu.SetActive(true);
            screenshotButton.SetActive(true);
            anim.CrossFade("tuningCam", 1f);
        }
        else
        {
            wreckedPanelAnim.Play("wreckedcarpanel");
        }


    }

    /// <summary>
    /// Leaves tuning, blending the camera back over 4 seconds.
    /// </summary>
    public void backFromModify()
    {
        OptionsButton2.SetActive(true);
        GameCenterButton.SetActive(true);
        mainMenu2.SetActive(true);
        modifyMenu.SetActive(false);
        TuningCanvas.SetActive(false);
        screenshotButton.SetActive(false);
        anim.CrossFade("camera_pan_slow2", 4f);
    }

    /// <summary>
    /// Points the look-at camera at the CabalaPosition object and disables CameraRotate; that
    /// object must exist in the scene.
    /// </summary>
    public void openCabalaMenu()
    {
        anim.CrossFade("dashboardAnim", 1.4f);
        TuningCanvas.SetActive(false);
        modifyMenu.SetActive(false);
        cabalaMenu.SetActive(true);
        gameObject.GetComponent<CameraRotate>().enabled = false;
        gameObject.GetComponent<SmoothLookAtCs>().target = GameObject.Find("CabalaPosition").transform;
        gameObject.GetComponent<SmoothLookAtCs>().enabled = true;
        screenshotButton.SetActive(false);
    }

    /// <summary>
    /// Reloads the saved whichCabala, so an item browsed but not bought is removed from the car.
    /// </summary>
    public void closeCabalaMenu()
    {
        anim.CrossFade("tuningCam", 2f);
        TuningCanvas.SetActive(true);
        modifyMenu.SetActive(true);
        cabalaMenu.SetActive(false);
        gameObject.GetComponent<SmoothLookAtCs>().enabled = false;
        screenshotButton.SetActive(true);
        instantiateCabala(PlayerPrefs.GetInt("whichCabala"));
    }

    /// <summary>
    /// Moves the preview up to cabalas_count without wrapping; instantiateCabala also updates
    /// whichCabala and the cached prices.
    /// </summary>
    public void nextCabala()
    {
        
        if(whichCabala < cabalas_count)
        {
            whichCabala++;
        }
        instantiateCabala(whichCabala);
        
    }

    /// <summary>
    /// Moves the preview down, stopping at 0 (no cabala).
    /// </summary>
    public void prewCabala()
    {
       
        if (whichCabala > 0)
        {
            whichCabala--;
        }
        instantiateCabala(whichCabala);
        
    }

    /// <summary>
    /// Opens the purchase dialog. A timeScale of 0 pauses time-driven updates until yesCabala
    /// succeeds or noCabala runs.
    /// </summary>
    public void buyCabala()
    {
        cabalaBuyMenu.SetActive(true);
        cabalaMenu.SetActive(false);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        SideBlurredCam.SetActive(false);
        screenshotButton.SetActive(false);

        Time.timeScale = 0f;
        fadedCam.SetActive(true);
    }

    /// <summary>
    /// Switches from the cabala dialog to the coin shop and writes 7 under tuningOrCar; time stays
    /// paused.
    /// </summary>
    public void BuyCoinsCabala()
    {
        notEnoughMoney_cabala.SetActive(false);
        cabalaBuyMenu.SetActive(false);
        buyCoinsMenu.SetActive(true);
        PlayerPrefs.SetInt("tuningOrCar", 7);
    }

    /// <summary>
    /// Charges coolMoney when the item has only a cool price, and mainMoney otherwise, including an
    /// item whose prices are both 0. For example, cabala 5 costs 10 cool money, so a balance of 25
    /// becomes 15. On success it marks the item bought, refreshes the buttons, resumes time and
    /// equips the item; with too little money it only shows the notice and time stays paused.
    /// </summary>
    public void yesCabala()
    {
        if(cabala_price == 0 && cabala_cool_price != 0)
        {
            if(cabala_cool_price <= PlayerPrefs.GetInt("coolMoney"))
            {
                if (PlayerPrefs.GetFloat("graphLevel") == 2)
                {
                    SideBlurredCam.SetActive(true);
                }
                cabalaBuyMenu.SetActive(false);
                sideImage2.SetActive(true);
                cabalaMenu.SetActive(true);

                int currentMoney = PlayerPrefs.GetInt("coolMoney");
                currentMoney = currentMoney - cabala_cool_price;
                PlayerPrefs.SetInt("coolMoney", currentMoney);
                coolMoneyText.text = currentMoney.ToString("n0");

                // The key is isCabala followed by the number, such as isCabala5; cabalaPriceSetter
                // reads it back to show the use button instead of the buy button.
                PlayerPrefs.SetInt("isCabala" + whichCabala, 1);
                instantiateCabala(whichCabala);
                Time.timeScale = 1f;
                fadedCam.SetActive(false);
                PlayerPrefs.SetInt("whichCabala", this.whichCabala);
            }
            else
            {
                notEnoughMoney_cabala.SetActive(true);
            }
        }
        else
        {
            if (cabala_price <= PlayerPrefs.GetInt("mainMoney"))
            {
                if (PlayerPrefs.GetFloat("graphLevel") == 2)
                {
                    SideBlurredCam.SetActive(true);
                }
                cabalaBuyMenu.SetActive(false);
                sideImage2.SetActive(true);
                cabalaMenu.SetActive(true);
                screenshotButton.SetActive(true);

                int currentMoney = PlayerPrefs.GetInt("mainMoney");
                currentMoney = currentMoney - cabala_price;
                PlayerPrefs.SetInt("mainMoney", currentMoney);
                mainMoneyText.text = currentMoney.ToString("n0");

                PlayerPrefs.SetInt("isCabala" + whichCabala, 1);
                instantiateCabala(whichCabala);
                Time.timeScale = 1f;
                fadedCam.SetActive(false);
                PlayerPrefs.SetInt("whichCabala", this.whichCabala);
            }
            else
            {
                notEnoughMoney_cabala.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Closes the dialog without buying and resumes time.
    /// </summary>
    public void noCabala()
    {
        if (PlayerPrefs.GetFloat("graphLevel") == 2)
        {
            SideBlurredCam.SetActive(true);
        }
        cabalaBuyMenu.SetActive(false);
        sideImage2.SetActive(true);
        cabalaMenu.SetActive(true);
        Time.timeScale = 1f;
        fadedCam.SetActive(false);
    }

    /// <summary>
    /// Saves the previewed item as equipped and returns to the modify menu.
    /// </summary>
    public void useCabala()
    {
        PlayerPrefs.SetInt("whichCabala", whichCabala);
        gameObject.GetComponent<SmoothLookAtCs>().enabled = false;
        anim.CrossFade("tuningCam", 2f);
        TuningCanvas.SetActive(true);
        cabalaMenu.SetActive(false);
        modifyMenu.SetActive(true);
        screenshotButton.SetActive(true);
    }

    /// <summary>
    /// Replaces the spawned cabala with item cab and records it in whichCabala without saving it.
    /// Item 0 spawns nothing, shows the use button and leaves the cached prices as they were. Any
    /// other item loads the Resources asset cabala_N, places it at CabalaPosition, and sets its
    /// prices and buttons.
    /// </summary>
    public void instantiateCabala(int cab)
    {
        DestroyImmediate(cabala);
        this.whichCabala = cab;
        if(cab != 0)
        {
            cabala = Instantiate(Resources.Load("cabala_" + cab)) as GameObject;
            Vector3 cabalaPos = GameObject.Find("CabalaPosition").transform.position;
            cabala.transform.position = cabalaPos;

            getCabalaPrice(cab, out cabala_price, out cabala_cool_price);
            cabalaPriceSetter(PlayerPrefs.GetInt("isCabala" + cab), cabala_price, cabala_cool_price);
        }
        else
        {
            useCabalaButton.SetActive(true);
            buyCabalaButton.SetActive(false);
            cabalaPriceObj.SetActive(false);
        }
    }

    /// <summary>
    /// Each item from 1 to 7 is priced in exactly one currency, main or cool; any other number
    /// yields 0 for both.
    /// </summary>
    public void getCabalaPrice(int cab, out int cab_price, out int cab_cool_price)
    {
        int price_main = 0;
        int price_cool = 0;
        switch (cab)
        {
            case 1:
                price_main = 10000;
                break;
            case 2:
                price_cool = 30;
                break;
            case 3:
                price_main = 5000;
                break;
            case 4:
                price_main = 30000;
                break;
            case 5:
                price_cool = 10;
                break;
            case 6:
                price_cool = 10;
                break;
            case 7:
                price_main = 10000;
                break;
        }
        cab_price = price_main;
        cab_cool_price = price_cool;
    }

    /// <summary>
    /// A bought item shows the use button. Otherwise a price of 0 marks a cool-money item, which
    /// shows cool_money with its icon. Both prices are stored as the amounts yesCabala will charge.
    /// </summary>
    void cabalaPriceSetter(int isBought, int price, int cool_money)
    {
        if (isBought == 1)
        {
            useCabalaButton.SetActive(true);
            buyCabalaButton.SetActive(false);
            cabalaPriceObj.SetActive(false);
        }
        else
        {
            useCabalaButton.SetActive(false);
            buyCabalaButton.SetActive(true);
            cabalaPriceObj.SetActive(true);
            if (price == 0)
            {
                cabalaPriceObj.GetComponentInChildren<Text>().text = cool_money.ToString("n0");
                cabalaPrice2.text = cool_money.ToString("n0");
                cabalaCoolMoney.SetActive(true);
            }
            else
            {
                cabalaPriceObj.GetComponentInChildren<Text>().text = price.ToString("n0");
                cabalaPrice2.text = price.ToString("n0");
                cabalaCoolMoney.SetActive(false);
            }
        }
        this.cabala_price = price;
        this.cabala_cool_price = cool_money;
    }

    /// <summary>
    /// Opens the tyre change panel with the engine camera animation.
    /// </summary>
    public void openTyreChange()
    {
        modifyMenu.SetActive(false);
        tyreMenu.SetActive(true);
        TuningCanvas.SetActive(false);
        anim.CrossFade("engine", 1.5f);
    }

    public void closeTyreChange()
    {
        modifyMenu.SetActive(true);
        tyreMenu.SetActive(false);
        TuningCanvas.SetActive(true);
        anim.CrossFade("tuningCam", 1.4f);
    }

    /// <summary>
    /// Opens the driver menu behind the wreck gate, remembering the equipped helmet so closeDriver
    /// can undo browsing.
    /// </summary>
    public void openDriver()
    {
        isWreckedBool = false;
        carWreckChecker(whichCar);

        if (!isWreckedBool)
        {
            origiHelmet = whichHelmet;
            anim.CrossFade("driverMenu", 1.4f);
            driverMenu.SetActive(true);
            OptionsButton.SetActive(false);
            OptionsButton2.SetActive(false);
            GameCenterButton.SetActive(false);
            mainMenu.SetActive(false);
            mainMenu2.SetActive(false);
            screenshotButton.SetActive(true);
        }
        else
        {
            wreckedPanelAnim.Play("wreckedcarpanel");
        }
    }

    /// <summary>
    /// Cancels browsing by restoring the helmet that was equipped when the menu opened.
    /// </summary>
    public void closeDriver()
    {
        whichHelmet = origiHelmet;
        helmetSetter(whichHelmet);
        OptionsButton2.SetActive(true);
        GameCenterButton.SetActive(true);
        mainMenu2.SetActive(true);
        driverMenu.SetActive(false);
        anim.CrossFade("camera_pan_slow2", 4f);
        screenshotButton.SetActive(false);
    }

    /// <summary>
    /// Stops at the last helmet instead of wrapping.
    /// </summary>
    public void nextHelmet()
    {
        whichHelmet++;
        if(whichHelmet > helmets.Length - 1)
        {
            whichHelmet--;
        }
        helmetSetter(whichHelmet);
    }

    /// <summary>
    /// Stops at -1, meaning no helmet.
    /// </summary>
    public void prevHelmet()
    {
        whichHelmet--;
        if(whichHelmet <= -1)
        {
            whichHelmet = -1;
        }
        helmetSetter(whichHelmet);
    }

    /// <summary>
    /// Sets the buy or use buttons and the price for helmet which, then activates only that
    /// helmet's model; -1 hides them all. Each helmet has a (main, cool) price pair with one value
    /// zero; for example, helmet 4 costs 5 cool money and helmet 2 costs 8000 main money.
    /// </summary>
    void helmetSetter(int which)
    {
        switch (which)
        {
            case -1:
                useHelmetButton.SetActive(true);
                buyHelmetButton.SetActive(false);
                helmetPrice.SetActive(false);
                break;
            case 0:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet0"), 1500, 0);
                break;
            case 1:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet1"), 1800, 0);
                break;
            case 2:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet2"), 8000, 0);
                break;
            case 3:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet3"), 1200, 0);
                break;
            case 4:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet4"), 0, 5);
                break;
            case 5:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet5"), 10000, 0);
                break;
            case 6:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet6"), 500, 0);
                break;
            case 7:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet7"), 0, 7);
                break;
            case 8:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet8"), 0, 10);
                break;
            case 9:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet9"), 750, 0);
                break;
            case 10:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet10"), 20000, 0);
                break;
            case 11:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet11"), 18500, 0);
                break;
            case 12:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet12"), 0, 15);
                break;
            case 13:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet13"), 900, 0);
                break;
            case 14:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet14"), 3000, 0);
                break;
            case 15:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet15"), 0, 15);
                break;
            case 16:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet16"), 0, 15);
                break;
            case 17:
                helmetPriceSetter(PlayerPrefs.GetInt("isHelmet17"), 0, 15);
                break;
        }

        if(which == -1) // 0-tolos a mi szamaink
        {
            for (int i = 0; helmets.Length > i; i++)
            {
                helmets[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; helmets.Length > i; i++)
            {
                if (i == which)
                {
                    helmets[i].SetActive(true);
                }
                else
                {
                    helmets[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Works like cabalaPriceSetter for helmets and caches the price pair that buyHelmet_yes
    /// charges.
    /// </summary>
    void helmetPriceSetter(int isBought, int price, int cool_money)
    {
        if (isBought == 1)
        {
            useHelmetButton.SetActive(true);
            buyHelmetButton.SetActive(false);
            helmetPrice.SetActive(false);
        }
        else
        {
            useHelmetButton.SetActive(false);
            buyHelmetButton.SetActive(true);
            helmetPrice.SetActive(true);
            if (price == 0)
            {
                helmetPriceText.text = cool_money.ToString("n0");
                helmetPriceText2.text = cool_money.ToString("n0");
                HelmetCoolMoneyImage.SetActive(true);
            }
            else
            {
                helmetPriceText.text = price.ToString("n0");
                helmetPriceText2.text = price.ToString("n0");
                HelmetCoolMoneyImage.SetActive(false);
            }
        }
        this.price_helmet = price;
        this.cool_price_helmet = cool_money;
    }

    /// <summary>
    /// Opens the helmet purchase dialog and pauses time until buyHelmet_yes succeeds or
    /// buyHelmet_no runs.
    /// </summary>
    public void buyHelmet()
    {
        buyHelmetMenu.SetActive(true);
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        SideBlurredCam.SetActive(false);
        driverMenu.SetActive(false);
        screenshotButton.SetActive(false);

        Time.timeScale = 0f;
        fadedCam.SetActive(true);
    }

    /// <summary>
    /// Follows the currency rule of yesCabala: coolMoney only when price_helmet is 0 and
    /// cool_price_helmet is not. For example, helmet 8 costs 10 cool money, so a balance of 12
    /// becomes 2. A successful purchase also saves the helmet as equipped.
    /// </summary>
    public void buyHelmet_yes()
    {
        if (price_helmet == 0 && cool_price_helmet != 0)
        {
            if (cool_price_helmet <= PlayerPrefs.GetInt("coolMoney"))
            {
                if (PlayerPrefs.GetFloat("graphLevel") == 2)
                {
                    SideBlurredCam.SetActive(true);
                }
                buyHelmetMenu.SetActive(false);
                sideImage2.SetActive(true);
                driverMenu.SetActive(true);
                screenshotButton.SetActive(true);

                int currentMoney = PlayerPrefs.GetInt("coolMoney");
                currentMoney = currentMoney - cool_price_helmet;
                PlayerPrefs.SetInt("coolMoney", currentMoney);
                coolMoneyText.text = currentMoney.ToString("n0");

                // The key is isHelmet followed by the index, which helmetSetter reads back to show
                // the use button.
                PlayerPrefs.SetInt("isHelmet" + whichHelmet, 1);
                helmetSetter(whichHelmet);
                Time.timeScale = 1f;
                fadedCam.SetActive(false);
                PlayerPrefs.SetInt("whichHelmet", this.whichHelmet);
            }
            else
            {
                notEnoughMoney_helmet.SetActive(true);
            }
        }
        else
        {
            if (price_helmet <= PlayerPrefs.GetInt("mainMoney"))
            {
                if (PlayerPrefs.GetFloat("graphLevel") == 2)
                {
                    SideBlurredCam.SetActive(true);
                }
                buyHelmetMenu.SetActive(false);
                sideImage2.SetActive(true);
                driverMenu.SetActive(true);
                screenshotButton.SetActive(true);

                int currentMoney = PlayerPrefs.GetInt("mainMoney");
                currentMoney = currentMoney - price_helmet;
                PlayerPrefs.SetInt("mainMoney", currentMoney);
                mainMoneyText.text = currentMoney.ToString("n0");

                PlayerPrefs.SetInt("isHelmet" + whichHelmet, 1);
                helmetSetter(whichHelmet);
                Time.timeScale = 1f;
                fadedCam.SetActive(false);
                PlayerPrefs.SetInt("whichHelmet", this.whichHelmet);
            }
            else
            {
                notEnoughMoney_helmet.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Switches from the helmet dialog to the coin shop and writes 5 under tuningOrCar; time stays
    /// paused.
    /// </summary>
    public void BuyCoins()
    {
        notEnoughMoney_helmet.SetActive(false);
        buyHelmetMenu.SetActive(false);
        buyCoinsMenu.SetActive(true);
        PlayerPrefs.SetInt("tuningOrCar", 5);
    }

    /// <summary>
    /// Closes the dialog without buying, resumes time and returns to the driver menu.
    /// </summary>
    public void buyHelmet_no()
    {
        Time.timeScale = 1f;
        fadedCam.SetActive(false);
        if (PlayerPrefs.GetFloat("graphLevel") == 2)
        {
            SideBlurredCam.SetActive(true);
        }
        buyHelmetMenu.SetActive(false);
        sideImage2.SetActive(true);
        driverMenu.SetActive(true);
        screenshotButton.SetActive(true);
    }

    /// <summary>
    /// Equips the previewed helmet by saving it to the whichHelmet key. The use button that
    /// triggers this only shows for owned helmets and for -1.
    /// </summary>
    public void useHelmet()
    {
        helmetSetter(whichHelmet);
        OptionsButton2.SetActive(true);
        GameCenterButton.SetActive(true);
        mainMenu2.SetActive(true);
        driverMenu.SetActive(false);
        anim.CrossFade("camera_pan_slow2", 4f);
        screenshotButton.SetActive(false);
        PlayerPrefs.SetInt("whichHelmet", this.whichHelmet);
    }
}
