/*
 * At startup, gives the assigned light soft shadows only when the saved isShadowsEnabled
 * preference equals 1, and no shadows otherwise.
 */
using UnityEngine;

public class ShadowOptions : MonoBehaviour 
{
	public Light mainLight;
	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.GetInt("isShadowsEnabled") == 1)
			mainLight.shadows = LightShadows.Soft;
		else
			mainLight.shadows = LightShadows.None;
	}
}
