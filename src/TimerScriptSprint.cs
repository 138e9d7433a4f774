/*
 * Times a point-to-point run. Each frame it polls the sector and finish flags from Sector1Script,
 * Sector2Script and FinishScript, runs the clock once the car enters this trigger, and records the
 * total time when each sector flag first appears. After the finish flag is set, it writes the best
 * time, the two splits and the finish time, and swaps to the finish camera. Rewind uses the same
 * isTimeBack and isRewEnabled keys as the lap timer.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimerScriptSprint : MonoBehaviour {
    
    public Text timerText;
    public Text bestTimeText;

    public bool entrance;

    public GameObject timerObj;

    public bool sectorOne;
    public bool sectorTwo;
    public bool didFinished;

    private bool isTimerStarted;

    public GameObject sector1, sector2, finishObj, cameraMain, cameraFinish;

    public Text sec1obj, sec2obj, finishTime;
    private string sec1objStr, sec1objStr2, sec2objStr, sec2objStr2, FinishObjStr;
    private int minutes2;
    private float seconds2;
    private int minutes3;
    private float seconds3;

    
    
    private float time=0;
    private float mainTime=0;
    private float sec1Time=0;
    private float sec2Time=0;
    private int minutes=0;
    private string minutesString;
    private string timeString;
    private string bestTimeString;

    private float timeRew=0.0f;
    private float timeRewRestart;

    private float bestTime=99999;

    /// <summary>
    /// One-shot guards so each split is taken on the first frame its sector flag is true.
    /// </summary>
    private bool sec1 = true;
    private bool sec2 = true;

	void Awake(){
		PlayerPrefs.SetInt ("isRewEnabled", 1);
	}
	
	void Update(){

        // The components are fetched every frame, so these objects must always carry them.
        Sector1Script sectorOneScript = sector1.GetComponent<Sector1Script>();
        sectorOne = sectorOneScript.sector1bool;

        Sector2Script sectorTwoScript = sector2.GetComponent<Sector2Script>();
        sectorTwo = sectorTwoScript.sector2bool;

        FinishScript finishScript = finishObj.GetComponent<FinishScript>();
        didFinished = finishScript.finishBool;

        // The clock stops once the finish flag is true, freezing the values shown as the final
        // time.
        if(isTimerStarted && !didFinished){
			if (PlayerPrefs.GetInt ("isTimeBack") == 0) {
				time += Time.deltaTime;
				mainTime += Time.deltaTime;
				if (time >= 60.0f) {
					minutes += 1;
					// At 60 s the minute increments and the seconds restart at 0.
					time = 0.0f;
				}
				
				if (PlayerPrefs.GetInt ("isRewEnabled") == 0) {
					timeRewRestart += Time.deltaTime;
					if (timeRewRestart >= 7.0f) {
						PlayerPrefs.SetInt ("isRewEnabled", 1);
						timeRewRestart = 0.0f;
						timeRew = 0.0f;
					}
				}
			}

            if(PlayerPrefs.GetInt("isTimeBack")==1){
                time -= Time.deltaTime;
                mainTime -= Time.deltaTime;  
                if (time <= 0.0f) {
                    minutes -= 1;
                    time = 60;
                }
                timeRew += Time.deltaTime;
                if(timeRew>=6.0f){
                    Time.timeScale = 0f;
                    PlayerPrefs.SetInt ("isRewEnabled", 0);
                    PlayerPrefs.SetInt ("isTimeBack", 2);
                }
            }

            if (sectorOne && sec1) {
				// Splits store the time since the start, not the time since the previous sector.
				sec1Time = mainTime;
				sec1 = false;
			}

            if (sectorTwo && sec2) {
				sec2Time = mainTime;
				sec2 = false;
			}

            minutesString = minutes.ToString("0");
			timeString = time.ToString("00.00");
            timerText.text = minutesString + ":" + timeString;
            
        }
        
        
        // After the finish this runs every frame, rewriting the same texts.
        if(sectorOne && sectorTwo && didFinished){                    
            if(mainTime<=bestTime){
                bestTime = mainTime;
                bestTimeString = time.ToString("00.00");
                bestTimeText.text = minutesString + ":" + bestTimeString;
            }

            // The cast applies before the division. For example, 75.3 s gives minutes 1 and
            // seconds 15.3, shown as "1:15.30".
            minutes2 = (int)sec1Time/60;
            seconds2 = sec1Time%60;
            sec1objStr = minutes2.ToString("0");
            sec1objStr2 = seconds2.ToString("00.00");
            sec1obj.text = sec1objStr + ":" + sec1objStr2;

            minutes3 = (int)sec2Time/60;
            seconds3 = sec2Time%60;
            sec2objStr = minutes3.ToString("0");
            sec2objStr2 = seconds3.ToString("00.00");
            sec2obj.text = sec2objStr + ":" + sec2objStr2;

            finishTime.text = minutesString + ":" + timeString;

            

            cameraMain.SetActive(false);
            cameraFinish.SetActive(true);

        }
    }

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			entrance = true;
			isTimerStarted = true;
		}
	}
	void OnTriggerExit (Collider col) {
		if (col.gameObject.tag == "Player") {
			entrance = false;
		}
	}
}
