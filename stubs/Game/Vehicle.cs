// Stand-in of the vehicle physics package: plain components with the members the scripts use. Their values are what
// the physics would set, so the host (or a test) sets them.
using UnityEngine;
using UnityEngine.UI;

public class AxisCarController : MonoBehaviour
{
    [System.Serializable]
    public class TouchButton
    {
        public GUITexture texture;
    }
    public bool manualShift;
    public TouchButton gearUpButton, gearDownButton, gearUpButton2, gearDownButton2;
}

public class MobileCarController : AxisCarController
{
    public float brake, throttle, steering;
}

public class Drivetrain : MonoBehaviour
{
    public bool automatic = true;
    /// <summary>Speed in m/s.</summary>
    public float velo;
    public int gear;
    public float rpm;
}

/// <summary>The host sets both as the tyre heats; a wheel left alone is a cool tyre, far from a puncture.</summary>
public class Wheel : MonoBehaviour
{
    public float punctureTimer;
    public float timeToPuncture = Mathf.Infinity;
}

public class Axle
{
    public Wheel leftWheel, rightWheel;
}

public class Axles : MonoBehaviour
{
    public Axle frontAxle = new Axle(), rearAxle = new Axle();
}

public class DashBoard : MonoBehaviour
{
    public enum Unit { Kmh, Mph }
    public Unit digitalSpeedoUnit;
    public float factor = 3.6f;
    public Text kph_mph;
}
