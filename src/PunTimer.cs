using UnityEngine;

/// <summary>
/// The classic online race's finish, enabled by TimerScript.
/// </summary>
public class PunTimer : MonoBehaviour {

	public bool should_send_leaderboard_datas = true;
	public string leaderboardGlobalID;
}
