using UnityEngine;

/// <summary>
/// Judges the mission goals of the race; FinishCircle reads the results.
/// </summary>
public class SpecialMissions : MonoBehaviour {

	public bool is_unharmed_succeeded;
	public bool is_dont_leave_track_succeeded;
	public bool is_target_time_succeeded;
	public bool is_speed_reached;
	public bool is_sinner_succeeded;
	public bool is_almost_puncture_succeeded;

	public void beatTime(float time, float timeToBeat)
	{
	}

	public void sinner()
	{
	}

	public void tireAlmostExplode()
	{
	}

	public void tireExplode()
	{
	}
}
