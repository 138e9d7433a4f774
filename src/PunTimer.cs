using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The classic online race's finish, enabled by TimerScript when this player finishes or when the
/// 30 s countdown ends. A finished player publishes the race time as the "mainTime" player
/// property (NetworkManager starts it at 0, which stands for not finished); a player who did not
/// finish has no race time to send. The first time published in the room starts the countdown of
/// every player still racing.
/// </summary>
public class PunTimer : MonoBehaviour {

	public bool should_send_leaderboard_datas = true;
	public string leaderboardGlobalID;

	void OnEnable ()
	{
		if (!should_send_leaderboard_datas) {
			return;
		}
		Hashtable mainProp = new Hashtable ()
		{
			{ "mainTime", GetComponent<TimerScript> ().timeToSend }
		};
		PhotonNetwork.player.SetCustomProperties (mainProp);
	}

	// Photon sends this to the scripts of active objects, this one too while it is disabled.
	void OnPhotonPlayerPropertiesChanged (object[] playerAndUpdatedProps)
	{
		object time = ((Hashtable)playerAndUpdatedProps [1]) ["mainTime"];
		if (time is float && (float)time > 0f) {
			GetComponent<TimerScript> ().can_countdown_multi = true;
		}
	}
}
