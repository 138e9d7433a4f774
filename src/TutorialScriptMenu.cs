using UnityEngine;

/// <summary>
/// The menu's tutorial. tesztScript enables it on "_manager" 13 seconds into the first intro, and it then shows
/// the tutorial.
/// </summary>
public class TutorialScriptMenu : MonoBehaviour {

	public GameObject tutorial;

	void OnEnable () {
		tutorial.SetActive (true);
	}
}
