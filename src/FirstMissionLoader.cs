using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Enabled by Fading at the end of the intro. Loads the first mission through the loading scene 2, as the
/// menu's PlayMain does: the track goes into "toLoad" and isToMenu 0 holds the race until the player taps.
/// The first mission is on track 3 (SweaR MasteR), the first of the menu's maps.
/// </summary>
public class FirstMissionLoader : MonoBehaviour {

	void OnEnable () {
		PlayerPrefs.SetInt ("toLoad", 3);
		PlayerPrefs.SetInt ("isToMenu", 0);
		SceneManager.LoadSceneAsync (2);
	}
}
