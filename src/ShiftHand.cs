/*
 * Moves this object between its starting local position and the handOnShifter object, driven by
 * shifting flags and the gear read from PlayerPrefs. While shifting, it moves toward the shifter
 * at 2.5 units per second and then locks onto it. When shifting stops, it eases back at 1.5 units
 * per second.
 */
using UnityEngine;

public class ShiftHand : MonoBehaviour
{
    public GameObject handOnShifter;

    /// <summary>
    /// Local rather than world position, so the return target moves along with the parent.
    /// </summary>
    private Vector3 handOnSWlocal;

    private bool fixer;

    private int car;

    // Use this for initialization
    void Start ()
    {
        handOnSWlocal = this.gameObject.transform.localPosition;

        car = PlayerPrefs.GetInt("carInGame");
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(PlayerPrefs.GetInt("isShifting") == 1 || PlayerPrefs.GetInt("isShifting2") == 1)
        {
            // Skips all movement while the current gear equals the value for this car: gear 4 for
            // car 2, gear 6 for cars 10 and 999, and gear 5 for any other car.
            switch (car)
            {
                case 2:
                {
                    if(PlayerPrefs.GetInt("actual_gear") == 4)
                        return;
                    break;
                }
                case 10:
                {
                    if(PlayerPrefs.GetInt("actual_gear") == 6)
                        return;
                    break;
                }
                case 999:
                {
                    if(PlayerPrefs.GetInt("actual_gear") == 6)
                        return;
                    break;
                }
                default:
                {
                    if(PlayerPrefs.GetInt("actual_gear") == 5)
                        return;
                    break;
                }
            }

            float step = 2.5f * Time.deltaTime;
            // Once the positions match exactly, fixer stays true, so later frames copy the shifter
            // position directly and the hand follows it if it moves.
            if(this.gameObject.transform.position == handOnShifter.transform.position && !fixer)
                fixer = true;
            if(!fixer)
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, handOnShifter.transform.position, step);
            else
                this.gameObject.transform.position = handOnShifter.transform.position;
        }
        else if(PlayerPrefs.GetInt("isShifting") == 0 || PlayerPrefs.GetInt("isShifting2") == 0)
        {
            // Clearing fixer means the next shift starts with a gradual approach again.
            fixer = false;

            float step = 1.5f * Time.deltaTime;

            this.gameObject.transform.localPosition = Vector3.MoveTowards(this.gameObject.transform.localPosition, handOnSWlocal, step);
        }	
	}
}
