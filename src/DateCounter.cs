/*
 * Shows a 24-hour countdown from the stored rewarded-video time. Once it runs out, it resets the
 * stored state and re-enables the ad button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class DateCounter : MonoBehaviour {

	public Text maradtIdo;

	DateTime currentDate;

	DateTime oldDate;

	int orak;

	int percek;

	int masodpercek;

	int x;

    string percekStr;

    string mpStr;

    TimeSpan dif2;

    TimeSpan difference ;

    long temp;

    public GameObject TimeToAds;
	public Transform ShowAd1;
    public GameObject ShowAd1obj;
    public GameObject Ad1Black;
    /// <summary>
    /// This is the length of the cooldown window.
    /// </summary>
    TimeSpan asd = new TimeSpan(24,0,0);
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update()
    {
        if (PlayerPrefs.GetInt("RewardedVideo") == 5)
        {
                // sysString must hold a DateTime.ToBinary value as decimal text, and Convert
                // throws if it is empty or malformed.
                temp = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
            oldDate = DateTime.FromBinary(temp);
            currentDate = DateTime.Now;
            difference = currentDate.Subtract(oldDate);

            dif2 = asd - difference;

            
            // These are the seconds left: for example, 3725 gives 1:02:05. The value goes negative
            // once 24 hours have passed.
            x = (int)dif2.TotalSeconds;
            orak = (int)x / 3600;
            percek = (int)(x%3600) / 60;

            masodpercek = (int)(x%3600) % 60;

            percekStr = ((int)percek).ToString("00");
            mpStr = ((int)masodpercek).ToString("00");
		
            maradtIdo.text = orak + ":" + percekStr + ":" +  mpStr;

        }
        


        // This is checked after the countdown update, so x here holds this frame's remaining
        // seconds.
        if (x < 0  && PlayerPrefs.GetInt("RewardedVideo") == 5 )
        {
            PlayerPrefs.SetInt("RewardedVideo", 0);

            ShowAd1obj.GetComponent<Button>().enabled = true;
            Ad1Black.SetActive(false);
            // The scale grows by 0.1 in y on each reset.
            ShowAd1.transform.localScale += new Vector3(0.0f, 0.1f, 0.0f);
            TimeToAds.SetActive(false);
            		
        }

	}

}
