/*
 * Sets first-run graphics defaults and then loads the next scene: scene 10 while isFirstGame is 0,
 * otherwise scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class FirstLoading : MonoBehaviour {

	void Awake()
	{
		Application.targetFrameRate=30;
		PlayerPrefs.SetInt ("isIntroEnabled", 1);
		// graphLevel 1 is the default for a first game; Start may lower or raise it.
		if (PlayerPrefs.GetInt ("isFirstGame") == 0) {
				
			PlayerPrefs.SetFloat ("graphLevel", 1f);
		}
	}

	void Start()
	{
		
		if (PlayerPrefs.GetInt ("isFirstGame") == 0) {
						
						// Devices under 800 MB get the quality level three from the top and a
						// resolution divided by 1.5, so 1920x1080 becomes 1280x720.
						if (SystemInfo.systemMemorySize < 800) 
						{
								PlayerPrefs.SetFloat ("graphLevel", 0f);
								QualitySettings.SetQualityLevel (QualitySettings.names.Length - 3, true);
								Screen.SetResolution ((int)(Screen.currentResolution.width / 1.5), (int)(Screen.currentResolution.height / 1.5), true);
						}
						// iPhones over 1200 MB get the top quality and extra effects. Devices
						// between 800 and 1200 MB keep graphLevel 1.
						if (Application.platform == RuntimePlatform.IPhonePlayer && PlayerPrefs.GetInt ("isFirstGame") == 0 && SystemInfo.systemMemorySize > 1200) {
									PlayerPrefs.SetInt ("isColorCorrection", 1);
									PlayerPrefs.SetInt ("isRealtimeReflect", 1);
									PlayerPrefs.SetInt ("isShadowsEnabled", 1);
									PlayerPrefs.SetFloat ("graphLevel", 2f);
									QualitySettings.SetQualityLevel (QualitySettings.names.Length - 1, true);
								}
						SceneManager.LoadScene (10);
				} 
		else
						SceneManager.LoadScene (1);
	}

	/// <summary>
	/// Delayed form of Start's scene choice that applies only the low-memory quality setting.
	/// </summary>
	IEnumerator WaitAndLoadScene(float tm)
	{
		yield return new WaitForSeconds (tm);
		if (PlayerPrefs.GetInt ("isFirstGame") == 0) {
			
			if (SystemInfo.systemMemorySize < 800)
				QualitySettings.SetQualityLevel (QualitySettings.names.Length - 3, true);
			SceneManager.LoadScene (10);}
		else
			SceneManager.LoadScene (1);
	}


}
