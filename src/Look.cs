/*
 * Turns this object every frame to face the scene's audio listener.
 */
using UnityEngine;

public class Look : MonoBehaviour 
{
	AudioListener AudioListener;
	// Use this for initialization
	void Start () 
	{
        AudioListener = FindObjectOfType<AudioListener>();
	}

	void Update () 
	{
		transform.LookAt(AudioListener.transform);
	}
}
