/*
 * Runs the screenshot-and-share mode. OpenScreenshotMenu and CloseScreenshotMenu swap the main
 * canvas for the screenshot canvas. TakeScreenshot temporarily raises quality, shadows, vignette
 * and color correction, hides the buttons and builds Facebook and Twitter composers with a screen
 * capture attached. A delayed coroutine then puts the effects back and shows the buttons again.
 * The share methods show a composer and grant a one-time 2000 reward per network, storing the
 * share time in PlayerPrefs for FBShareTimer to count down. TakeScreenshot must run before either
 * share method, since the composers only exist after it.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using BeautifyEffect;
using UnityEngine.UI;
using System;
using UnityStandardAssets.ImageEffects;

public class FBScreenshotShare : MonoBehaviour
{
	/// <summary>
	/// Chooses between menu behaviour (the cam_fg camera, WaitForSeconds coroutines) and in-game
	/// behaviour (the CameraReflect vignette, real-time Pause coroutines).
	/// </summary>
	public bool isIngame;

	public GameObject canvas;
	public GameObject canvasScreensoht;
	public GameObject sideCam;
	public GameObject FB_Button;
	public GameObject ICR_Text;
    public GameObject BackButton;
    public GameObject TakeScreenshotButton;
    public GameObject targetSetter;

	string m_shareMessage = "share message";

	/// <summary>
	/// Replaced by new composers on every TakeScreenshot call; they are null until the first one.
	/// </summary>
	private FBShareComposer _composer;
	private TwitterShareComposer _composerTW;

	public Material mat_regular;
	public Material mat_soft;
	public GameObject skidSmoke;
	public Light mainLight;

	/// <summary>
	/// The quality index that was active before TakeScreenshot raised it to the top level. It is
	/// saved and restored only when graphLevel is below 2.
	/// </summary>
	private int prewQuality;

	private GameObject[] blobShadows;


	// Use this for initialization
	void Awake ()
	{
		// Collected once here. FindGameObjectsWithTag returns only active objects, so blob shadows
		// that are inactive now or created later are not toggled by setGraphics.
		blobShadows = GameObject.FindGameObjectsWithTag ("BlobShadow");
	}

	void Start ()
	{

	}


	/// <summary>
	/// Saves the level, then applies it. The float is truncated to an int, so only 0, 1 and 2
	/// change anything; other values are stored but applied nowhere. With six quality names, levels
	/// 0, 1 and 2 select quality indexes 3, 4 and 5. This expects a scene object named
	/// CameraReflect with a SunShafts component.
	/// </summary>
	public void setGraphics (float newGraph)
	{
		PlayerPrefs.SetFloat ("graphLevel", newGraph);
		switch ((int)newGraph) {
		case 0:
			GameObject.Find ("CameraReflect").GetComponent<SunShafts> ().enabled = false;
			QualitySettings.SetQualityLevel ((QualitySettings.names.Length - 3), true);

			if (blobShadows != null) {
				for (int i =0; i < blobShadows.Length; i++) {
					blobShadows [i].SetActive (false);
				}
			}
			if (Application.platform == RuntimePlatform.Android) {
				// On Android the stored resolution is divided by 1.5 here and by 1.25 at level 1.
				// For 1920x1080 that gives 1280x720 and 1536x864.
				Screen.SetResolution ((int)(PlayerPrefs.GetInt ("resolution_width") / 1.5), (int)(PlayerPrefs.GetInt ("resolution_height") / 1.5), true);
			}
			break;
		case 1:
			GameObject.Find ("CameraReflect").GetComponent<SunShafts> ().enabled = false;
			QualitySettings.SetQualityLevel ((QualitySettings.names.Length - 2), true);
			if (blobShadows != null) {
				for (int i =0; i < blobShadows.Length; i++) {
					blobShadows [i].SetActive (true);
				}
			}
			if (Application.platform == RuntimePlatform.Android) {
				Screen.SetResolution ((int)(PlayerPrefs.GetInt ("resolution_width") / 1.25), (int)(PlayerPrefs.GetInt ("resolution_height") / 1.25), true);
			}
			break;
		case 2:
			GameObject.Find ("CameraReflect").GetComponent<SunShafts> ().enabled = true;
			QualitySettings.SetQualityLevel ((QualitySettings.names.Length - 1), true);
			if (blobShadows != null) {
				for (int i =0; i < blobShadows.Length; i++) {
					blobShadows [i].SetActive (true);
				}
			}

			if (Application.platform == RuntimePlatform.Android) {
				Screen.SetResolution (PlayerPrefs.GetInt ("resolution_width"), PlayerPrefs.GetInt ("resolution_height"), true);
			}
			break;
		}
	}






	/// <summary>
	/// Hides the main canvas and side camera. In the menu it also hands control of cam_fg from
	/// CameraRotate to CamRotateMenu.
	/// </summary>
	public void OpenScreenshotMenu ()
	{
		canvas.SetActive (false);
		sideCam.SetActive (false);
		canvasScreensoht.SetActive (true);
		if (!isIngame) {
			GameObject.Find ("cam_fg").GetComponent<CameraRotate> ().enabled = false;
			GameObject.Find ("cam_fg").GetComponent<CamRotateMenu> ().enabled = true;
		}
	}

	public void CloseScreenshotMenu ()
	{
		canvas.SetActive (true);

		// The side camera comes back only at graphics level 2, matching the level at which it is
		// wanted.
		if (PlayerPrefs.GetFloat ("graphLevel") == 2) {
			sideCam.SetActive (true);
		}

		canvasScreensoht.SetActive (false);
		if (!isIngame) {
			GameObject.Find ("cam_fg").GetComponent<CameraRotate> ().enabled = true;
			GameObject.Find ("cam_fg").GetComponent<CamRotateMenu> ().enabled = false;
		}

	}


	/// <summary>
	/// Restore step after a menu screenshot. It reverses each change TakeScreenshot made, under the
	/// same PlayerPrefs conditions, and then brings the share and back buttons back.
	/// </summary>
	IEnumerator Waiting ()
	{
		yield return new WaitForSeconds (0.7f);



		if (PlayerPrefs.GetFloat ("graphLevel") < 2) {
			if (GameObject.Find ("CameraReflect") != null) {
				GameObject.Find ("CameraReflect").GetComponent<SunShafts> ().enabled = false;
			}
			QualitySettings.SetQualityLevel (prewQuality, true);
			if (skidSmoke != null) {
				skidSmoke.GetComponent<ParticleRenderer> ().material = mat_regular;
			}

		}


		if (PlayerPrefs.GetInt ("isShadowsEnabled") == 0) {
			if (mainLight != null) {
				mainLight.shadows = LightShadows.None;
			}
		}



		if (PlayerPrefs.GetInt ("isVignette") == 0) {
			if (isIngame) {
				GameObject.Find ("CameraReflect").GetComponent<CC_FastVignette> ().enabled = false;
			} else {
				GameObject.Find ("cam_fg").GetComponent<CC_FastVignette> ().enabled = false;
			}

		}

		if (PlayerPrefs.GetInt ("isColorCorrection") == 0) {
			// This flips the same flag TakeScreenshot flipped, so the two flips cancel and
			// Beautify ends in its original state.
			Beautify.instance.enabled = !Beautify.instance.enabled;
		}


		ICR_Text.SetActive (false);
		FB_Button.SetActive (true);
        BackButton.SetActive(true);
        TakeScreenshotButton.SetActive(true);
        if (targetSetter != null) {
            targetSetter.SetActive(true);
        }
	}

	/// <summary>
	/// Runs after a share view is opened. Facebook stays hidden, and only the back, screenshot and
	/// target controls return.
	/// </summary>
	IEnumerator Waiting2 ()
	{
		yield return new WaitForSeconds (1);
		FB_Button.SetActive (false);
        BackButton.SetActive(true);
        TakeScreenshotButton.SetActive(true);
		ICR_Text.SetActive (false);
        if (targetSetter != null)
        {
            targetSetter.SetActive(true);
        }
    }

	/// <summary>
	/// Same restore as Waiting, but timed with realtimeSinceStartup. WaitForSeconds follows scaled
	/// time, so it would never finish while the game runs with Time.timeScale at 0.
	/// </summary>
	IEnumerator Pause (float p)
	{
		var pauseEndTime = Time.realtimeSinceStartup + p;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}       

		if (PlayerPrefs.GetFloat ("graphLevel") < 2) {
			GameObject.Find ("CameraReflect").GetComponent<SunShafts> ().enabled = false;
			QualitySettings.SetQualityLevel (prewQuality, true);
			if (skidSmoke != null) {
				skidSmoke.GetComponent<ParticleRenderer> ().material = mat_regular;
			}

		}


		if (PlayerPrefs.GetInt ("isShadowsEnabled") == 0) {
			if (mainLight != null) {
				mainLight.shadows = LightShadows.None;
			}
		}



		if (PlayerPrefs.GetInt ("isVignette") == 0) {
			if (isIngame) {
				GameObject.Find ("CameraReflect").GetComponent<CC_FastVignette> ().enabled = false;
			} else {
				GameObject.Find ("cam_fg").GetComponent<CC_FastVignette> ().enabled = false;
			}

		}

		if (PlayerPrefs.GetInt ("isColorCorrection") == 0) {
			Beautify.instance.enabled = !Beautify.instance.enabled;
		}

		ICR_Text.SetActive (false);
		FB_Button.SetActive (true);
        BackButton.SetActive(true);
        TakeScreenshotButton.SetActive(true);
        if (targetSetter != null)
        {
            targetSetter.SetActive(true);
        }
    }

	IEnumerator Pause2 (float p)
	{
		var pauseEndTime = Time.realtimeSinceStartup + p;
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}          
		FB_Button.SetActive (false);
        BackButton.SetActive(true);
        TakeScreenshotButton.SetActive(true);
        if (targetSetter != null)
        {
            targetSetter.SetActive(true);
        }
        ICR_Text.SetActive (false);

	}



	// Show alert dialog.
	void ShowAlertDialog (string message)
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton ("Error", message, "OK", delegate (string _buttonPressed) {
            // This delegate will be called when any button of alert dialogue is pressed
            Debug.Log("Alert dialog closed");

			// Print the name of button user pressed.
			Debug.Log ("ButtonPressed=" + _buttonPressed);
        });
	}

	// Indicates if present can present FBShare UI.
	bool IsFBShareServiceAvailable ()
	{
		return NPBinding.Sharing.IsFBShareServiceAvailable ();
	}


	/// <summary>
	/// Raises the visuals only where the player's settings have them lowered. Quality goes to the
	/// top level and the soft smoke material is used below level 2. Soft shadows, the vignette and
	/// the Beautify toggle are applied only when their setting is 0.
	/// </summary>
	public void TakeScreenshot ()
	{
		if (PlayerPrefs.GetFloat ("graphLevel") < 2) {
			prewQuality = QualitySettings.GetQualityLevel ();
            QualitySettings.SetQualityLevel((QualitySettings.names.Length - 1), true);

            if (skidSmoke != null) {
				skidSmoke.GetComponent<ParticleRenderer> ().material = mat_soft;
			}
			if (GameObject.Find ("CameraReflect") != null) {
				GameObject.Find ("CameraReflect").GetComponent<SunShafts> ().enabled = true;
            }
		}



		if (PlayerPrefs.GetInt ("isShadowsEnabled") == 0) {
			if (mainLight != null) {
				mainLight.shadows = LightShadows.Soft;
			}
		}




		if (PlayerPrefs.GetInt ("isVignette") == 0) {
			if (isIngame) {
                GameObject.Find("CameraReflect").GetComponent<CC_FastVignette>().enabled = true;
            } else {
                GameObject.Find ("cam_fg").GetComponent<CC_FastVignette> ().enabled = true;
			}

		}

		if (PlayerPrefs.GetInt ("isColorCorrection") == 0) {
			Beautify.instance.enabled = !Beautify.instance.enabled;
        }

        BackButton.SetActive(false);
        TakeScreenshotButton.SetActive(false);
        if (targetSetter != null)
        {
            targetSetter.SetActive(false);
        }
        FB_Button.SetActive (false);
		ICR_Text.SetActive (true);

		// The composers are built after the settings change, and both get the same message text.
		_composer = new FBShareComposer ();
		_composer.Text = m_shareMessage;
		_composer.AttachScreenShot ();


		_composerTW = new TwitterShareComposer ();
		_composerTW.Text = m_shareMessage;
		_composerTW.AttachScreenShot ();


		// The restore is delayed by 0.7 seconds instead of done here, so the raised settings stay
		// in force for the frames after this call.
		if (!isIngame) {
			StartCoroutine (Waiting ());
		} else {
			StartCoroutine (Pause (0.7f));
		}

	}


	/// <summary>
	/// Passes the composer built by the last TakeScreenshot. If Facebook sharing is not available,
	/// it shows an alert instead.
	/// </summary>
	public void ShareScreenshotOnFB ()
	{
		if (IsFBShareServiceAvailable ()) {
			NPBinding.Sharing.ShowView (_composer, FinishedSharing);
			if (!isIngame) {
				StartCoroutine (Waiting2 ());
			} else {
				StartCoroutine (Pause2 (1f));
			}



			// The reward is credited as soon as the view is shown; FinishedSharing does nothing
			// with the result. The share time is stored via DateTime.ToBinary as a string, and
			// FBShareTimer parses it back.
			if (UnityEngine.PlayerPrefs.GetInt ("isSharedPhoto") == 0) {
				UnityEngine.PlayerPrefs.SetInt ("mainMoney", PlayerPrefs.GetInt ("mainMoney") + 2000);
				UnityEngine.PlayerPrefs.SetString ("sysStringFB", System.DateTime.Now.ToBinary ().ToString ());
				UnityEngine.PlayerPrefs.SetInt ("isSharedPhoto", 1);
			}

		} else {
			ShowAlertDialog ("Facebook is not avaiable. Please log in!");
		}
	}


	private bool IsTwitterShareServiceAvailable ()
	{
		return NPBinding.Sharing.IsTwitterShareServiceAvailable ();
	}


	/// <summary>
	/// Mirrors ShareScreenshotOnFB using the Twitter composer and the TW-suffixed PlayerPrefs keys.
	/// </summary>
	public void ShareScreenshotOnTW ()
	{
		if (IsTwitterShareServiceAvailable ()) {
			NPBinding.Sharing.ShowView (_composerTW, FinishedSharing);

			if (!isIngame) {
				StartCoroutine (Waiting2 ());
			} else {
				StartCoroutine (Pause2 (1f));
			}

			if (UnityEngine.PlayerPrefs.GetInt ("isSharedPhotoTW") == 0) {
				UnityEngine.PlayerPrefs.SetInt ("mainMoney", PlayerPrefs.GetInt ("mainMoney") + 2000);
				UnityEngine.PlayerPrefs.SetString ("sysStringTW", System.DateTime.Now.ToBinary ().ToString ());
				UnityEngine.PlayerPrefs.SetInt ("isSharedPhotoTW", 1);
			}

		} else {
			ShowAlertDialog ("Twitter is not avaiable. Please log in!");
		}
	}


	void OnFinishedSharing (eShareResult _result)
	{
		Debug.Log ("LOOOOOOOOOOFAAAAAAASZ");
	}


	void FinishedSharing (eShareResult _result)
	{
	}
}
