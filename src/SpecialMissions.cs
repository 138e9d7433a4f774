using UnityEngine;

/// <summary>
/// Judges the mission goals of the race; FinishCircle reads the results.
/// Only the goals missions.missionSetter switched on (through PlayerPrefs) can be won. The unharmed and
/// stay-on-track goals hold from the start until they are lost.
/// </summary>
public class SpecialMissions : MonoBehaviour {

	public bool is_unharmed_succeeded;
	public bool is_dont_leave_track_succeeded;
	public bool is_target_time_succeeded;
	public bool is_speed_reached;
	public bool is_sinner_succeeded;
	public bool is_almost_puncture_succeeded;

	private float speed_to_reach;//! In m/s, as the Drivetrain gives it. 0 means no speed goal.
	private bool is_sinner_mission;
	private bool is_almost_puncture_mission;
	private Drivetrain drivetrain;

	void Start()
	{
		is_unharmed_succeeded = PlayerPrefs.GetInt ("is_unharmed_mission") == 1;
		is_dont_leave_track_succeeded = PlayerPrefs.GetInt ("dont_leave_track_mission") == 1;
		speed_to_reach = PlayerPrefs.GetFloat ("is_speed_reaching_mission");
		is_sinner_mission = PlayerPrefs.GetInt ("is_sinner_mission") == 1;
		is_almost_puncture_mission = PlayerPrefs.GetInt ("is_almost_puncture_mission") == 1;
	}

	void Update()
	{
		// TimerScript resets these race state keys to 0 when the race begins.
		if (PlayerPrefs.GetInt ("isDamaged") == 1) {
			is_unharmed_succeeded = false;
		}
		if (PlayerPrefs.GetInt ("isLeftRoad") == 1) {
			is_dont_leave_track_succeeded = false;
		}

		if (speed_to_reach > 0 && !is_speed_reached) {
			if (drivetrain == null && GameObject.FindGameObjectWithTag ("Car") != null) {
				drivetrain = GameObject.FindGameObjectWithTag ("Car").GetComponent<Drivetrain> ();
			}
			if (drivetrain != null && drivetrain.velo >= speed_to_reach) {
				is_speed_reached = true;
			}
		}
	}

	/// <summary>
	/// Called with each lap's time. A target of 0 means the mission has no target time.
	/// </summary>
	public void beatTime(float time, float timeToBeat)
	{
		if (timeToBeat > 0 && time <= timeToBeat) {
			is_target_time_succeeded = true;
		}
	}

	/// <summary>
	/// A cut-track penalty: wins the "get penalty" goal and loses the stay-on-track goal.
	/// </summary>
	public void sinner()
	{
		if (is_sinner_mission) {
			is_sinner_succeeded = true;
		}
		is_dont_leave_track_succeeded = false;
	}

	/// <summary>
	/// A tyre is near bursting: the "overheated" goal.
	/// </summary>
	public void tireAlmostExplode()
	{
		if (is_almost_puncture_mission) {
			is_almost_puncture_succeeded = true;
		}
	}

	/// <summary>
	/// A tyre burst, so the car is no longer unharmed.
	/// </summary>
	public void tireExplode()
	{
		is_unharmed_succeeded = false;
	}
}
