/*
 * Colors this object's Image by tire wear. Once a Car-tagged object exists it caches the car's
 * four wheels, then each frame it turns yellow when any wheel is within 8 s of its puncture time
 * and red once that time is reached, notifying SpecialMissions.
 */
using UnityEngine;
using UnityEngine.UI;

public class TirePressureChecker : MonoBehaviour {
    private Wheel[] wheels;
    private Image img;
    private Axles axles;
    private bool is_puncture_mission;
    private bool has_puncture;
    private SpecialMissions specialMissions;

    // Use this for initialization
    void Start () {
		if (PlayerPrefs.GetInt ("is_puncture_mission") == 1) {
            is_puncture_mission = true;
        }
        if(GameObject.Find ("Timer").GetComponent<SpecialMissions>() != null){
            specialMissions = GameObject.Find ("Timer").GetComponent<SpecialMissions> ();
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
		// While img is null, setup waits for the car to exist, and the return skips checking on
		// that frame.
		if(img == null){
            if(GameObject.FindGameObjectWithTag ("Car") != null){
                img = gameObject.GetComponent<Image>();
                wheels = new Wheel[4];
                axles = GameObject.FindGameObjectWithTag ("Car").GetComponent<Axles>();
                wheels[0] = axles.frontAxle.leftWheel;
                wheels[1] = axles.frontAxle.rightWheel;
                wheels[2] = axles.rearAxle.leftWheel;
                wheels[3] = axles.rearAxle.rightWheel;
            }
            return;
        }
            for (int i = 0; i < wheels.Length; i++) {
                // For example, timeToPuncture 60 gives yellow from punctureTimer 52 and red from
                // 60.
                if (wheels [i].punctureTimer >= wheels [i].timeToPuncture - 8.0f) {
                    img.color = Color.yellow;
                    if(specialMissions != null){
                        specialMissions.tireAlmostExplode ();
                    }
                }
                if (wheels [i].punctureTimer >= wheels [i].timeToPuncture) {
                    img.color = Color.red;
                    // has_puncture never clears, so in a puncture mission tireExplode is called on
                    // every wheel pass in every frame after.
                    has_puncture = true;
                }	
                if(is_puncture_mission && has_puncture && specialMissions != null){
                    specialMissions.tireExplode ();
                }
            }
	}
}
