using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The classic online race's finish, enabled by TimerScript when this player finishes or when the
/// 30 s countdown ends. A finished player publishes the race time as the "mainTime" player
/// property (NetworkManager starts it at 0, which stands for not finished) and reports it to the
/// leaderboard; a player who did not finish has no race time to send.
/// </summary>
public class PunTimer : MonoBehaviour {

	public bool should_send_leaderboard_datas = true;
	public string leaderboardGlobalID;

	void OnEnable ()
	{
		if (!should_send_leaderboard_datas) {
			return;
		}
		float raceTime = GetComponent<TimerScript> ().timeToSend;

		Hashtable mainProp = new Hashtable ()
		{
			{ "mainTime", raceTime }
		};
		PhotonNetwork.player.SetCustomProperties (mainProp);

		// In hundredths of a second, as TimerScript sends the best lap.
		GetComponent<LeaderboardScript> ().ReportScore (leaderboardGlobalID, (long)(raceTime * 100.0f));
	}
}
