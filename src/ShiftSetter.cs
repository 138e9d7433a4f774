/*
 * Switches between manual and automatic shifting, stores the choice as the manualShift preference,
 * and applies it to the object tagged Car. init_vars must run before setShifting, because
 * setButtonText uses the AxisCarController and Drivetrain that init_vars caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShiftSetter : MonoBehaviour
{
    public Text shiftButtonText;

    AxisCarController acc;
    Drivetrain dr;

	// Use this for initialization
	public void init_vars ()
    {
        acc = GameObject.FindWithTag("Car").GetComponent<AxisCarController>();
        dr = GameObject.FindWithTag("Car").GetComponent<Drivetrain>();

        setButtonText(PlayerPrefs.GetInt("manualShift"));
    }

    public void setShifting()
    {
        if(PlayerPrefs.GetInt("manualShift") == 1)
            PlayerPrefs.SetInt("manualShift", 0);
        else
            PlayerPrefs.SetInt("manualShift", 1);

        setButtonText(PlayerPrefs.GetInt("manualShift"));
    }

    /// <summary>
    /// Any value other than 1 counts as automatic. The button label, the controller's manualShift
    /// flag, the drivetrain's automatic flag and both pairs of gear buttons are all set to match.
    /// </summary>
    void setButtonText(int manualShift)
    {
        if (manualShift == 1)
        {
            shiftButtonText.text = "MANUAL";
            acc.manualShift = true;
            dr.automatic = false;
            acc.gearUpButton.texture.gameObject.SetActive(true);
            acc.gearDownButton.texture.gameObject.SetActive(true);
            acc.gearUpButton2.texture.gameObject.SetActive(true);
            acc.gearDownButton2.texture.gameObject.SetActive(true);
        }
        else
        {
            shiftButtonText.text = "AUTO";
            acc.manualShift = false;
            dr.automatic = true;
            acc.gearUpButton.texture.gameObject.SetActive(false);
            acc.gearDownButton.texture.gameObject.SetActive(false);
            acc.gearUpButton2.texture.gameObject.SetActive(false);
            acc.gearDownButton2.texture.gameObject.SetActive(false);
        }
    }
}
