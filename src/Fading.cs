/*
 * Plays a timed intro sequence. Update raises a timer and flips the fade direction at fixed times.
 * OnGUI steps a full-screen alpha toward 0 or 1 and draws a black or white overlay at that alpha.
 * Along the way it hides text objects, swaps the walking dummy for the seated camera, and shows
 * and hides a loading canvas. At 27.4 seconds it enables FirstMissionLoader, and at 31 seconds it
 * switches itself off.
 */
using UnityEngine;

public class Fading : MonoBehaviour
{
	public Texture2D fadeOutTexture;
	public Texture2D fadeOutTexture_white;
	public float fadeSpeed = 2.8f;
	int drawDepth = -1000;
	/// <summary>
	/// Starts fully opaque with the direction at -1, so the scene fades in from black.
	/// </summary>
	float alpha = 1.0f;
	int fadeDir = -1;
	float timer1;
	bool isWhite;
	public GameObject loadingCanvas;
	public GameObject dummy_walk;
	public GameObject dummy_sit_cam;
	public GameObject[] texts;



	void OnGUI ()
	{
		// At a fadeSpeed of 2.8, a full fade between 0 and 1 takes about 0.36 seconds. OnGUI also
		// runs for layout and input events, so only the repaint, once a frame, steps the fade.
		if (Event.current.type == EventType.Repaint) {
			alpha += fadeDir * fadeSpeed * Time.deltaTime;  
		}
		alpha = Mathf.Clamp01 (alpha);   

		GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, alpha);   
		GUI.depth = drawDepth;                                                

		if (!isWhite) {
			// The black overlay is not drawn while the loading canvas is showing.
			if (!loadingCanvas.GetActive ()) {
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeOutTexture);    
			} 
		} else {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeOutTexture_white);
		}
	}

	/// <summary>
	/// Direction 1 fades toward opaque and -1 toward clear. The speed is returned so a caller can
	/// wait 1/fadeSpeed seconds for a full fade.
	/// </summary>
	public float BeginFade (int direction)
	{
		fadeDir = direction;
		return (fadeSpeed);
	}

	void OnLevelWasLoaded ()
	{
		BeginFade (-1);
	}


	/// <summary>
	/// Every check whose time has passed runs in order, so the last one passed wins the frame. At
	/// 2.5s only the 2.2 check holds and the screen darkens. At 3.2s the 3.1 check then sets -1 and
	/// it clears.
	/// </summary>
	void Update ()
	{
		timer1 += Time.deltaTime;

		if (timer1 >= 2.2f) {
			BeginFade (1);
		}

		if (timer1 >= 3.1f) {
			BeginFade (-1);
		}

		if (timer1 >= 5.3f) {
			BeginFade (1);
		}

		if (timer1 >= 6.2f) {
			BeginFade (-1);
		}

		if (timer1 >= 8.2f) {
			BeginFade (1);
		}

		if (timer1 >= 9.1f) {
			BeginFade (-1);
		}

		if (timer1 >= 11) {
			// texts must hold at least seven entries, since index 6 is read.
			if (texts [2] != null) {
				texts [2].SetActive (false);
			}
			BeginFade (1);
		}

		if (timer1 >= 11.9f) {
			BeginFade (-1);
		}

		if (timer1 >= 14.0f) {
			BeginFade (1);
		}

		if (timer1 >= 14.9f) {
			BeginFade (-1);
		}

		if (timer1 >= 16.7f) {

			if (texts [5] != null) {
				texts [5].SetActive (false);
			}
			BeginFade (1);
		}

		if (timer1 >= 17.6f) {
			BeginFade (-1);

			if (texts [6] != null) {
				texts [6].SetActive (false);
			}
		}

		if (timer1 >= 19.7f) {
			BeginFade (1);
		}

		if (timer1 >= 20.3f) {
			if (dummy_walk != null) {
				dummy_walk.SetActive (false);
				dummy_sit_cam.SetActive (true);
			}




		}

		if (timer1 >= 20.6f) {
			BeginFade (-1);

		}


		if (timer1 >= 24.3f) {
			loadingCanvas.SetActive (true);
		}

		// Runs on every frame from this time onward, enabling FirstMissionLoader and setting
		// ambient intensity each time.
		if (timer1 >= 27.4f) {

			GetComponent<FirstMissionLoader> ().enabled = true;
			RenderSettings.ambientIntensity = 1;
		}
			
		if (timer1 >= 30.0f) {
			loadingCanvas.SetActive (false);
		}

		if (timer1 >= 31) {
			gameObject.SetActive (false);
		}

	}
}
