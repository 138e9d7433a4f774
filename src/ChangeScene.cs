/*
 * Stores the chosen scene index in the toLoad pref and loads scene 1.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {
    public void ChangeToScene (int sceneToChangeTo) 
	{
		PlayerPrefs.SetInt ("toLoad", sceneToChangeTo); 
        Application.LoadLevel(1);//levels
    }
}
