/*
 * Runs the end-of-race screen. Start gathers mission results from the TimerScript on the
 * TimerStarter object, shows the single-player or multiplayer panel, mutes audio, fills in the
 * player and car names and computes the cash reward. The reward is a 500 base plus a per-map bonus
 * picked from toLoad and WhichMission. Start saves the new balance to mainMoney and adds the
 * number of met objectives to coolMoney. Update then reveals each objective's tick or cross in
 * turn, ShowAdvertisement pays a second reward after a finished rewarded video, and Restart or
 * BackToMenu leave through scene 2.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class FinishCircle : MonoBehaviour {

	public GameObject Canvas;
	/// <summary>
	/// Result panel activated in single player (isMultiPlayer 0); finishedMP is the multiplayer
	/// panel, shown for any other value.
	/// </summary>
	public GameObject finished;
	public GameObject finishedMP;
	public GameObject UI;
	public GameObject timer;
	/// <summary>
	/// The pipa and iksz objects form one pair per objective: Update shows pipa for a met objective
	/// and iksz for a missed one.
	/// </summary>
	public GameObject pipa1;
	
	public GameObject iksz1;
	public GameObject pipa2;
	public GameObject iksz2;
	public GameObject pipa3;
	public GameObject iksz3;
	public Text userName;
	public Text carName;
	/// <summary>
	/// Shows only the amount earned in this race, not the balance; RewardTextMP is the multiplayer
	/// copy.
	/// </summary>
	public Text RewardText;
	public Text RewardTextMP;
	/// <summary>
	/// Rewarded-video buttons for each panel. Start enables them and colours them green, and a
	/// finished video disables and greys both so the bonus is paid once per finish screen.
	/// </summary>
	public GameObject RewardedVidButton;

	public Text RewardedButtonText;
	public GameObject RewardedVidButtonMP;

	public Text RewardedButtonTextMP;
	public Text objective1;
	public Text objective2;
	public Text objective3;
	/// <summary>
	/// Translucent dark tint for an ad button that has been used; colorGreen marks it as available.
	/// </summary>
	private Color szurke = new Color (0f, 0f, 0f, 0.388f);
	private Color colorGreen = new Color (0f, 1f, 0f, 0.388f);
	/// <summary>
	/// Popup taken from TimerScript. Its child Text shows the coins won, and Update activates it.
	/// </summary>
	private GameObject coolMoneyAnimated;

	/// <summary>
	/// Scaled seconds since Start, summed in Update to time the icon reveals.
	/// </summary>
	private float timeToEnd;
	private int whichcar;
	/// <summary>
	/// Whether each of the selected mission's three objectives was met. The map methods set these,
	/// and they are read for coins and icons.
	/// </summary>
	private bool isObjective1;
	private bool isObjective2;
	private bool isObjective3;
	/// <summary>
	/// New total balance that is written back to mainMoney, whereas reward holds only this race's
	/// earnings; every bonus is added to both.
	/// </summary>
	private int money;
	private int reward;
	private bool isUpdate=true;
	private bool isMulti;
	/// <summary>
	/// Number of objectives met this race, from 0 to 3, counted after the map method has run.
	/// </summary>
	private int coolMoney;

	private SpecialMissions specialMissions;

	// Use this for initialization
	void Start () {

		// Must be fetched before the map methods below, which read its success flags.
		specialMissions = GameObject.Find ("TimerStarter").GetComponent<TimerScript> ().specialMissions;

		coolMoneyAnimated = GameObject.Find ("TimerStarter").GetComponent<TimerScript> ().coolMoneyAnimated;

		// Debug builds initialize ads in test mode, and only iOS and Android initialize ads at
		// all.
		bool isTestAds = false;

		if (Debug.isDebugBuild) 
		{
			isTestAds = true;
		} 

		if(Application.platform == RuntimePlatform.IPhonePlayer)      //IOS
		{
			Advertisement.Initialize("YOUR_IOS_GAME_ID",isTestAds);
		}

		else if(Application.platform == RuntimePlatform.Android)      //Android
		{
			Advertisement.Initialize("YOUR_ANDROID_GAME_ID",isTestAds);
		}

		// An isMultiPlayer value of 0 means single player; any other value is treated as
		// multiplayer.
		if (PlayerPrefs.GetInt ("isMultiPlayer") == 0) {
			finished.SetActive (true);
			isMulti=false;
				}

		else 
		{
			isMulti=true;
			finishedMP.SetActive(true);
		}


		// Both buttons are reset to usable and green on every finish screen, whichever panel is
		// visible.
		RewardedVidButton.GetComponent<Button> ().enabled = true;
		(RewardedVidButton.GetComponent<Image> ()).color = colorGreen;

		RewardedVidButtonMP.GetComponent<Button> ().enabled = true;
		(RewardedVidButtonMP.GetComponent<Image> ()).color = colorGreen;


		UI.SetActive (false);
		timer.SetActive (false);
		// All game audio is muted on the finish screen; Restart and BackToMenu restore
		// AudioListener.volume.
		AudioListener.volume = 0;
		// Index passed to car_name; an index outside 0 to 13 gives an empty car label.
		whichcar= PlayerPrefs.GetInt("carInGame");

		// A missing or empty playerName falls back to Unnamed.
		if (PlayerPrefs.GetString ("playerName") == null ||PlayerPrefs.GetString ("playerName") == string.Empty ) {
						userName.text = "Unnamed";
				} 

		else{
			userName.text=PlayerPrefs.GetString("playerName");
		
		}

		carName.text = car_name (whichcar);

		// Starts from the saved balance so this race's earnings add to it; the 500 below is the
		// base payout every finish gets.
		money = PlayerPrefs.GetInt ("mainMoney");
		  

		money += 500;
		reward += 500;

		// Adds mission bonuses for toLoad 3 to 8. For any other toLoad only the 500 base is paid
		// and the objective labels keep their scene text. Example: toLoad 3, WhichMission 1 with
		// all three objectives met gives reward 500 + 500 + 1000 + 1500 = 3500, and mainMoney
		// rises by 3500.
		switch (PlayerPrefs.GetInt ("toLoad")) {
				case 3:
						first_map_objectives();
						break;
				case 4:
						second_map_objectives();
						break;
				case 5:
						third_map_objectives();
						break;
				case 6:
						fourth_map_objectives();
						break;
		case 7:
			fifth_map_objectives ();
			break;
		case 8:
			sixth_map_objectives ();
			break;
				}

		// With no mission selected all tick and cross icons stay hidden; Update reveals none of
		// them.
		if (PlayerPrefs.GetInt ("WhichMission") == 0) 
		{
			iksz1.SetActive (false);
			iksz2.SetActive (false);
			iksz3.SetActive (false);
			pipa1.SetActive (false);
			pipa2.SetActive (false);
			pipa3.SetActive (false);
		}


				// The reward texts must be built after the map method, which has already added its
				// bonus.
				RewardText.text = "Reward: " + reward.ToString () + " $";
				RewardTextMP.text = "Reward: " + reward.ToString () + " $";

		// The button offers the same amount again, because a watched video pays reward a second
		// time in single player.
		RewardedButtonText.text = "get +" + reward + " $";

		RewardedButtonTextMP.text = "get +" + reward + " $";



				// Saves the balance now, before any ad is shown; the ad callback reads it back
				// from PlayerPrefs.
				PlayerPrefs.SetInt ("mainMoney", money);

				// Counts met objectives. With WhichMission 0 all flags stay false, so coolMoney
				// stays 0.
				if (isObjective1) {
						coolMoney++;
				}
				if (isObjective2) {
						coolMoney++;
				}
				if (isObjective3) {
						coolMoney++;
				}
		// Coins accumulate on top of the stored total, so each finish adds 0 to 3.
		PlayerPrefs.SetInt ("coolMoney",  PlayerPrefs.GetInt("coolMoney")+coolMoney);
				// The popup text is set only when coins were won, and Update also shows the popup
				// only then.
				if (coolMoney != 0) {
						coolMoneyAnimated.GetComponentInChildren<Text> ().text = "+" + coolMoney;
				}

	}


	/// <summary>
	/// Applies map one bonuses for the selected mission and sets the three objective labels.
	/// Mission 0 pays a flat 500 with blank labels. Missions 1 to 3 pay 500, then 1000, then 1500
	/// or 4000 per met objective, so mission 3 with all three met gives 500 + 500 + 1000 + 4000 =
	/// 6000 on top of the base. Each met objective also stores a key such as L1_M3_A2 as 1, which
	/// this code never clears after a later failure. An unmatched WhichMission adds nothing and
	/// leaves the labels unchanged.
	/// </summary>
	private void first_map_objectives()
	{
				switch (PlayerPrefs.GetInt ("WhichMission")) {

						case 0:
								money += 500;
								reward += 500;

								objective1.text = string.Empty;
								objective2.text = string.Empty;
								objective3.text = string.Empty;

								break;
					
						// is_target_time_succeeded is the third objective in every mission, and
						// its label is the time limit shown.
						case 1:
								if (specialMissions.is_unharmed_succeeded) {
										isObjective1 = true;
					PlayerPrefs.SetInt("L1_M1_A1",1);
										money += 500;
										reward += 500;
								}
								if (specialMissions.is_dont_leave_track_succeeded) {
										isObjective2 = true;
					PlayerPrefs.SetInt("L1_M1_A2",1);
										money += 1000;
										reward += 1000;
								}
								if (specialMissions.is_target_time_succeeded) {
										isObjective3 = true;
					PlayerPrefs.SetInt("L1_M1_A3",1);
										money += 1500;
										reward += 1500;
								}

								objective1.text = "Unharmed";
								objective2.text = "Stay on track";
								objective3.text = "2:40:00";
								break;

						case 2:
								// Objective 1 here reads is_speed_reached, the same flag that
								// mission 3 uses for objective 2.
								if (specialMissions.is_speed_reached) {
										isObjective1 = true;
					PlayerPrefs.SetInt("L1_M2_A1",1);
										money += 500;
										reward += 500;
								}
								if (specialMissions.is_sinner_succeeded) {
										isObjective2 = true;
					PlayerPrefs.SetInt("L1_M2_A2",1);
										money += 1000;
										reward += 1000;
				
								}
								if (specialMissions.is_target_time_succeeded) {
										isObjective3 = true;
					PlayerPrefs.SetInt("L1_M2_A3",1);
										money += 1500;
										reward += 1500;
								}
				objective1.text = "190 Kph";
				objective2.text = "Penalty";
				objective3.text = "2:20:00";
								break;
					// Mission 3 pays a larger 4000 for the time objective.
					case 3:
								if (specialMissions.is_almost_puncture_succeeded) {
										isObjective1 = true;
					PlayerPrefs.SetInt("L1_M3_A1",1);
										money += 500;
										reward += 500;
								}
								if (specialMissions.is_speed_reached) {
										isObjective2 = true;
					PlayerPrefs.SetInt("L1_M3_A2",1);
										money += 1000;
										reward += 1000;
								}
								if (specialMissions.is_target_time_succeeded) {
										isObjective3 = true;
					PlayerPrefs.SetInt("L1_M3_A3",1);
										money += 4000;
										reward += 4000;
								}
				objective1.text = "0verheated";
				objective2.text = "220 Kph";
				objective3.text = "2:00:00";
								break;
				}
	}

	/// <summary>
	/// Same scheme as first_map_objectives, with L2 keys and map two's labels and times.
	/// </summary>
	private void second_map_objectives()
	{
		switch (PlayerPrefs.GetInt ("WhichMission")) {
			
		case 0:
			money += 500;
			reward += 500;
			
			objective1.text = string.Empty;
			objective2.text = string.Empty;
			objective3.text = string.Empty;
			
			break;
			
		case 1:
			if (specialMissions.is_unharmed_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L2_M1_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_dont_leave_track_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L2_M1_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L2_M1_A3",1);
				money += 1500;
				reward += 1500;
			}
			
			objective1.text = "Unharmed";
			objective2.text = "Stay on track";
			objective3.text = "4:00:00";
			break;
			
		case 2:
			if (specialMissions.is_speed_reached) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L2_M2_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_sinner_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L2_M2_A2",1);
				money += 1000;
				reward += 1000;
				
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L2_M2_A3",1);
				money += 1500;
				reward += 1500;
			}
			objective1.text = "160 Kph";
			objective2.text = "Penalty";
			objective3.text = "3:40:00";
			break;
		case 3:
			if (specialMissions.is_almost_puncture_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L2_M3_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_speed_reached) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L2_M3_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L2_M3_A3",1);
				money += 4000;
				reward += 4000;
			}
			objective1.text = "0verheated";
			objective2.text = "200 Kph";
			objective3.text = "3:10:00";
			break;
		}
	}


	/// <summary>
	/// Same scheme as first_map_objectives, with L3 keys and map three's labels and times.
	/// </summary>
	private void third_map_objectives()
	{
		switch (PlayerPrefs.GetInt ("WhichMission")) {
			
		case 0:
			money += 500;
			reward += 500;
			
			objective1.text = string.Empty;
			objective2.text = string.Empty;
			objective3.text = string.Empty;
			
			break;
			
		case 1:
			if (specialMissions.is_unharmed_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L3_M1_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_dont_leave_track_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L3_M1_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L3_M1_A3",1);
				money += 1500;
				reward += 1500;
			}
			
			objective1.text = "Unharmed";
			objective2.text = "Stay on track";
			objective3.text = "2:10:00";
			break;
			
		case 2:
			if (specialMissions.is_speed_reached) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L3_M2_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_sinner_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L3_M2_A2",1);
				money += 1000;
				reward += 1000;
				
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L3_M2_A3",1);
				money += 1500;
				reward += 1500;
			}
			objective1.text = "175 Kph";
			objective2.text = "Penalty";
			objective3.text = "1:59:00";
			break;
		case 3:
			if (specialMissions.is_almost_puncture_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L3_M3_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_speed_reached) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L3_M3_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L3_M3_A3",1);
				money += 4000;
				reward += 4000;
			}
			objective1.text = "0verheated";
			objective2.text = "220 Kph";
			objective3.text = "1:50:00";
			break;
		}
	}

	/// <summary>
	/// Same scheme as first_map_objectives, with L4 keys and map four's labels and times.
	/// </summary>
	private void fourth_map_objectives()
	{
		switch (PlayerPrefs.GetInt ("WhichMission")) {
			
		case 0:
			money += 500;
			reward += 500;
			
			objective1.text = string.Empty;
			objective2.text = string.Empty;
			objective3.text = string.Empty;
			
			break;
			
		case 1:
			if (specialMissions.is_unharmed_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L4_M1_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_dont_leave_track_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L4_M1_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L4_M1_A3",1);
				money += 1500;
				reward += 1500;
			}
			
			objective1.text = "Unharmed";
			objective2.text = "Stay on track";
			objective3.text = "2:15:00";
			break;
			
		case 2:
			if (specialMissions.is_speed_reached) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L4_M2_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_sinner_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L4_M2_A2",1);
				money += 1000;
				reward += 1000;
				
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L4_M2_A3",1);
				money += 1500;
				reward += 1500;
			}
			objective1.text = "170 Kph";
			objective2.text = "Penalty";
			objective3.text = "2:00:00";
			break;
		case 3:
			if (specialMissions.is_almost_puncture_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L4_M3_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_speed_reached) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L4_M3_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L4_M3_A3",1);
				money += 4000;
				reward += 4000;
			}
			objective1.text = "0verheated";
			objective2.text = "210 Kph";
			objective3.text = "1:50:00";
			break;
		}
	}

	/// <summary>
	/// Same scheme as first_map_objectives, with L5 keys and map five's labels and times.
	/// </summary>
	private void fifth_map_objectives()
	{
		switch (PlayerPrefs.GetInt ("WhichMission")) {
			
		case 0:
			money += 500;
			reward += 500;
			
			objective1.text = string.Empty;
			objective2.text = string.Empty;
			objective3.text = string.Empty;
			
			break;
			
		case 1:
			if (specialMissions.is_unharmed_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L5_M1_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_dont_leave_track_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L5_M1_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L5_M1_A3",1);
				money += 1500;
				reward += 1500;
			}
			
			objective1.text = "Unharmed";
			objective2.text = "Stay on track";
			objective3.text = "3:10:00";
			break;
			
		case 2:
			if (specialMissions.is_speed_reached) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L5_M2_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_sinner_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L5_M2_A2",1);
				money += 1000;
				reward += 1000;
				
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L5_M2_A3",1);
				money += 1500;
				reward += 1500;
			}
			objective1.text = "190 Kph";
			objective2.text = "Penalty";
			objective3.text = "2:56:00";
			break;
		case 3:
			if (specialMissions.is_almost_puncture_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L5_M3_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_speed_reached) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L5_M3_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L5_M3_A3",1);
				money += 4000;
				reward += 4000;
			}
			objective1.text = "0verheated";
			objective2.text = "230 Kph";
			objective3.text = "2:50:00";
			break;
		}
	}

	/// <summary>
	/// Same scheme as first_map_objectives, with L6 keys and map six's labels and times.
	/// </summary>
	private void sixth_map_objectives()
	{
		switch (PlayerPrefs.GetInt ("WhichMission")) {
			
		case 0:
			money += 500;
			reward += 500;
			
			objective1.text = string.Empty;
			objective2.text = string.Empty;
			objective3.text = string.Empty;
			
			break;
			
		case 1:
			if (specialMissions.is_unharmed_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L6_M1_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_dont_leave_track_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L6_M1_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L6_M1_A3",1);
				money += 1500;
				reward += 1500;
			}
			
			objective1.text = "Unharmed";
			objective2.text = "Stay on track";
			objective3.text = "2:15:00";
			break;
			
		case 2:
			if (specialMissions.is_speed_reached) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L6_M2_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_sinner_succeeded) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L6_M2_A2",1);
				money += 1000;
				reward += 1000;
				
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L6_M2_A3",1);
				money += 1500;
				reward += 1500;
			}
			objective1.text = "195 Kph";
			objective2.text = "Penalty";
			objective3.text = "2:03:00";
			break;
		case 3:
			if (specialMissions.is_almost_puncture_succeeded) {
				isObjective1 = true;
				PlayerPrefs.SetInt("L6_M3_A1",1);
				money += 500;
				reward += 500;
			}
			if (specialMissions.is_speed_reached) {
				isObjective2 = true;
				PlayerPrefs.SetInt("L6_M3_A2",1);
				money += 1000;
				reward += 1000;
			}
			if (specialMissions.is_target_time_succeeded) {
				isObjective3 = true;
				PlayerPrefs.SetInt("L6_M3_A3",1);
				money += 4000;
				reward += 4000;
			}
			objective1.text = "0verheated";
			objective2.text = "230 Kph";
			objective3.text = "1:58:00";
			break;
		}
	}


	/// <summary>
	/// Maps car indices 0 to 13 to display names; any other index returns an empty string.
	/// </summary>
	public string car_name(int car_int)
	{
		string returnString = string.Empty;
		switch (car_int) 
		{

			case 0:
				returnString = "VFtS";
						break;
				case 1:
				returnString = "VGA";
						break;
				case 2:
				returnString = "WARNYU";
						break;
				case 3:
				returnString = "RS1000";
						break;
		case 4:
			returnString = "G0Mb0S";
			break;
		case 5:
			returnString = "RAPID";
			break;
		case 6:
			returnString = "ZAPI";
			break;
		case 7:
			returnString = "ZAStA";
			break;
		case 8:
			returnString = "t800";
			break;
		case 9:
			returnString = "KtR";
			break;
		case 10:
			returnString = "M0NStr";
			break;
		case 11:
			returnString = "KisP0lak";
			break;
		case 12:
			returnString = "tuRb0 D0nkey";
			break;
		case 13:
			returnString = "Fav0Rit";
			break;

		}	
		return returnString;
	
	}


	/// <summary>
	/// Shows the rewarded video only when it is ready. Otherwise the call does nothing and the
	/// button stays active.
	/// </summary>
	public void ShowAdvertisement()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			// The callback runs after the video closes, so the balance is reread from PlayerPrefs,
			// where Start already saved this race's reward.
			var options = new ShowOptions { resultCallback=result=>
			{
				switch(result)
				{
					
					case ShowResult.Finished:
						money = PlayerPrefs.GetInt("mainMoney");
						// In multiplayer the bonus comes from the match mode's component instead
						// of reward. An isKergetozo of 2 reads CTF_AllFlag on ctf_flags, 1 reads
						// NetworkManager on spawnPoint, and any other value reads PunTimer2 on
						// TimerStarter.
						if(PlayerPrefs.GetInt("isMultiPlayer")==1)
						{
							if(PlayerPrefs.GetInt("isKergetozo")==2)
							{
								int rewBonus= GameObject.Find("ctf_flags").GetComponent<CTF_AllFlag>().reward_money;
								money += rewBonus;
							}
							else if(PlayerPrefs.GetInt("isKergetozo")==1)
							{
								int rewBonus = GameObject.Find("spawnPoint").GetComponent<NetworkManager>().reward_money;
								money += rewBonus;
							}
							else{
								int rewBonus = GameObject.Find("TimerStarter").GetComponent<PunTimer2>().reward;
								money += rewBonus;
							}

						}

						else{
						// Single player pays the same reward again, so a race worth 3500 yields
						// 7000 in total.
						money += reward;
						}

						// Both buttons are greyed and disabled together, so the bonus cannot be
						// claimed again from either panel.
						RewardedButtonText.text = "Watched";

						RewardedButtonTextMP.text = "Watched";
						(RewardedVidButton.GetComponent<Image> ()).color = szurke;
						(RewardedVidButtonMP.GetComponent<Image> ()).color = szurke;

						PlayerPrefs.SetInt("mainMoney",money);
						RewardedVidButton.GetComponent<Button>().enabled = false;
						RewardedVidButtonMP.GetComponent<Button>().enabled = false;
						break;
					
				// A skipped or failed video changes nothing and leaves the button active for
				// another try.
				case ShowResult.Skipped:
						break;
					
					
					case ShowResult.Failed:

						break;
				}
				}};

			Advertisement.Show("rewardedVideo",options);
		}
	}


	/// <summary>
	/// In single player with a mission chosen the objective results are revealed one by one at 5,
	/// 5.6 and 6.2 seconds, then the coin popup at 6.8. These checks rerun every frame after the
	/// thresholds, which just reapplies the same state.
	/// </summary>
	void Update()
	{
		// In multiplayer or with mission 0, timeToEnd never advances, so none of the reveals below
		// happen.
		if (PlayerPrefs.GetInt ("isMultiPlayer") == 0 && PlayerPrefs.GetInt ("WhichMission") != 0) 
		{
			// Time.deltaTime is scaled, so a changed Time.timeScale stretches these delays.
			timeToEnd += Time.deltaTime;

			if (timeToEnd >= 5f) {
					if (isObjective1) {
							iksz1.SetActive (false);
							pipa1.SetActive (true);
					} else {
							iksz1.SetActive (true);
							pipa1.SetActive (false);
					}
			}

			if (timeToEnd >= 5.6f) {
					if (isObjective2) {
							iksz2.SetActive (false);
							pipa2.SetActive (true);
					} else {
							iksz2.SetActive (true);
							pipa2.SetActive (false);
					}
			}
			if (timeToEnd >= 6.2f) {
					if (isObjective3) {
							iksz3.SetActive (false);
							pipa3.SetActive (true);
					} else {
							iksz3.SetActive (true);
							pipa3.SetActive (false);
					}
			}
			// The coolMoney > 0 check matches the one in Start that sets the popup text.
			if (timeToEnd >= 6.8 && coolMoney > 0) {
					coolMoneyAnimated.SetActive (true);
			}
			
		}
	}
		

	/// <summary>
	/// Restores the volume muted in Start and a normal time scale, records isToMenu 0 and loads
	/// scene 2 asynchronously.
	/// </summary>
	public void Restart()
	{	
		PlayerPrefs.SetInt ("isToMenu", 0);
		AudioListener.volume = 1;
		Time.timeScale = 1f;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (2);
	}
	
	/// <summary>
	/// Sets toLoad 1 and isToMenu 1 before loading the same scene 2 that Restart uses, so these
	/// keys are what tell the two exits apart.
	/// </summary>
	public void BackToMenu()
	{
		PlayerPrefs.SetInt ("toLoad", 1);

		PlayerPrefs.SetInt ("isToMenu", 1);
		AudioListener.volume = 1;
		Time.timeScale = 1f;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (2);
	}
}
