/*
 * Counts down each network's 12-hour cooldown after a rewarded share. Every frame it rebuilds the
 * stored share time from PlayerPrefs and shows the time left as hours, minutes and seconds. When
 * the time runs out it clears the shared flag and shows the 2000 reward marker again. Outside the
 * game it also shows the player's money.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FBShareTimer : MonoBehaviour
{

	public Text maradtIdo;
	public Text maradtIdoTW;
	public Text moneyText;
	/// <summary>
	/// The cooldown length, 12 hours.
	/// </summary>
	TimeSpan asd = new TimeSpan (12, 0, 0);

	public GameObject FB2000;
	public GameObject TW2000;
    public bool isIngame;

	long temp;
	DateTime currentDate;
	DateTime oldDate;
	int orak;
	int percek;
	int masodpercek;
	int x;
	string percekStr;
	string mpStr;
	TimeSpan dif2;
	TimeSpan difference;

	long tempTW;
	DateTime currentDateTW;
	DateTime oldDateTW;
	int orakTW;
	int percekTW;
	int masodpercekTW;
	int xTW;
	string percekStrTW;
	string mpStrTW;
	TimeSpan dif2TW;
	TimeSpan differenceTW;



    void OnEnable ()
	{



		if (UnityEngine.PlayerPrefs.GetInt ("isSharedPhoto") == 0) {
			maradtIdo.text = string.Empty;
			FB2000.SetActive (true);
		}

		if (UnityEngine.PlayerPrefs.GetInt ("isSharedPhotoTW") == 0) {
			maradtIdoTW.text = string.Empty;
			TW2000.SetActive (true);
		}



	}

	void Update ()
	{
		if (UnityEngine.PlayerPrefs.GetInt ("isSharedPhoto") == 1) {
			FB2000.SetActive (false);
			temp = Convert.ToInt64 (UnityEngine.PlayerPrefs.GetString ("sysStringFB"));
			oldDate = DateTime.FromBinary (temp);
			currentDate = DateTime.Now;
			difference = currentDate.Subtract (oldDate);
			dif2 = asd - difference;
			// Remaining seconds. For a share made 1h 2m 5s ago, the remaining span is 10:57:55, so
			// x is 39475. That gives 10 hours, then 3475 / 60 = 57 minutes and 3475 % 60 = 55
			// seconds.
			x = (int)dif2.TotalSeconds;

            orak = x / 3600;
			percek = (x % 3600) / 60;
			masodpercek = (x % 3600) % 60;
			percekStr = percek.ToString ("00");
			mpStr = masodpercek.ToString ("00");
			maradtIdo.text = "- unitl " + orak + ":" + percekStr + ":" + mpStr;

		}

		// Once the remaining time goes negative, the flag is cleared so the next share earns the
		// reward again.
		if (x < 0 && UnityEngine.PlayerPrefs.GetInt ("isSharedPhoto") == 1) {
			UnityEngine.PlayerPrefs.SetInt ("isSharedPhoto", 0);
			maradtIdo.text = string.Empty;
			FB2000.SetActive (true);
		}


		if (PlayerPrefs.GetInt ("isSharedPhotoTW") == 1) {
			TW2000.SetActive (false);
			tempTW = Convert.ToInt64 (UnityEngine.PlayerPrefs.GetString ("sysStringTW"));
			oldDateTW = DateTime.FromBinary (tempTW);
			currentDateTW = DateTime.Now;
			differenceTW = currentDateTW.Subtract (oldDateTW);
			dif2TW = asd - differenceTW;
			xTW = (int)dif2TW.TotalSeconds;

		

			orakTW = xTW / 3600;
			percekTW = (xTW % 3600) / 60;
			masodpercekTW = (xTW % 3600) % 60;
			percekStrTW = percekTW.ToString ("00");
			mpStrTW = masodpercekTW.ToString ("00");
			maradtIdoTW.text = "- unitl " + orakTW + ":" + percekStrTW + ":" + mpStrTW;

		}

		if (xTW < 0 && UnityEngine.PlayerPrefs.GetInt ("isSharedPhotoTW") == 1) {
			UnityEngine.PlayerPrefs.SetInt ("isSharedPhotoTW", 0);
			maradtIdoTW.text = string.Empty;
			TW2000.SetActive (true);
		}

		// Reads mainMoney each frame, so rewards granted by FBScreenshotShare show up at once.
		if (!isIngame) {
			moneyText.text = UnityEngine.PlayerPrefs.GetInt ("mainMoney").ToString () + " $";
		}


	}
}
