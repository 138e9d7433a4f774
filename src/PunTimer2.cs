using UnityEngine;

/// <summary>
/// What FinishCircle's rewarded video pays after a classic online race: 4000 for the fastest
/// finished player, 1000 for the others, as the other two online modes pay. A player's
/// "mainTime" is 0 until PunTimer publishes the finished race time.
/// </summary>
public class PunTimer2 : MonoBehaviour {

	public int reward
	{
		get
		{
			float myTime = raceTime (PhotonNetwork.player);
			if (myTime <= 0f) {
				return 1000;
			}
			foreach (PhotonPlayer player in PhotonNetwork.otherPlayers) {
				float time = raceTime (player);
				if (time > 0f && time < myTime) {
					return 1000;
				}
			}
			return 4000;
		}
	}

	private float raceTime (PhotonPlayer player)
	{
		object time = player.customProperties ["mainTime"];
		return time is float ? (float)time : 0f;
	}
}
