/*
 * Lets the player preview, buy and roll back a body colour and a specular colour for the current
 * car, storing the chosen indices in PlayerPrefs and writing them into per-car materials. Start
 * applies every car's saved indices at once, and Update then keeps fading the current car's
 * material toward the preview index whichColor. The menu handlers share the fields car,
 * whichColor, whichSpecColor, price and isColor1. An open call loads the saved index; next/prev
 * change the preview and refresh the OK/Buy buttons; buyColor or buySpecColor pauses time and
 * opens a confirm dialog; buyColorFinal saves the index and charges money. The back buttons
 * restore the saved index unless a purchase has just happened.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ColorChange : MonoBehaviour {

	/// <summary>
	/// One material per car, chosen by the car index in every switch below. The code edits these
	/// materials directly, so every renderer that shares one of them shows the change.
	/// </summary>
	public Material vfts;
	public Material volga;
	public Material warnyu;
	public Material melkus;
	public Material gombszemu;
	public Material rapid;
	public Material zapi;
	public Material zasta;
    public Material dacia;
	public Material TrabiRS;
	public Material KombiTrabi;
	public Material kispolak;
	public Material donkey;
	public Material favorit;

	/// <summary>
	/// Preview index of the body colour. Menu navigation keeps it between 1 and 14. 0 is also
	/// possible, because PlayerPrefs.GetInt returns 0 for a key that was never saved, and 0 matches
	/// no palette case, so the material keeps its current colour.
	/// </summary>
	private int whichColor = 0;
	/// <summary>
	/// Preview index of the specular colour. nextColor2 and prevColor2 keep it between 1 and 10; 0
	/// means no spec colour has been saved yet and matches no case.
	/// </summary>
	private int whichSpecColor = 0;
	/// <summary>
	/// Saved indices captured when a colour menu opens or a colour is bought, so leaving without
	/// buying can roll the preview back.
	/// </summary>
	private int origiColor;
	private int origiSpecColor;
	/// <summary>
	/// Rate used in every Color.Lerp call. It is multiplied by Time.deltaTime to give the blend
	/// factor for one frame.
	/// </summary>
	private float duration = 3.0F;

	/// <summary>
	/// Palette used by all colour switches. Body indices 1 to 10 map to color1 to color10, except
	/// that index 9 on cars 8 and 9 maps to color11. Body indices 11 to 14 map to color12 to
	/// color15. Spec indices 1 to 10 map straight to color1 to color10.
	/// </summary>
	private Color color1 = new Color(0.0313f, 0.2000f, 0.59607f, 1.0f);
	private Color color2 = new Color (0.2627f, 0f, 0f, 1f);
	private Color color3 = new Color(0.5725f, 0f, 0f, 1f);
	private Color color4 = new Color(0.5960f, 0.3921f, 0.0313f, 1f);
	private Color color5 = new Color(0.5411f, 0.5960f, 0.0313f, 1f);
	private Color color6 = new Color(0f, 0.4117f, 0.1568f, 1f);
	private Color color7 = new Color(0.3f, 0.8f, 0.07f, 1f);
	private Color color8 = new Color(0.63f, 0.63f, 0.63f, 1f);
	private Color color9 = new Color(0.3f, 0.3f, 0.3f, 1f);
	private Color color10 = new Color(0f, 0f, 0f, 1f);
	private Color color11 = new Color(0.1732f, 0.4980f, 0.7059f, 1.0f);
	private Color color12 = new Color(0.4588f, 0.0235f, 0.7254f, 1.0f);
	private Color color13 = new Color(0.8196f, 0.0235f, 0.5921f, 1.0f);
    private Color color14 = new Color(1f, 1f, 1f, 1f);
    private Color color15 = new Color(1f, 1f, 0f, 1f);

	/// <summary>
	/// Car index 0 to 13, shared by every switch in this class. get_actual_color and OkOrBuyButton
	/// reload it from "carInGame". OkOrBuyButton2, backButton2, set_car_color and buyColorFinal
	/// read it as it stands, so one of those loaders must run first.
	/// </summary>
	private int car;
	/// <summary>
	/// Working copy of the "mainMoney" preference. buyColorFinal reloads it before each purchase
	/// check.
	/// </summary>
	private int money;
    private string moneyString;
    /// <summary>
    /// Both labels receive the same new balance after a purchase.
    /// </summary>
    public Text moneyText;
    public Text moneyText2;

    /// <summary>
    /// Price widgets. The 1 pair belongs to the body-colour menu and the 2 pair to the spec-colour
    /// menu. finalPrice is shared and shows the price in the confirm dialog.
    /// </summary>
    public GameObject priceObj1;
    public Text priceText1;
    public GameObject priceObj2;
    public Text priceText2;
    public Text finalPrice;

    /// <summary>
    /// colorMenu is the body-colour menu and colorMenu2 the spec-colour menu. Opening either hides
    /// modifyMenu and modifieCanvas, and every exit path shows those two again.
    /// </summary>
    public GameObject modifyMenu;
    public GameObject colorMenu;
	public GameObject colorMenu2;
    public GameObject buyColorMenu;

    /// <summary>
    /// OK is shown when the preview equals the saved index, and Buy when it differs. The 2 variants
    /// belong to the spec-colour menu.
    /// </summary>
    public GameObject okButton;
    public GameObject okButton2;
    public GameObject buyButton;
    public GameObject buyButton2;

    /// <summary>
    /// money1 and money2 are hidden while the confirm dialog is open. Only money2 is shown again
    /// afterwards.
    /// </summary>
    public GameObject money1;
    public GameObject money2;

    /// <summary>
    /// Side widgets hidden during the confirm dialog. On return, sideBlurredCam comes back only
    /// when "graphLevel" is 2.
    /// </summary>
    public GameObject sideImage;
    public GameObject sideImage2;
    public GameObject sideBlurredCam;

    /// <summary>
    /// blurredCam is shown behind the confirm dialog. notEnoughMoney is shown when a purchase fails
    /// the balance check.
    /// </summary>
    public GameObject blurredCam;
    public GameObject notEnoughMoney;

    public GameObject BuyCoinsMenu;
    /// <summary>
    /// Parent of the body-colour indicator dots. Child i stands for colour index i + 1.
    /// </summary>
    public Transform dots;

    /// <summary>
    /// Spec-colour indicator markers. SpecPointN stands for spec index N, and at most one is active
    /// at a time.
    /// </summary>
    public GameObject SpecPoint1;
    public GameObject SpecPoint2;
    public GameObject SpecPoint3;
    public GameObject SpecPoint4;
    public GameObject SpecPoint5;
    public GameObject SpecPoint6;
    public GameObject SpecPoint7;
    public GameObject SpecPoint8;
    public GameObject SpecPoint9;
    public GameObject SpecPoint10;
    public GameObject modifieCanvas;

    /// <summary>
    /// Set only by a successful purchase. It keeps the back buttons from rolling the just-bought
    /// colour back; a new preview and every exit path clear it again.
    /// </summary>
    private bool isColorBought;
	/// <summary>
	/// Decides which branch buyColorFinal and notBuyColor take. buyColor sets it to true (body
	/// colour) and buySpecColor sets it to false (spec colour).
	/// </summary>
	private bool isColor1;
	/// <summary>
	/// Price of the last Buy state shown by set_gui or OkOrBuyButton2. buyColorFinal charges this
	/// amount, so the confirm dialog must be opened only after the matching button refresh.
	/// </summary>
	private int price;

	// Use this for initialization
	void Start () {
		// Each block points car at one car, loads that car's saved indices and applies them
		// instantly. This way every car's material shows its saved colours before any fade starts.
		// A car with no saved key gets index 0, which matches no case and leaves its material as
		// it is.
		car = 0;
		whichColor = PlayerPrefs.GetInt("VftsColor");
		whichSpecColor = PlayerPrefs.GetInt("VftsSpecColor");
		// SetColor2 and SetSpecColor take their inputs from car, whichColor and whichSpecColor, so
		// each block must assign all three before calling them.
		SetColor2 ();
		SetSpecColor ();
		car = 1;
		whichColor = PlayerPrefs.GetInt("VolgaColor");
		whichSpecColor = PlayerPrefs.GetInt("VolgaSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 2;
		whichColor = PlayerPrefs.GetInt("WarnyuColor");
		whichSpecColor = PlayerPrefs.GetInt("WarnyuSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 3;
		whichColor = PlayerPrefs.GetInt("melkusColor");
		whichSpecColor = PlayerPrefs.GetInt("melkusSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 4;
		whichColor = PlayerPrefs.GetInt("GombszemuColor");
		whichSpecColor = PlayerPrefs.GetInt("GombszemuSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 5;
		whichColor = PlayerPrefs.GetInt("RapidColor");
		whichSpecColor = PlayerPrefs.GetInt("RapidSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 6;
		whichColor = PlayerPrefs.GetInt("ZapiColor");
		whichSpecColor = PlayerPrefs.GetInt("ZapiSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 7;
		whichColor = PlayerPrefs.GetInt("ZastaColor");
		whichSpecColor = PlayerPrefs.GetInt("ZastaSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 8;
		whichColor = PlayerPrefs.GetInt("T800Color");
		whichSpecColor = PlayerPrefs.GetInt("T800SpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 9;
		whichColor = PlayerPrefs.GetInt("KTrabiColor");
		whichSpecColor = PlayerPrefs.GetInt("KTrabiSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 10;
		whichColor = PlayerPrefs.GetInt("DaciaColor");
		whichSpecColor = PlayerPrefs.GetInt("DaciaSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 11;
		whichColor = PlayerPrefs.GetInt("KispolakColor");
		whichSpecColor = PlayerPrefs.GetInt("KispolakSpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 12;
		whichColor = PlayerPrefs.GetInt("DonkeyColor");
		whichSpecColor = PlayerPrefs.GetInt("DonkeySpecColor");
		SetColor2 ();
		SetSpecColor ();
		car = 13;
		whichColor = PlayerPrefs.GetInt("FavoritColor");
		whichSpecColor = PlayerPrefs.GetInt("FavoritSpecColor");
		SetColor2 ();
		SetSpecColor ();

		// get_actual_color also resets car to "carInGame", so from here on Update fades only the
		// current car. whichSpecColor keeps the last car's loaded value until OpenColorMenu2
		// reloads it.
		whichColor = get_actual_color ();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so any change to whichColor, whether from navigation, a rollback or a
		// purchase, shows as a gradual fade on the current car's material.
		SetColor ();
	}

    /// <summary>
    /// Moves mat.color part of the way toward the palette entry for clr. Index 1 to 10 pick color1
    /// to color10, and 11 to 14 pick color12 to color15. Any other value, including 0, leaves the
    /// material unchanged.
    /// </summary>
    void set_color_lerp(Material mat, int clr)
    {
        // Worked numbers: at 60 frames per second, t = 3 × 1/60 = 0.05, so each frame closes 5% of
        // the remaining gap. A red channel at 1.0 fading toward 0 reads 0.95 after one frame and
        // about 0.05 after one second. While Time.timeScale is 0, deltaTime is 0 and the fade
        // pauses.
        if (clr == 1)
            mat.color = Color.Lerp(mat.color, color1, duration * Time.deltaTime);
        else if (clr == 2)
            mat.color = Color.Lerp(mat.color, color2, duration * Time.deltaTime);
        else if (clr == 3)
            mat.color = Color.Lerp(mat.color, color3, duration * Time.deltaTime);
        else if (clr == 4)
            mat.color = Color.Lerp(mat.color, color4, duration * Time.deltaTime);
        else if (clr == 5)
            mat.color = Color.Lerp(mat.color, color5, duration * Time.deltaTime);
        else if (clr == 6)
            mat.color = Color.Lerp(mat.color, color6, duration * Time.deltaTime);
        else if (clr == 7)
            mat.color = Color.Lerp(mat.color, color7, duration * Time.deltaTime);
        else if (clr == 8)
            mat.color = Color.Lerp(mat.color, color8, duration * Time.deltaTime);
        else if (clr == 9)
            mat.color = Color.Lerp(mat.color, color9, duration * Time.deltaTime);
        else if (clr == 10)
            mat.color = Color.Lerp(mat.color, color10, duration * Time.deltaTime);
        else if (clr == 11)
            mat.color = Color.Lerp(mat.color, color12, duration * Time.deltaTime);
        else if (clr == 12)
            mat.color = Color.Lerp(mat.color, color13, duration * Time.deltaTime);
        else if (clr == 13)
            mat.color = Color.Lerp(mat.color, color14, duration * Time.deltaTime);
        else if (clr == 14)
            mat.color = Color.Lerp(mat.color, color15, duration * Time.deltaTime);
    }

	/// <summary>
	/// Fades the material of the car named by car toward whichColor, one step per call. A car value
	/// outside 0 to 13 changes nothing.
	/// </summary>
	void SetColor()
	{
		switch (car)
		{
		case 0:
            set_color_lerp(vfts, whichColor);
			break;
		case 1:
            set_color_lerp(volga, whichColor);
			break;
		case 2:
            set_color_lerp(warnyu, whichColor);
			break;
		case 3:
            set_color_lerp(melkus, whichColor);
			break;
		case 4:
            set_color_lerp(gombszemu, whichColor);
			break;
		case 5:
            set_color_lerp(rapid, whichColor);
			break;
		case 6:
            set_color_lerp(zapi, whichColor);
			break;
		case 7:
            set_color_lerp(zasta, whichColor);
			break;
		case 8:
			// Cars 8 and 9 switch inline instead of calling set_color_lerp because their index 9
			// targets color11. This matches the instant mapping in set_color_2.
			switch (whichColor)
			{
			case 1:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color1, duration * Time.deltaTime);
				break;
			case 2:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color2, duration * Time.deltaTime);
				break;
			case 3:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color3, duration * Time.deltaTime);
				break;
			case 4:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color4, duration * Time.deltaTime);
				break;
			case 5:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color5, duration * Time.deltaTime);
				break;
			case 6:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color6, duration * Time.deltaTime);
				break;
			case 7:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color7, duration * Time.deltaTime);
				break;
			case 8:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color8, duration * Time.deltaTime);
				break;
			case 9:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color11, duration * Time.deltaTime);
				break;
			case 10:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color10, duration * Time.deltaTime);
				break;
			case 11:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color12, duration * Time.deltaTime);
				break;
			case 12:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color13, duration * Time.deltaTime);
				break;
			case 13:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color14, duration * Time.deltaTime);
				break;
			case 14:
				TrabiRS.color = Color.Lerp (TrabiRS.color, color15, duration * Time.deltaTime);
				break;
			}
			break;
		case 9:
			// Same mapping as the car 8 block, applied to the KombiTrabi material.
			switch (whichColor)
			{
			case 1:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color1, duration * Time.deltaTime);
				break;
			case 2:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color2, duration * Time.deltaTime);
				break;
			case 3:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color3, duration * Time.deltaTime);
				break;
			case 4:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color4, duration * Time.deltaTime);
				break;
			case 5:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color5, duration * Time.deltaTime);
				break;
			case 6:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color6, duration * Time.deltaTime);
				break;
			case 7:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color7, duration * Time.deltaTime);
				break;
			case 8:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color8, duration * Time.deltaTime);
				break;
			case 9:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color11, duration * Time.deltaTime);
				break;
			case 10:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color10, duration * Time.deltaTime);
				break;
			case 11:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color12, duration * Time.deltaTime);
				break;
			case 12:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color13, duration * Time.deltaTime);
				break;
			case 13:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color14, duration * Time.deltaTime);
				break;
			case 14:
				KombiTrabi.color = Color.Lerp (KombiTrabi.color, color15, duration * Time.deltaTime);
				break;
			}
			break;
		case 10:
            set_color_lerp(dacia, whichColor);
			break;
		case 11:
            set_color_lerp(kispolak, whichColor);
			break;
		case 12:
            set_color_lerp(donkey, whichColor);
			break;
		case 13:
            set_color_lerp(favorit, whichColor);
			break;
		}
	}

    /// <summary>
    /// Sets the colour immediately, with no fade. It reads whichColor rather than taking a
    /// parameter, so the caller must set whichColor first. Its mapping matches SetColor: 9 gives
    /// color9, except on cars 8 and 9, where it gives color11.
    /// </summary>
    void set_color_2(Material mat)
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
                if (car == 8 || car == 9)
                    mat.color = color11;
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
    /// Picks the material for car and applies whichColor at once through set_color_2. Start uses it
    /// so that saved colours appear with no fade.
    /// </summary>
    void SetColor2()
    {
        switch (car)
        {
            case 0:
                set_color_2(vfts);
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
                set_color_2(gombszemu);
                break;
            case 5:
                set_color_2(rapid);
                break;
            case 6:
                set_color_2(zapi);
                break;
            case 7:
                set_color_2(zasta);
                break;
            case 8:
                set_color_2(TrabiRS);
                break;
            case 9:
                set_color_2(KombiTrabi);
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
	/// Writes the "_SpecColor" property of the current car's material at once, with no fade. Cases
	/// exist for car 0 to 10, and spec indices 1 to 10 pick color1 to color10. Any other car or
	/// index value leaves the material untouched.
	/// </summary>
	void SetSpecColor()
	{
		switch (car)
		{
		case 0:
			switch(whichSpecColor)
			{
			case 1:
				vfts.SetColor ("_SpecColor", color1);
				break;
			case 2:
				vfts.SetColor ("_SpecColor", color2);
				break;
			case 3:
				vfts.SetColor ("_SpecColor", color3);
				break;
			case 4:
				vfts.SetColor ("_SpecColor", color4);
				break;
			case 5:
				vfts.SetColor ("_SpecColor", color5);
				break;
			case 6:
				vfts.SetColor ("_SpecColor", color6);
				break;
			case 7:
				vfts.SetColor ("_SpecColor", color7);
				break;
			case 8:
				vfts.SetColor ("_SpecColor", color8);
				break;
			case 9:
				vfts.SetColor ("_SpecColor", color9);
				break;
			case 10:
				vfts.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 1:
			switch(whichSpecColor)
			{
			case 1:
				volga.SetColor ("_SpecColor", color1);
				break;
			case 2:
				volga.SetColor ("_SpecColor", color2);
				break;
			case 3:
				volga.SetColor ("_SpecColor", color3);
				break;
			case 4:
				volga.SetColor ("_SpecColor", color4);
				break;
			case 5:
				volga.SetColor ("_SpecColor", color5);
				break;
			case 6:
				volga.SetColor ("_SpecColor", color6);
				break;
			case 7:
				volga.SetColor ("_SpecColor", color7);
				break;
			case 8:
				volga.SetColor ("_SpecColor", color8);
				break;
			case 9:
				volga.SetColor ("_SpecColor", color9);
				break;
			case 10:
				volga.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 2:
			switch(whichSpecColor)
			{
			case 1:
				warnyu.SetColor ("_SpecColor", color1);
				break;
			case 2:
				warnyu.SetColor ("_SpecColor", color2);
				break;
			case 3:
				warnyu.SetColor ("_SpecColor", color3);
				break;
			case 4:
				warnyu.SetColor ("_SpecColor", color4);
				break;
			case 5:
				warnyu.SetColor ("_SpecColor", color5);
				break;
			case 6:
				warnyu.SetColor ("_SpecColor", color6);
				break;
			case 7:
				warnyu.SetColor ("_SpecColor", color7);
				break;
			case 8:
				warnyu.SetColor ("_SpecColor", color8);
				break;
			case 9:
				warnyu.SetColor ("_SpecColor", color9);
				break;
			case 10:
				warnyu.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 3:
			switch(whichSpecColor)
			{
			case 1:
				melkus.SetColor ("_SpecColor", color1);
				break;
			case 2:
				melkus.SetColor ("_SpecColor", color2);
				break;
			case 3:
				melkus.SetColor ("_SpecColor", color3);
				break;
			case 4:
				melkus.SetColor ("_SpecColor", color4);
				break;
			case 5:
				melkus.SetColor ("_SpecColor", color5);
				break;
			case 6:
				melkus.SetColor ("_SpecColor", color6);
				break;
			case 7:
				melkus.SetColor ("_SpecColor", color7);
				break;
			case 8:
				melkus.SetColor ("_SpecColor", color8);
				break;
			case 9:
				melkus.SetColor ("_SpecColor", color9);
				break;
			case 10:
				melkus.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 4:
			switch(whichSpecColor)
			{
			case 1:
				gombszemu.SetColor ("_SpecColor", color1);
				break;
			case 2:
				gombszemu.SetColor ("_SpecColor", color2);
				break;
			case 3:
				gombszemu.SetColor ("_SpecColor", color3);
				break;
			case 4:
				gombszemu.SetColor ("_SpecColor", color4);
				break;
			case 5:
				gombszemu.SetColor ("_SpecColor", color5);
				break;
			case 6:
				gombszemu.SetColor ("_SpecColor", color6);
				break;
			case 7:
				gombszemu.SetColor ("_SpecColor", color7);
				break;
			case 8:
				gombszemu.SetColor ("_SpecColor", color8);
				break;
			case 9:
				gombszemu.SetColor ("_SpecColor", color9);
				break;
			case 10:
				gombszemu.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 5:
			switch(whichSpecColor)
			{
			case 1:
				rapid.SetColor ("_SpecColor", color1);
				break;
			case 2:
				rapid.SetColor ("_SpecColor", color2);
				break;
			case 3:
				rapid.SetColor ("_SpecColor", color3);
				break;
			case 4:
				rapid.SetColor ("_SpecColor", color4);
				break;
			case 5:
				rapid.SetColor ("_SpecColor", color5);
				break;
			case 6:
				rapid.SetColor ("_SpecColor", color6);
				break;
			case 7:
				rapid.SetColor ("_SpecColor", color7);
				break;
			case 8:
				rapid.SetColor ("_SpecColor", color8);
				break;
			case 9:
				rapid.SetColor ("_SpecColor", color9);
				break;
			case 10:
				rapid.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 6:
			switch(whichSpecColor)
			{
			case 1:
				zapi.SetColor ("_SpecColor", color1);
				break;
			case 2:
				zapi.SetColor ("_SpecColor", color2);
				break;
			case 3:
				zapi.SetColor ("_SpecColor", color3);
				break;
			case 4:
				zapi.SetColor ("_SpecColor", color4);
				break;
			case 5:
				zapi.SetColor ("_SpecColor", color5);
				break;
			case 6:
				zapi.SetColor ("_SpecColor", color6);
				break;
			case 7:
				zapi.SetColor ("_SpecColor", color7);
				break;
			case 8:
				zapi.SetColor ("_SpecColor", color8);
				break;
			case 9:
				zapi.SetColor ("_SpecColor", color9);
				break;
			case 10:
				zapi.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 7:
			switch(whichSpecColor)
			{
			case 1:
				zasta.SetColor ("_SpecColor", color1);
				break;
			case 2:
				zasta.SetColor ("_SpecColor", color2);
				break;
			case 3:
				zasta.SetColor ("_SpecColor", color3);
				break;
			case 4:
				zasta.SetColor ("_SpecColor", color4);
				break;
			case 5:
				zasta.SetColor ("_SpecColor", color5);
				break;
			case 6:
				zasta.SetColor ("_SpecColor", color6);
				break;
			case 7:
				zasta.SetColor ("_SpecColor", color7);
				break;
			case 8:
				zasta.SetColor ("_SpecColor", color8);
				break;
			case 9:
				zasta.SetColor ("_SpecColor", color9);
				break;
			case 10:
				zasta.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 8:
			switch(whichSpecColor)
			{
			case 1:
				TrabiRS.SetColor ("_SpecColor", color1);
				break;
			case 2:
				TrabiRS.SetColor ("_SpecColor", color2);
				break;
			case 3:
				TrabiRS.SetColor ("_SpecColor", color3);
				break;
			case 4:
				TrabiRS.SetColor ("_SpecColor", color4);
				break;
			case 5:
				TrabiRS.SetColor ("_SpecColor", color5);
				break;
			case 6:
				TrabiRS.SetColor ("_SpecColor", color6);
				break;
			case 7:
				TrabiRS.SetColor ("_SpecColor", color7);
				break;
			case 8:
				TrabiRS.SetColor ("_SpecColor", color8);
				break;
			case 9:
				TrabiRS.SetColor ("_SpecColor", color9);
				break;
			case 10:
				TrabiRS.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 9:
			switch (whichSpecColor) {
			case 1:
				KombiTrabi.SetColor ("_SpecColor", color1);
				break;
			case 2:
				KombiTrabi.SetColor ("_SpecColor", color2);
				break;
			case 3:
				KombiTrabi.SetColor ("_SpecColor", color3);
				break;
			case 4:
				KombiTrabi.SetColor ("_SpecColor", color4);
				break;
			case 5:
				KombiTrabi.SetColor ("_SpecColor", color5);
				break;
			case 6:
				KombiTrabi.SetColor ("_SpecColor", color6);
				break;
			case 7:
				KombiTrabi.SetColor ("_SpecColor", color7);
				break;
			case 8:
				KombiTrabi.SetColor ("_SpecColor", color8);
				break;
			case 9:
				KombiTrabi.SetColor ("_SpecColor", color9);
				break;
			case 10:
				KombiTrabi.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		case 10:
			switch(whichSpecColor)
			{
			case 1:
				dacia.SetColor ("_SpecColor", color1);
				break;
			case 2:
				dacia.SetColor ("_SpecColor", color2);
				break;
			case 3:
				dacia.SetColor ("_SpecColor", color3);
				break;
			case 4:
				dacia.SetColor ("_SpecColor", color4);
				break;
			case 5:
				dacia.SetColor ("_SpecColor", color5);
				break;
			case 6:
				dacia.SetColor ("_SpecColor", color6);
				break;
			case 7:
				dacia.SetColor ("_SpecColor", color7);
				break;
			case 8:
				dacia.SetColor ("_SpecColor", color8);
				break;
			case 9:
				dacia.SetColor ("_SpecColor", color9);
				break;
			case 10:
				dacia.SetColor ("_SpecColor", color10);
				break;
			}
			break;
		}
	}

    /// <summary>
    /// Returns the saved body-colour index of the car in "carInGame". As a side effect it also
    /// stores that car in the shared car field, which later switches rely on. A car with no case,
    /// or no saved key, gives 0.
    /// </summary>
    int get_actual_color()
    {
        car = PlayerPrefs.GetInt("carInGame");
        int col = 0;
        switch (car)
        {
            case 0:
                col = PlayerPrefs.GetInt("VftsColor");
                break;
            case 1:
                col = PlayerPrefs.GetInt("VolgaColor");
                break;
            case 2:
                col = PlayerPrefs.GetInt("WarnyuColor");
                break;
            case 3:
                col = PlayerPrefs.GetInt("melkusColor");
                break;
            case 4:
                col = PlayerPrefs.GetInt("GombszemuColor");
                break;
            case 5:
                col = PlayerPrefs.GetInt("RapidColor");
                break;
            case 6:
                col = PlayerPrefs.GetInt("ZapiColor");
                break;
            case 7:
                col = PlayerPrefs.GetInt("ZastaColor");
                break;
            case 8:
                col = PlayerPrefs.GetInt("T800Color");
                break;
            case 9:
                col = PlayerPrefs.GetInt("KTrabiColor");
                break;
            case 10:
                col = PlayerPrefs.GetInt("DaciaColor");
                break;
            case 11:
                col = PlayerPrefs.GetInt("KispolakColor");
                break;
            case 12:
                col = PlayerPrefs.GetInt("DonkeyColor");
                break;
            case 13:
                col = PlayerPrefs.GetInt("FavoritColor");
                break;
        }

        return col;
    }
    
    /// <summary>
    /// Opens the body-colour menu for the current car. Clearing isColorBought first means a
    /// rollback on exit is possible again.
    /// </summary>
    public void OpenColorMenu()
    {
        isColorBought = false;
        modifyMenu.SetActive(false);
        modifieCanvas.SetActive(false);
        colorMenu.SetActive(true);

        // Reloads the saved index so that the preview starts from what the player owns, not from
        // any earlier unsaved navigation.
        whichColor = get_actual_color();

		// The rollback value that backButton restores when the player leaves without buying.
		origiColor = whichColor;

        // Must follow the reload above, because OkOrBuyButton compares the saved index against
        // whichColor. Here the two are equal, so it shows OK.
        OkOrBuyButton();

        setIndicatorPoint(whichColor);
    }

    /// <summary>
    /// Opens the spec-colour menu. It mirrors OpenColorMenu but reads the "...SpecColor" keys.
    /// </summary>
    public void OpenColorMenu2()
    {
        isColorBought = false;
        modifyMenu.SetActive(false);
        modifieCanvas.SetActive(false);
        colorMenu2.SetActive(true);
        // OkOrBuyButton2, setIndicatorPoint2 and later the spec handlers use this car value
        // without reloading it, so it must be set here.
        car = PlayerPrefs.GetInt("carInGame");
        switch(car)
		{
		case 0:
			whichSpecColor = PlayerPrefs.GetInt ("VftsSpecColor");
			break;
		case 1:
			whichSpecColor = PlayerPrefs.GetInt ("VolgaSpecColor");
			break;
		case 2:
			whichSpecColor = PlayerPrefs.GetInt ("WarnyuSpecColor");
			break;
		case 3:
			whichSpecColor = PlayerPrefs.GetInt ("melkusSpecColor");
			break;
		case 4:
			whichSpecColor = PlayerPrefs.GetInt ("GombszemuSpecColor");
			break;
		case 5:
			whichSpecColor = PlayerPrefs.GetInt ("RapidSpecColor");
			break;
		case 6:
			whichSpecColor = PlayerPrefs.GetInt ("ZapiSpecColor");
			break;
		case 7:
			whichSpecColor = PlayerPrefs.GetInt ("ZastaSpecColor");
			break;
		case 8:
			whichSpecColor = PlayerPrefs.GetInt ("T800SpecColor");
			break;
		case 9:
			whichSpecColor = PlayerPrefs.GetInt ("KTrabiSpecColor");
			break;
		case 10:
			whichSpecColor = PlayerPrefs.GetInt ("DaciaSpecColor");
			break;
		}

		// Rollback value for backButton2. buyColorFinal moves it forward after a spec purchase.
		origiSpecColor = whichSpecColor;

        OkOrBuyButton2();
        setIndicatorPoint2();
    }

    /// <summary>
    /// Marks the dot for colour index clr by drawing it at double scale. Example: clr = 3 enlarges
    /// child 2 and resets all others to scale 1. With clr 0, or a value above childCount, no dot is
    /// enlarged.
    /// </summary>
    void setIndicatorPoint(int clr)
    {
        for (int i = 0; i < dots.childCount; i++)
        {
            // Every dot is reset before the match check, so the dot chosen earlier shrinks back
            // when the preview moves.
            dots.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
            if (i+1 == clr)
            {
                dots.GetChild(i).localScale = new Vector3(2f, 2f, 2f);
            }
        }
    }

    /// <summary>
    /// Shows only the marker for whichSpecColor. All ten are hidden first, so a value outside 1 to
    /// 10 leaves every marker hidden.
    /// </summary>
    void setIndicatorPoint2()
    {
        SpecPoint1.SetActive(false);
        SpecPoint2.SetActive(false);
        SpecPoint3.SetActive(false);
        SpecPoint4.SetActive(false);
        SpecPoint5.SetActive(false);
        SpecPoint6.SetActive(false);
        SpecPoint7.SetActive(false);
        SpecPoint8.SetActive(false);
        SpecPoint9.SetActive(false);
        SpecPoint10.SetActive(false);
        switch (whichSpecColor)
        {
            case 1:
                SpecPoint1.SetActive(true);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 2:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(true);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 3:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(true);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 4:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(true);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 5:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(true);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 6:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(true);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 7:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(true);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 8:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(true);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(false);
                break;
            case 9:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(true);
                SpecPoint10.SetActive(false);
                break;
            case 10:
                SpecPoint1.SetActive(false);
                SpecPoint2.SetActive(false);
                SpecPoint3.SetActive(false);
                SpecPoint4.SetActive(false);
                SpecPoint5.SetActive(false);
                SpecPoint6.SetActive(false);
                SpecPoint7.SetActive(false);
                SpecPoint8.SetActive(false);
                SpecPoint9.SetActive(false);
                SpecPoint10.SetActive(true);
                break;
        }
    }
	
    /// <summary>
    /// Steps the body-colour preview forward and refreshes the button state and the dot. Update
    /// handles the visible fade.
    /// </summary>
    public void nextColor()
    {
		// Caps the index at 14: from 13 it moves to 14, and from 14 it stays. From an unsaved 0 it
		// moves to 1.
		if (whichColor <= 13)
			whichColor += 1;
        // A new preview has not been bought, so a later back press must roll it back again.
        isColorBought = false;
        OkOrBuyButton();
        setIndicatorPoint(whichColor);
    }

    /// <summary>
    /// Steps the body-colour preview back, stopping at 1. From 0 it stays at 0, because the guard
    /// needs at least 2.
    /// </summary>
    public void prevColor()
    {
		if (whichColor >= 2)
			whichColor -= 1;
        isColorBought = false;
        OkOrBuyButton();
        setIndicatorPoint(whichColor);
    }

    /// <summary>
    /// Steps the spec preview forward, capped at 10. Unlike the body colour, the spec colour is
    /// applied at once through SetSpecColor instead of fading.
    /// </summary>
    public void nextColor2()
    {
		if (whichSpecColor <= 9)
			whichSpecColor += 1;
        isColorBought = false;
        OkOrBuyButton2();
        SetSpecColor();
        setIndicatorPoint2();
    }

    /// <summary>
    /// Steps the spec preview back, stopping at 1, and applies it at once.
    /// </summary>
    public void prevColor2()
    {
		if (whichSpecColor >= 2)
			whichSpecColor -= 1;
        isColorBought = false;
        OkOrBuyButton2();
        SetSpecColor();
        setIndicatorPoint2();
    }

    /// <summary>
    /// Refreshes the body-colour OK/Buy state by passing set_gui this car's saved index, the
    /// preview index and the fixed price for this car.
    /// </summary>
    void OkOrBuyButton()
    {
        // Reloading car here also keeps the shared field valid for the backButton and
        // buyColorFinal calls that follow it.
        car = PlayerPrefs.GetInt("carInGame");
            switch (car) {
            case 0:
                // Body-colour prices are fixed per car, from 2000 up to 10000 for car 10. A
                // matching saved key is what turns the button into OK.
                set_gui(PlayerPrefs.GetInt("VftsColor"), whichColor, 2000);
                break;
            case 1:
                set_gui(PlayerPrefs.GetInt("VolgaColor"), whichColor, 2500);
                break;
            case 2:
                set_gui(PlayerPrefs.GetInt("WarnyuColor"), whichColor, 3000);
                break;
            case 3:
                set_gui(PlayerPrefs.GetInt("melkusColor"), whichColor, 4000);
                break;
            case 4:
                set_gui(PlayerPrefs.GetInt("GombszemuColor"), whichColor, 4000);
                break;
            case 5:
                set_gui(PlayerPrefs.GetInt("RapidColor"), whichColor, 4000);
                break;
            case 6:
                set_gui(PlayerPrefs.GetInt("ZapiColor"), whichColor, 4000);
                break;
            case 7:
                set_gui(PlayerPrefs.GetInt("ZastaColor"), whichColor, 2000);
                break;
            case 8:
                set_gui(PlayerPrefs.GetInt("T800Color"), whichColor, 3000);
                break;
            case 9:
                set_gui(PlayerPrefs.GetInt("KTrabiColor"), whichColor, 4000);
                break;
            case 10:
                set_gui(PlayerPrefs.GetInt("DaciaColor"), whichColor, 10000);
                break;
            case 11:
                set_gui(PlayerPrefs.GetInt("KispolakColor"), whichColor, 5000);
                break;
            case 12:
                set_gui(PlayerPrefs.GetInt("DonkeyColor"), whichColor, 5000);
                break;
            case 13:
                set_gui(PlayerPrefs.GetInt("FavoritColor"), whichColor, 5000);
                break;
            }
    }

    /// <summary>
    /// Spec-colour version of OkOrBuyButton. It uses the current car value, set by OpenColorMenu2,
    /// instead of reloading it. Each case shows Buy with a hard-coded price when the preview
    /// differs from the saved spec index, and OK otherwise.
    /// </summary>
    void OkOrBuyButton2()
    {
        switch (car)
		{
		case 0:
			if (whichSpecColor != PlayerPrefs.GetInt("VftsSpecColor"))
			{
					okButton2.SetActive (false);
					buyButton2.SetActive (true);
					priceObj2.SetActive (true);
					// Spec prices are written as fixed strings, while set_gui formats its number
					// with n0. The numeric price below is the amount buyColorFinal actually
					// charges.
					priceText2.text = "4.000 $";
					finalPrice.text = "4.000 $";
					price = 4000;
			} else {
					buyButton2.SetActive (false);
					okButton2.SetActive (true);
					priceObj2.SetActive (false);
			}
			break;
		case 1:
			if (whichSpecColor != PlayerPrefs.GetInt("VolgaSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "5.000 $";
				finalPrice.text = "5.000 $";
				price = 5000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 2:
			if (whichSpecColor != PlayerPrefs.GetInt("WarnyuSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "6.000 $";
				finalPrice.text = "6.000 $";
				price = 6000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 3:
			if (whichSpecColor != PlayerPrefs.GetInt("melkusSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "8.000 $";
				finalPrice.text = "8.000 $";
				price = 8000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 4:
			if (whichSpecColor != PlayerPrefs.GetInt("GombszemuSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "8.000 $";
				finalPrice.text = "8.000 $";
				price = 8000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 5:
			if (whichSpecColor != PlayerPrefs.GetInt("RapidSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "8.000 $";
				finalPrice.text = "8.000 $";
				price = 8000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 6:
			if (whichSpecColor != PlayerPrefs.GetInt("ZapiSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "8.000 $";
				finalPrice.text = "8.000 $";
				price = 8000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 7:
			if (whichSpecColor != PlayerPrefs.GetInt("ZastaSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "4.000 $";
				finalPrice.text = "4.000 $";
				price = 4000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 8:
			if (whichSpecColor != PlayerPrefs.GetInt("T800SpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "6.000 $";
				finalPrice.text = "6.000 $";
				price = 6000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 9:
			if (whichSpecColor != PlayerPrefs.GetInt("KTrabiSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "8.000 $";
				finalPrice.text = "8.000 $";
				price = 8000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		case 10:
			if (whichSpecColor != PlayerPrefs.GetInt("DaciaSpecColor"))
			{
				okButton2.SetActive (false);
				buyButton2.SetActive (true);
				priceObj2.SetActive (true);
				priceText2.text = "20.000 $";
				finalPrice.text = "20.000 $";
				price = 20000;
			} else {
				buyButton2.SetActive (false);
				okButton2.SetActive (true);
				priceObj2.SetActive (false);
			}
			break;
		}
    }

    /// <summary>
    /// Chooses between OK and Buy for the body-colour menu. A preview different from the saved
    /// index shows Buy and records the price. A preview equal to it shows OK and leaves price as it
    /// was.
    /// </summary>
    void set_gui(int car_color, int which_color, int color_price)
    {
        if (car_color != which_color)
        {
                okButton.SetActive(false);
                buyButton.SetActive(true);
                priceObj1.SetActive(true);
                // n0 formats the number with group separators and no decimals, using the current
                // culture. In an en-US culture, 10000 shows as "10,000".
                priceText1.text = color_price.ToString("n0");
                finalPrice.text = color_price.ToString("n0");
                // buyColorFinal later charges this amount, so the last button refresh before the
                // dialog decides the price.
                price = color_price;
        }
        else
        {
                buyButton.SetActive(false);
                okButton.SetActive(true);
                priceObj1.SetActive(false);
        }
    }

    /// <summary>
    /// Leaving without buying restores origiColor. Because Update fades toward whichColor, the car
    /// eases back instead of snapping. The PlayerPrefs write stores the value that was already
    /// saved when the menu opened or at the last purchase.
    /// </summary>
    public void backButton()
    {
		// isColorBought is true only right after a purchase. In that case whichColor already
		// equals the saved index and nothing needs to be restored.
		if (!isColorBought)
		{
			whichColor = origiColor;
			// set_car_color picks the key from the shared car field, which OkOrBuyButton set from
			// "carInGame" when the menu opened.
			set_car_color (origiColor);
		}
        // The buttons are put back in their OK state, so the menu starts neutral the next time it
        // is shown, before OkOrBuyButton runs again.
        buyButton.SetActive(false);
        priceObj1.SetActive(false);
		okButton.SetActive(true);
        colorMenu.SetActive(false);
        modifyMenu.SetActive(true);
        modifieCanvas.SetActive(true);
        // Cleared on every exit so that the next visit starts with a rollback possible.
        isColorBought = false;
    }

	/// <summary>
	/// Leaves the spec menu. Without a purchase, it restores whichSpecColor and writes the rollback
	/// index back under the car's spec key.
	/// </summary>
	public void backButton2()
	{
		if (!isColorBought)
		{
			whichSpecColor = origiSpecColor;
			switch(car)
			{
			case 0:
				PlayerPrefs.SetInt ("VftsSpecColor", origiSpecColor);
				break;
			case 1:
				PlayerPrefs.SetInt ("VolgaSpecColor", origiSpecColor);
				break;
			case 2:
				PlayerPrefs.SetInt ("WarnyuSpecColor", origiSpecColor);
				break;
			case 3:
				PlayerPrefs.SetInt ("melkusSpecColor", origiSpecColor);
				break;
			case 4:
				PlayerPrefs.SetInt ("GombszemuSpecColor", origiSpecColor);
				break;
			case 5:
				PlayerPrefs.SetInt ("RapidSpecColor", origiSpecColor);
				break;
			case 6:
				PlayerPrefs.SetInt ("ZapiSpecColor", origiSpecColor);
				break;
			case 7:
				PlayerPrefs.SetInt ("ZastaSpecColor", origiSpecColor);
				break;
			case 8:
				PlayerPrefs.SetInt ("T800SpecColor", origiSpecColor);
				break;
			case 9:
				PlayerPrefs.SetInt ("KTrabiSpecColor", origiSpecColor);
				break;
			case 10:
				PlayerPrefs.SetInt ("DaciaSpecColor", origiSpecColor);
				break;
			}
		}
		buyButton2.SetActive (false);
		okButton2.SetActive (true);
		priceObj2.SetActive (false);
		colorMenu2.SetActive (false);
		modifyMenu.SetActive (true);
        modifieCanvas.SetActive(true);
        // Runs after the restore above so the material shows origiSpecColor again straight away.
        // Without this step the unbought preview would stay on the car.
        SetSpecColor ();
		isColorBought = false;
	}

    /// <summary>
    /// Leaves the body-colour menu without a rollback. set_gui shows OK only when the preview
    /// equals the saved index, so there is nothing to undo.
    /// </summary>
    public void okColor()
    {
        colorMenu.SetActive(false);
        modifyMenu.SetActive(true);
        modifieCanvas.SetActive(true);
        isColorBought = false;
    }

	/// <summary>
	/// Leaves the spec menu without a rollback, for the same reason as okColor.
	/// </summary>
	public void okSpecColor()
	{
		colorMenu2.SetActive (false);
		modifyMenu.SetActive (true);
        modifieCanvas.SetActive(true);
        isColorBought = false;
	}

    /// <summary>
    /// Opens the purchase confirm dialog for the body colour. isColor1 tells buyColorFinal and
    /// notBuyColor which branch to take.
    /// </summary>
    public void buyColor()
    {
        isColor1 = true;
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        sideBlurredCam.SetActive(false);
        colorMenu.SetActive(false);
        colorMenu2.SetActive(false);
        money1.SetActive(false);
        money2.SetActive(false);
        blurredCam.SetActive(true);
        buyColorMenu.SetActive(true);
        // Pauses scaled time while the dialog is open, which also freezes the Update fade.
        // buyColorFinal on success, and notBuyColor, set it back to 1.
        Time.timeScale = 0f;
    }

	/// <summary>
	/// Opens the same confirm dialog for a spec-colour purchase. Setting isColor1 to false sends
	/// buyColorFinal to the spec branch.
	/// </summary>
	public void buySpecColor()
	{
		isColor1 = false;
        sideImage.SetActive(false);
        sideImage2.SetActive(false);
        sideBlurredCam.SetActive(false);
		colorMenu2.SetActive (false);
        money1.SetActive(false);
        money2.SetActive(false);
        blurredCam.SetActive(true);
        buyColorMenu.SetActive(true);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Saves col as the body-colour index under the key that belongs to the shared car value. A car
    /// outside 0 to 13 writes nothing.
    /// </summary>
    void set_car_color(int col)
    {
        switch(car)
        {
            case 0:
                PlayerPrefs.SetInt("VftsColor", col);
                break;
            case 1:
                PlayerPrefs.SetInt("VolgaColor", col);
                break;
            case 2:
                PlayerPrefs.SetInt("WarnyuColor", col);
                break;
            case 3:
                PlayerPrefs.SetInt("melkusColor", col);
                break;
            case 4:
                PlayerPrefs.SetInt("GombszemuColor", col);
                break;
            case 5:
                PlayerPrefs.SetInt("RapidColor", col);
                break;
            case 6:
                PlayerPrefs.SetInt("ZapiColor", col);
                break;
            case 7:
                PlayerPrefs.SetInt("ZastaColor", col);
                break;
            case 8:
                PlayerPrefs.SetInt("T800Color", col);
                break;
            case 9:
                PlayerPrefs.SetInt("KTrabiColor", col);
                break;
            case 10:
                PlayerPrefs.SetInt("DaciaColor", col);
                break;
            case 11:
                PlayerPrefs.SetInt("KispolakColor", col);
                break;
            case 12:
                PlayerPrefs.SetInt("DonkeyColor", col);
                break;
            case 13:
                PlayerPrefs.SetInt("FavoritColor", col);
                break;
        }
    }

	/// <summary>
	/// Completes a purchase from the confirm dialog. It charges price, saves the previewed index,
	/// returns to the menu it came from and resumes time. If the balance is too low, it only shows
	/// notEnoughMoney.
	/// </summary>
	public void buyColorFinal()
	{
		// Read fresh each time so the check uses the stored balance, not an earlier copy.
		money = PlayerPrefs.GetInt ("mainMoney");
		if (isColor1)
		{
			// Example: balance 3000 and price 2500 leave 500, shown as "500 $". A balance equal to
			// the price is accepted and leaves 0.
			if (money >= price)
			{
                set_car_color(whichColor);
                // Moving the rollback point to the bought colour keeps later back presses from
                // undoing this purchase.
                origiColor = whichColor;
				money = money - price;
				// The "0" format has no group separators, so this label shows 10000 while
				// set_gui's price label shows "10,000" in an en-US culture.
				moneyString = money.ToString("0");
				this.moneyText.text = moneyString + " $";
				this.moneyText2.text = moneyString + " $";
				PlayerPrefs.SetInt ("mainMoney", money);
				blurredCam.SetActive(false);
				buyColorMenu.SetActive(false);
				money2.SetActive(true);
				colorMenu.SetActive(true);
                sideImage2.SetActive(true);
                // GetFloat returns 0 for a missing key, so without a stored "graphLevel" of
                // exactly 2 the side blurred camera stays off.
                if (PlayerPrefs.GetFloat("graphLevel") == 2f)
                {
                    sideBlurredCam.SetActive(true);
                }
                else
                {
                    sideBlurredCam.SetActive(false);
                }
                // Set before the refresh so that set_gui sees the saved index equal to the preview
                // and switches the button to OK.
                isColorBought = true;
                OkOrBuyButton();
				Time.timeScale = 1f;
			}
			else
			{
				// Nothing is saved or charged. The dialog stays open and time stays paused until
				// notBuyColor or BuyCoins is chosen.
				notEnoughMoney.SetActive (true);
			}
		}
		else
		{
			if (money >= price)
			{
				// Stores the spec index under the key for the current car, which OpenColorMenu2
				// chose. Cars without a case write nothing.
				switch(car)
				{
				case 0:
					PlayerPrefs.SetInt ("VftsSpecColor", whichSpecColor);
					break;
				case 1:
					PlayerPrefs.SetInt ("VolgaSpecColor", whichSpecColor);
					break;
				case 2:
					PlayerPrefs.SetInt ("WarnyuSpecColor", whichSpecColor);
					break;
				case 3:
					PlayerPrefs.SetInt ("melkusSpecColor", whichSpecColor);
					break;
				case 4:
					PlayerPrefs.SetInt ("GombszemuSpecColor", whichSpecColor);
					break;
				case 5:
					PlayerPrefs.SetInt ("RapidSpecColor", whichSpecColor);
					break;
				case 6:
					PlayerPrefs.SetInt ("ZapiSpecColor", whichSpecColor);
					break;
				case 7:
					PlayerPrefs.SetInt ("ZastaSpecColor", whichSpecColor);
					break;
				case 8:
					PlayerPrefs.SetInt ("T800SpecColor", whichSpecColor);
					break;
				case 9:
					PlayerPrefs.SetInt ("KTrabiSpecColor", whichSpecColor);
					break;
				case 10:
					PlayerPrefs.SetInt ("DaciaSpecColor", whichSpecColor);
					break;
				}
				// The new rollback point, so backButton2 keeps the bought spec colour.
				origiSpecColor = whichSpecColor;
				money = money - price;
				moneyString = money.ToString("0");
				this.moneyText.text = moneyString + " $";
				this.moneyText2.text = moneyString + " $";
				PlayerPrefs.SetInt ("mainMoney", money);
				blurredCam.SetActive(false);
				buyColorMenu.SetActive(false);
				money2.SetActive(true);
				colorMenu2.SetActive (true);
                sideImage2.SetActive(true);
                if (PlayerPrefs.GetFloat("graphLevel") == 2f)
                {
                    sideBlurredCam.SetActive(true);
                }
                else
                {
                    sideBlurredCam.SetActive(false);
                }
                isColorBought = true;
                OkOrBuyButton2();
				Time.timeScale = 1f;
			}
			else
			{
				notEnoughMoney.SetActive (true);
			}
		}
	}

    /// <summary>
    /// Closes the confirm dialog without buying and returns to whichever menu isColor1 names. The
    /// preview remains, so a later back press still rolls it back.
    /// </summary>
    public void notBuyColor()
    {
        if (isColor1)
        {
                notEnoughMoney.SetActive(false);
                blurredCam.SetActive(false);
                buyColorMenu.SetActive(false);
                money2.SetActive(true);
                colorMenu.SetActive(true);
                sideImage2.SetActive(true);
                if (PlayerPrefs.GetFloat("graphLevel") == 2f)
                {
                    sideBlurredCam.SetActive(true);
                }
                else
                {
                    sideBlurredCam.SetActive(false);
                }
                // Resumes the time that buyColor or buySpecColor paused, which lets the Update
                // fade continue.
                Time.timeScale = 1f;
        }
        else
        {
                notEnoughMoney.SetActive(false);
                blurredCam.SetActive(false);
                buyColorMenu.SetActive(false);
                money2.SetActive(true);
                colorMenu2.SetActive(true);
                sideImage2.SetActive(true);
                if (PlayerPrefs.GetFloat("graphLevel") == 2f)
                {
                    sideBlurredCam.SetActive(true);
                }
                else
                {
                    sideBlurredCam.SetActive(false);
                }
                Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Switches from the failed purchase to the coin menu. It stores 3 under "tuningOrCar" for code
    /// that reads that key. Time.timeScale is not changed here, so it keeps the value set by
    /// buyColor or buySpecColor.
    /// </summary>
    public void BuyCoins()
    {
        notEnoughMoney.SetActive(false);
        buyColorMenu.SetActive(false);
        BuyCoinsMenu.SetActive(true);
        PlayerPrefs.SetInt("tuningOrCar", 3);
    }
}
