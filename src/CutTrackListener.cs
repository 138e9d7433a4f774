/*
 * Adds a time penalty when the player enters this trigger and shows a red penalty notice in the
 * first sector label. It reports to special missions when they are present, and turns the label
 * green again after about five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CutTrackListener : MonoBehaviour
{
	TimerScript timer;
    SpecialMissions specialMissions;
	public float penaltyTime = 10.0f;
	Color colorGreen = new Color (0.0f, 1.0f, 0.67f, 0.86f);
	// Use this for initialization
	void Start () 
	{
	    timer = GameObject.Find("TimerStarter").GetComponent<TimerScript>();
        if (GameObject.Find("Timer").GetComponent<SpecialMissions>() != null)
        {
            specialMissions = GameObject.Find("Timer").GetComponent<SpecialMissions>(); 
        }
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			// Both the overall time and the current time get the penalty, for example 10 seconds
			// by default.
			timer.mainTime = timer.mainTime + penaltyTime;
			timer.time = timer.time + penaltyTime;
            timer.sector1Text.color = Color.red;
            timer.sector1Text.text = "Penalty" + "\n +" + penaltyTime.ToString() + " sec";
            // Switching the object off and on again re-runs its enable handling, so a repeated
            // penalty shows anew.
            timer.sector1TextOBJ.SetActive(false);
            timer.sector1TextOBJ.SetActive(true);
            if (specialMissions != null)
            {
                specialMissions.sinner();
            }
			StartCoroutine( Waiting() );

		}
	}

	IEnumerator Waiting()
	{
        yield return new WaitForSeconds(5.1f);
        timer.sector1Text.color = colorGreen;

	}
}
