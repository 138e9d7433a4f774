/*
 * Shows a sprint result screen. Start hides the race HUD, mutes audio, slows time to a tenth,
 * labels the driver and car, and pays for objectives whose flags are fixed here. Update waits a
 * short scaled delay, then shows the blurred camera and result canvas and freezes time. Restart
 * and BackToMenu restore volume and time scale before loading a level.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishSprint : MonoBehaviour {

	public GameObject Canvas;
	public GameObject UI;
	public GameObject timer;
	public GameObject cameraBlur;
	public GameObject pipa1;
	public GameObject iksz1;
	public GameObject pipa2;
	public GameObject iksz2;
	public GameObject pipa3;
	public GameObject iksz3;
	public Text userName;
	public Text carName;

	private float timeToEnd;
	private int whichcar;
	private bool isObjective1;
	private bool isObjective2;
	private bool isObjective3;
	private int money;
	private bool isUpdate=true;

	// Use this for initialization
	void Start () {
	UI.SetActive(false);
		timer.SetActive (false);
		AudioListener.volume = 0;
		Time.timeScale = 0.1f;

		whichcar= PlayerPrefs.GetInt("carInGame");

		userName.text = "racer_one";
		// Only car indices 0 and 1 get a label; any other index leaves carName unchanged.
		if (whichcar == 0) 
		{
			carName.text = "vfts";		
		
		}
		else if (whichcar == 1) 
		{
			carName.text = "GTR R34";		
			
		}

		money= PlayerPrefs.GetInt("mainMoney");
		// With objectives 1 and 3 met and objective 2 missed, money rises by 500 + 1700 = 2200.
		isObjective1 = true;
		isObjective2 = false;
		isObjective3 = true;



		if (isObjective1) 
		{
				pipa1.SetActive(true);
				iksz1.SetActive(false);
				money+=500;
		}
			else 
			{
				pipa1.SetActive(false);
				iksz1.SetActive(true);
		}

		if (isObjective2) 
		{
			pipa2.SetActive(true);
			iksz2.SetActive(false);
			money+=500;
		}
		else {
			pipa2.SetActive(false);
			iksz2.SetActive(true);
			
		}
		if (isObjective3) 
		{
			pipa3.SetActive(true);
			iksz3.SetActive(false);
			money+=1700;
		}
		else {
			pipa3.SetActive(false);
			iksz3.SetActive(true);
		}
			PlayerPrefs.SetInt("mainMoney",money);
	
	}
	
	void Update()
	{
		timeToEnd += Time.deltaTime;
		// deltaTime is scaled by the 0.1 time scale, so 0.4 here takes about 4 real seconds;
		// isUpdate makes this block run once.
		if (timeToEnd >= 0.4f && isUpdate) 
		{
			cameraBlur.SetActive(true);
			Canvas.SetActive(true);
			isUpdate=false;
			Time.timeScale=0;
		}
	}

	public void Restart()
	{
		AudioListener.volume = 1;
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevel); 
	}
	
	public void BackToMenu()
	{
		PlayerPrefs.SetInt ("toLoad", 1);
		AudioListener.volume = 1;
		Time.timeScale = 1f;
		Application.LoadLevel(1);
	}

}
