using UnityEngine;

/// <summary>
/// Reports scores to the platform leaderboard of the given id.
/// </summary>
public class LeaderboardScript : MonoBehaviour {

	public void ReportScore(string id, long score)
	{
		Social.ReportScore (score, id, success => Debug.Log ("Leaderboard " + id + ": " + score + (success ? " reported" : " not reported")));
	}

	public void ReportScoreInt(string id, int score)
	{
		ReportScore (id, (long)score);
	}
}
