/*
 * Runs a lap race from a finish-line trigger. Awake reads race settings from PlayerPrefs: the
 * multiplayer flag, the lap count or mission, and the first-game state. Update then drives the
 * start lights, the running clock, the sector splits and lap completion every frame. Sector
 * progress comes from Sector1Script and Sector2Script flags polled each frame, and the trigger
 * callbacks set entrance, so a lap counts only when the car is inside this trigger after both
 * sectors were passed. On finish, single-player freezes the scene on the finish camera, while
 * multiplayer starts a 30 second countdown and enables PunTimer. Both then report the stored
 * per-track best lap to the leaderboard, and shared PlayerPrefs keys such as canShift, isTimeBack
 * and isRewEnabled carry state to and from other components.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimerScript : MonoBehaviour {

    /// <summary>
    /// When true, the race ends after the first counted lap, and leaving the trigger moves this
    /// object onto the object named SprintMode_FINISH_LINE.
    /// </summary>
    public bool isSprintRace=false;
    public GameObject GrayL, Red1L, Red2L, Red3L, GreenL;
    /// <summary>
    /// Seconds since the start-light sequence began. Lights change at 2, 3, 4, 5 and 7.5 seconds,
    /// and the sequence stops advancing once this passes 8.
    /// </summary>
    private float timeToStart=0.0f;
    /// <summary>
    /// Set when a multiplayer race finishes; while true, Update counts multiTimer down toward zero.
    /// </summary>
    public bool can_countdown_multi;

    public Text timerText;
    public Text bestTimeText;

    /// <summary>
    /// True while a Player-tagged collider is inside this trigger; OnTriggerEnter sets it and
    /// OnTriggerExit clears it.
    /// </summary>
    public bool entrance;

    public GameObject timerObj;

    public bool sectorOne;
    public bool sectorTwo;

    /// <summary>
    /// The clock runs only after this is set: by the first trigger entry, or in multiplayer once
    /// all players are ready.
    /// </summary>
    private bool isTimerStarted;

    public GameObject sector1, sector2, cameraMain, cameraFinish;

    public Text sector1_1, sector1_2, sector1_3, sector2_1, sector2_2, sector2_3, lap1, lap2, lap3, BestTextTime;

    public GameObject sector1TextOBJ, sector2TextOBJ, lapTimeOBJ;

    public Text sector1Text, sector2Text, lapTimeText;

    private int laps;//! Number of laps.


    /// <summary>
    /// Starts at 1 and is incremented when a lap completes, so after finishing lap N it holds N+1.
    /// </summary>
    private int lapNum = 1;//! Index of laps.

    public Transform sec1Transform;

    private Sector1Script sec1;


    public Transform sec2Transform;

    private Sector2Script sec2;

    public GameObject waitingFor;

    private bool isMulti;
    /// <summary>
    /// Number of players whose isReady custom property is true, recounted by getIfPlayersReady
    /// while waiting.
    /// </summary>
    private int playerSumReady;
    /// <summary>
    /// Latches once every player was ready, so the waiting branch is not re-entered if the ready
    /// count later drops.
    /// </summary>
    private bool isStartedMP;

    public GameObject coolMoneyAnimated;

    private GameObject[] hudObjects;

    /// <summary>
    /// Best lap mainTime of this session; it starts at 99999 so the first completed lap always
    /// replaces it.
    /// </summary>
    private float bestTime=99999;
    public SpecialMissions specialMissions;

    private float target_time = 0;
	public Button finishMPButton;//! If we have finished the multiplayer race this button becomes usable after 30 seconds.
	public Text finishMPButtonText;//! Button text that show the timer countdown when the race is timed out.
	public GameObject countdownTimerObj;
	private Text countdownTimerText;

    /// <summary>
    /// time holds the seconds within the current minute and is shown next to minutes; mainTime
    /// holds the whole lap in seconds. Both reset at each lap.
    /// </summary>
    public float time;
    public float mainTime;
    private int minutes;
    private string minutesString;
    private string timeString;
    private string bestTimeString;

    /// <summary>
    /// timeRew counts seconds spent rewinding, and timeRewRestart counts forward seconds until
    /// rewinding is allowed again.
    /// </summary>
    private float timeRew;
    private float timeRewRestart;

    private bool didFinished;
    /// <summary>
    /// Running sum of every completed lap's mainTime.
    /// </summary>
    public float timeToSend;

    /// <summary>
    /// While true, the start sequence can halt for the first-setup windows.
    /// </summary>
    private bool isFirstGame;
    public GameObject firstSetupWindow;
    public GameObject firstSetupArcadeOrSimWindow;
    private AudioSource music_audiosource;

    private System.Threading.Thread _t1;

    /// <summary>
    /// One-shot guards so each sector split is written once per lap. Sector 1 re-arms sector 2, and
    /// lap completion re-arms sector 1.
    /// </summary>
    private bool isTextEditable1 = true;
    private bool isTextEditable2 = true;

	private float multiTimer=30;//! 30 seconds timer for multiplayer racing.

    /*! Awaking this object for initializing all stuffs.
    */
    void Awake(){
        // The lap counter text uses the BestTime object if it exists, otherwise FlagsNum.
        if(GameObject.Find ("BestTime") != null){
            bestTimeText = GameObject.Find ("BestTime").GetComponent<Text> ();
        }
        else{
            bestTimeText = GameObject.Find ("FlagsNum").GetComponent<Text> ();
        }

        if(GameObject.Find ("Timer").GetComponent<SpecialMissions>() != null){
            specialMissions = GameObject.Find ("Timer").GetComponent<SpecialMissions> ();
        }

        // In multiplayer, laps comes from lapsOrFlags unless isKergetozo is nonzero; then laps is
        // 99 and the counter shows "-". In single-player laps stays 0 here and is set from
        // WhichMission below.
        if (PlayerPrefs.GetInt ("isMultiPlayer") == 0) {
            isMulti = false;
        } else {
            if(PlayerPrefs.GetInt("isKergetozo")==0){
                laps = PlayerPrefs.GetInt ("lapsOrFlags");
            }
            else{
                laps = 99;
            }
            isMulti = true;
        }
        bestTimeText.text = "1/" + laps.ToString ();

        // GetInt returns 0 for a missing key, so a first launch also counts as a first game.
        if (PlayerPrefs.GetInt ("isFirstGame") == 0) {
            isFirstGame = true;
        }
		
		// GameObject.Find only returns active objects, so the reference and its Text are taken
		// here, while it is still active.
		countdownTimerObj = GameObject.Find("CountdownTimerText");
		countdownTimerObj.SetActive(false);
		countdownTimerText = countdownTimerObj.GetComponent<Text>();

        timerText = timerObj.GetComponentInChildren<Text>();

        // Resets shared flags for a new race: rewind allowed, shifting locked until the green
        // light, and no damage or off-road state.
        PlayerPrefs.SetInt ("isRewEnabled", 1);
        PlayerPrefs.SetInt ("canShift", 0);
        PlayerPrefs.SetInt ("isDamaged", 0);
        PlayerPrefs.SetInt ("isLeftRoad", 0);


        if (!isMulti) {
            // Missions 0 and 1 are one lap, and missions 2 and 3 are two laps. Any other value
            // leaves laps at 0.
            switch(PlayerPrefs.GetInt("WhichMission")){
            case 0:
                laps = 1;
                break;
            case 1:
                laps = 1;
                break;
            case 2:
                laps = 2;
                break;
            case 3:
                laps = 2;
                break;
            }
        }

        // The counter starts at zero laps done, e.g. "0/2" for mission 2.
        if (!isMulti) {
            bestTimeText.text = "0/" + laps.ToString ();
        } else {
            if(PlayerPrefs.GetInt("isKergetozo")==0){
                bestTimeText.text = "0/" + laps.ToString ();
            }
            else{
                bestTimeText.text = "0/-";
            }
        }

        // Both sector objects must carry these components, because Update reads their flags every
        // frame.
        sec1 = sec1Transform.GetComponent<Sector1Script> ();
        sec2 =  sec2Transform.GetComponent<Sector2Script> ();

    }

    /*! Get if players are ready or not.
    */
    void getIfPlayersReady(){
        // Recounts from zero each call; Update compares the result with the player count to decide
        // when the start sequence may begin.
        playerSumReady = 0;
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
            if ((bool)PhotonNetwork.playerList[i].customProperties ["isReady"]) {
                Debug.Log ("PLAYER IS READY");
                playerSumReady += 1;
                Debug.Log ("SUM: " + playerSumReady);
            } else {
                Debug.Log ("PLAYER IS NOT READY");
            }
        }
    }

    /// <summary>
    /// Steps run in this order: start lights, clock, sector splits, multiplayer countdown, lap
    /// completion. Lap completion reuses the minute and second strings formatted by the clock step
    /// in the same frame.
    /// </summary>
    void Update(){
        // These flags are copied every frame; lap completion resets them on the sector scripts.
        sectorOne = sec1.sector1bool;
        sectorTwo = sec2.sector2bool;

        if(!isMulti){
            if (timeToStart <= 8.0f) {
                if (timeToStart >= 2.0f) {
                    Red1L.SetActive (true);
                    GrayL.SetActive (false);
                }
                // On a first game the sequence freezes at 2 s. Returning before timeToStart grows,
                // and skipping the rest of Update, keeps it frozen while the first-setup window
                // (is_first_setup_finished 0) or the arcade/sim window (value 2) is up. Value 1
                // lets it run and fades the music by 0.001 per frame.
                if (isFirstGame) {
                    if (PlayerPrefs.GetInt ("is_first_setup_finished") == 0 && timeToStart>=2.0f) {
                        firstSetupWindow.SetActive (true);
                        return;
                    } else if (isFirstGame && !firstSetupWindow.GetActive() && timeToStart >= 2.0f && PlayerPrefs.GetInt ("is_first_setup_finished") == 2) {
                        firstSetupArcadeOrSimWindow.SetActive (true);
                        return;
                    } else if (PlayerPrefs.GetInt ("is_first_setup_finished") == 1) {
                        if (music_audiosource == null) {
                            music_audiosource = GameObject.Find ("Music").GetComponent<AudioSource> ();
                        } else {
                            music_audiosource.volume -= 0.001f;
                        }
                    }
                }
                    // For example, at timeToStart 4.2 only red 3 is lit. At 5 green shows and
                    // canShift becomes 1 so the car may shift, and at 7.5 green goes out. The
                    // single-player clock itself starts on trigger entry, not here.
                    timeToStart += Time.deltaTime;


                    if (timeToStart >= 3.0f) {
                        Red2L.SetActive (true);
                        Red1L.SetActive (false);
                    }
                    if (timeToStart >= 4.0f) {
                        Red3L.SetActive (true);
                        Red2L.SetActive (false);
                    }
                    if (timeToStart >= 5.0f) {
                        GreenL.SetActive (true);
                        Red3L.SetActive (false);
                        PlayerPrefs.SetInt ("canShift", 1);

                    }
                    if (timeToStart >= 7.5f) {
                        GreenL.SetActive (false);
                    }
            }
        }
        else{

            // The multiplayer countdown needs more than one player, all ready. It also sets
            // isTimerStarted, so here the clock runs from the countdown start.
            if (PhotonNetwork.playerList.Length > 1 && PhotonNetwork.playerList.Length == playerSumReady) {
                waitingFor.SetActive (false);
                isStartedMP = true;
                isTimerStarted = true;

                if (timeToStart <= 8.0f) {
                    timeToStart += Time.deltaTime;


                    if (timeToStart >= 2.0f) {
                        Red1L.SetActive (true);
                        GrayL.SetActive (false);
                    }
                    if (timeToStart >= 3.0f) {
                        Red2L.SetActive (true);
                        Red1L.SetActive (false);
                    }
                    if (timeToStart >= 4.0f) {
                        Red3L.SetActive (true);
                        Red2L.SetActive (false);
                    }
                    if (timeToStart >= 5.0f) {
                        GreenL.SetActive (true);
                        Red3L.SetActive (false);
                        PlayerPrefs.SetInt ("canShift", 1);
                    }
                    if (timeToStart >= 7.5f) {
                        GreenL.SetActive (false);
                    }
                }
            } else if (!isStartedMP) {

                getIfPlayersReady ();
                waitingFor.SetActive (true);
                if(PlayerPrefs.GetInt("isKergetozo")==0){
                    bestTimeText.text = lapNum.ToString() + "/" + laps.ToString();
                }
            }


        }
		
		// isTimeBack 0 runs forward and 1 rewinds. Value 2, set after 6 s of rewinding, matches
		// neither branch, so the clock holds.
		if(isTimerStarted && !didFinished){
            if (PlayerPrefs.GetInt ("isTimeBack") == 0) {
                time += Time.deltaTime;
                mainTime += Time.deltaTime;
                // Carries full minutes, e.g. time 60.03 becomes minutes+1 and time 0.03.
                if (time >= 60.0f) {
                    minutes += 1;
                    time -= 60.0f;
                }

                // After rewinding was disabled, 7 s of forward time enables it again and clears
                // both rewind counters.
                if (PlayerPrefs.GetInt ("isRewEnabled") == 0) {
                    timeRewRestart += Time.deltaTime;
                    if (timeRewRestart >= 7.0f) {
                        PlayerPrefs.SetInt ("isRewEnabled", 1);
                        timeRewRestart = 0.0f;
                        timeRew = 0.0f;
                    }
                }
            }

            // Rewind counts down and borrows a minute at zero, resetting seconds to 60. After 6 s
            // of rewinding it pauses the game with timeScale 0 and ends the rewind.
            if(PlayerPrefs.GetInt("isTimeBack")==1){
                time -= Time.deltaTime;
                mainTime -= Time.deltaTime;
                if (time <= 0.0f) {
                    minutes -= 1;
                    time = 60.0f;
                }
                timeRew += Time.deltaTime;
                if (timeRew>=6.0f) {
                    Time.timeScale = 0f;
                    PlayerPrefs.SetInt ("isRewEnabled", 0);
                    PlayerPrefs.SetInt ("isTimeBack", 2);
                }
            }
            // For example, minutes 1 and time 5.237 display as "1:05.24".
            minutesString = minutes.ToString("0");
            timeString = time.ToString("00.00");
            timerText.text = minutesString + ":" + timeString;

        }


        // The sector 1 split goes into the column for the current lap; only laps 1 to 3 have
        // columns, while later laps still update sector1Text. It hides the last lap time and
        // re-arms sector 2.
        if(sectorOne && isTextEditable1){
            switch(lapNum){
            case 1:
                sector1_1.text = minutesString + ":" + timeString;
                break;
            case 2:
                sector1_2.text = minutesString + ":" + timeString;
                break;
            case 3:
                sector1_3.text = minutesString + ":" + timeString;
                break;
            }
            sector1Text.text = minutesString + ":" + timeString;
            sector1TextOBJ.SetActive (true);
            lapTimeOBJ.SetActive (false);
            isTextEditable1 = false;
            isTextEditable2 = true;
        }

        // Fires only after the sector 1 split has re-armed it, so sector 2 is recorded at most
        // once per lap.
        if(sectorTwo && isTextEditable2){
            switch(lapNum){
            case 1:
                sector2_1.text = minutesString + ":" + timeString;
                break;
            case 2:
                sector2_2.text = minutesString + ":" + timeString;
                break;
            case 3:
                sector2_3.text = minutesString + ":" + timeString;
                break;
            }
            sector1TextOBJ.SetActive (false);
            sector2Text.text = minutesString + ":" + timeString;
            sector2TextOBJ.SetActive (true);
            isTextEditable2 = false;
        }
		
		
		
        // The 30 s countdown disables the finish button and shows the remaining seconds on it. The
        // separate on-screen countdown shows only while didFinished is false.
        if (can_countdown_multi && multiTimer>0) {
            multiTimer -= Time.deltaTime;
			finishMPButton.enabled = false;
			finishMPButtonText.text = multiTimer.ToString("00.00");
            if (!didFinished) {
                countdownTimerObj.SetActive (true);
                countdownTimerText.text = multiTimer.ToString ("00.00");
            }
        }
        // Once time is out the button becomes usable. If this player has not finished, PunTimer is
        // told not to send leaderboard data. This block repeats every frame after zero.
        if(multiTimer<=0){
			
            finishMPButton.enabled = true;
            finishMPButtonText.text = "FINISH";
            countdownTimerObj.SetActive (false);
            if (!didFinished) {
                GetComponent<PunTimer> ().should_send_leaderboard_datas = false;
            }
            GetComponent<PunTimer> ().enabled = true;
        }



        // A lap completes when the car is in the trigger and both sector flags are set; lap 1 to 3
        // times also fill their columns.
        if(entrance && sectorOne && sectorTwo){
            switch(lapNum){
            case 1:
                lap1.text = minutesString + ":" + timeString;
                break;
            case 2:
                lap2.text = minutesString + ":" + timeString;
                break;
            case 3:
                lap3.text = minutesString + ":" + timeString;
                break;
            }
            
            // Counting needs the sector 2 split to have been recorded. lapNum rises before the
            // finish checks, so finishing lap N shows as lapNum == N+1, e.g. mission 2 (two laps)
            // finishes at lapNum 3.
            if(!isTextEditable2){
                sector2TextOBJ.SetActive (false);
                lapTimeText.text = minutesString + ":" + timeString;
                lapTimeOBJ.SetActive (true);
                lapNum += 1;
                isTextEditable1 = true;
                // Passes this lap's mainTime and the stored time_to_beat to the mission checks.
                specialMissions.beatTime (mainTime, PlayerPrefs.GetFloat ("time_to_beat"));
                if (!isMulti) {
                    if (isSprintRace) {
                        if (lapNum == 2) {
                            didFinished = true;
                        }
                     }else {
                        bestTimeText.text = lapNum.ToString () + "/" + laps.ToString ();
                        switch (PlayerPrefs.GetInt ("WhichMission")) {
                        case 0:
                            if (lapNum == 2) {
                                didFinished = true;
                            }
                            break;
                        case 1:
                            if (lapNum == 2) {
                                didFinished = true;
                            }
                            break;
                        case 2:
                            if (lapNum == 3) {
                                didFinished = true;
                            }
                            break;
                        case 3:
                            if (lapNum == 3) {
                                didFinished = true;
                            }
                            break;
                        }
                    }
                } else {
                    // In multiplayer a sprint finishes after one lap. Otherwise, with isKergetozo
                    // 0, the race finishes after laps laps; with it nonzero nothing here sets
                    // didFinished.
                    if(isSprintRace && lapNum == 2) { didFinished = true; }
                    if(PlayerPrefs.GetInt("isKergetozo")==0){
                        if(isSprintRace){
                            if(lapNum == 2){ didFinished = true; }
                        }
                        else if (lapNum == (laps+1)) { didFinished = true; }
                    }
                
                    if(PlayerPrefs.GetInt("isKergetozo")==0){
                        bestTimeText.text = lapNum.ToString () + "/" + laps.ToString ();
                    }
                    else{
                        bestTimeText.text = lapNum.ToString () + "/-";
                    }
                }
            }
            
            //! BEST TIME
            if(mainTime<=bestTime || mainTime<=bestTime && isMulti){
                // Keeps the session best and saves it under bestTime. The text pairs the current
                // minutes with this lap's seconds.
                bestTime = mainTime;
                bestTimeString = time.ToString("00.00");
                PlayerPrefs.SetFloat ("bestTime", bestTime);
                BestTextTime.text = minutesString + ":" + bestTimeString;
            }
            
            // Must run before the reset below, because it reads this lap's minutes and seconds.
            SaveBestTime(minutes, time);
            
            timeToSend += mainTime;
            
            // Clearing the sector flags makes this block run once per lap, even though the car
            // stays in the trigger for several frames, and the next lap must pass both sectors
            // again.
            time = 0.0f;
            mainTime = 0.0f;
            minutes = 0;
            sec1.sector1bool = false;
            sec2.sector2bool = false;
           
            if (didFinished) {
                if (isMulti) {
                    can_countdown_multi = true;
					countdownTimerObj.SetActive(false);
                    GetComponent<PunTimer>().enabled = true;
                }
                else{
                    // Single-player finish hides the UI, disables car control, switches to the
                    // finish camera and mutes all audio.
                    GameObject.Find ("UI").SetActive (false);
                    GameObject.FindGameObjectWithTag ("Car").GetComponent<AxisCarController> ().enabled = false;
                    cameraFinish.SetActive (true);
                    timerObj.SetActive (false);
                    AudioListener.volume = 0;
                }
                // Runs for both modes once the race is finished.
                postToLeaderboard();
            }
            
            
        }
    }
    private void postToLeaderboard(){
        // Enables LeaderboardScript, then reports the stored per-track best lap as whole
        // hundredths of a second. For example, 83.456 s becomes 8345.6 and is cast to 8345 under
        // the board ID held by PunTimer.
        LeaderboardScript lbScript = GetComponent<LeaderboardScript>();
        lbScript.enabled = true;
        PunTimer postTo = GetComponent<PunTimer> ();
        float time_= this.GetBestTime() * 100.0f;

        long score = (long) time_;

        lbScript.ReportScore(postTo.leaderboardGlobalID, score);
    }
	
	/// <summary>
	/// Maps toLoad 3 to 8 onto a per-track key. Any other value, or a missing key, returns 0.
	/// </summary>
	public float GetBestTime(){
		float result = 0.0f;
		switch (PlayerPrefs.GetInt ("toLoad")) {
		case 3:
			result = PlayerPrefs.GetFloat ("it_best_lap");
			break;
		case 4:
			result = PlayerPrefs.GetFloat ("hillclimb_best_lap");
			break;
		case 5:
			result = PlayerPrefs.GetFloat ("hu_best_lap");
			break;
		case 6:
			result = PlayerPrefs.GetFloat ("au_best_lap");
			break;
		case 7:
			result = PlayerPrefs.GetFloat ("bg_best_lap");
			break;
		case 8:
			result = PlayerPrefs.GetFloat ("gr_best_lap");
			break;
		}
		return result;
	}
	
	
	
	/// <summary>
	/// Converts the lap to seconds, e.g. 1 minute and 12.5 s gives 72.5. It saves when no best
	/// exists yet (0) or when strictly faster, so a tie does not overwrite.
	/// </summary>
	private void SaveBestTime(int mins, float secs){
		float best_time = this.GetBestTime ();
		float time_ = mins * 60.0f + secs;
		if (best_time == 0.0f) {
			SaveBestTimeExtension(time_);
			return;
		}
		if (time_ < best_time) {
			SaveBestTimeExtension(time_);
		}
	}
	
	/// <summary>
	/// Writes the key that GetBestTime reads for the same toLoad; other toLoad values save nothing.
	/// </summary>
	private void SaveBestTimeExtension(float time_to_save_){
		switch (PlayerPrefs.GetInt ("toLoad")) {
		case 3:
			PlayerPrefs.SetFloat ("it_best_lap", time_to_save_);
			break;
		case 4:
			PlayerPrefs.SetFloat ("hillclimb_best_lap", time_to_save_);
			break;
		case 5:
			PlayerPrefs.SetFloat ("hu_best_lap", time_to_save_);
			break;
		case 6:
			PlayerPrefs.SetFloat ("au_best_lap", time_to_save_);
			break;
		case 7:
			PlayerPrefs.SetFloat ("bg_best_lap", time_to_save_);
			break;
		case 8:
			PlayerPrefs.SetFloat ("gr_best_lap", time_to_save_);
			break;
		}
	}
	
	
	
    /*! OnTriggerEnter for CarTrigger (finish line).
    */
	void OnTriggerEnter (Collider col) {
        // Entry marks the car as in the trigger and starts the clock. On the first lap the counter
        // switches to lap 1.
        if (col.gameObject.tag == "Player") {
            entrance = true;
            isTimerStarted = true;
            if(lapNum==1){
                if (!isMulti) {
                    bestTimeText.text = lapNum.ToString () + "/" + laps.ToString ();
                }
                else{
                    if(PlayerPrefs.GetInt("isKergetozo")==0){
                        bestTimeText.text = lapNum.ToString () + "/" + laps.ToString ();
                    }
                    else{
                        bestTimeText.text = lapNum.ToString () + "/-";
                    }
                }
            }
        }
	}

    /*! OnTriggerExit for CarTrigger (finish line).
    */
	void OnTriggerExit (Collider col) {
        // In a sprint, once the car leaves the start this trigger jumps to the finish line object,
        // so the next entry happens there.
        if (col.gameObject.tag == "Player") {
            entrance = false;

            if(isSprintRace){
                GameObject finishGO = GameObject.Find ("SprintMode_FINISH_LINE");
                transform.position = finishGO.transform.position;
                transform.rotation = finishGO.transform.rotation;
            }

        }
	}

	public void kergetozoOver(){
	}


}
