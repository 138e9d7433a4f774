/*
 * Drives touch-pressed visuals for GUITexture pause buttons. Each frame, every touch that has not
 * ended is hit-tested. A hit on the pause button sets Time.timeScale to zero and drops that
 * button's alpha to its pressed value. While isGamePaused is true, hits on the retire, resume and
 * restart buttons only lower their alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class PauseMenuScript : MonoBehaviour {

	/// <summary>
	/// Serializable so each button's texture and alpha levels can be set in the Inspector;
	/// alphaInvisible has no initializer and so starts at 0.
	/// </summary>
	[System.Serializable]
	public class TouchButton {
		public GUITexture texture;
		public float alphaInvisible;
		public float alphaButtonDown = 0.2f;
		public float alphaButtonReleased = 0.3f;
		public float alphaVisible = 0.5f;
	}



	public TouchButton pauseBack;
	public TouchButton pauseButton;
	public TouchButton retireButton;
	public TouchButton resumeButton;
	public TouchButton restartButton;

	public bool isGamePaused;

	void Start() {
		// The pause background gets the retire button's RGB as well as the invisible alpha,
		// because both take this one color.
		Color newColor_ = retireButton.texture.color;
		newColor_.a = retireButton.alphaInvisible;
		retireButton.texture.color = newColor_;
		pauseBack.texture.color = newColor_;

	}

	void Update () {
		int i=0;
		while (i < Input.touchCount) {
			Touch t = Input.GetTouch(i);

			if(t.phase != TouchPhase.Ended)
				if(pauseButton != null && pauseButton.texture != null)
					if(pauseButton.texture.HitTest(t.position)){
						// A zero timeScale freezes scaled time, but Update still runs each frame,
						// so touches on the pause-menu buttons keep being handled.
						Time.timeScale = 0f;
						Color pauseColor = pauseButton.texture.color;
						pauseColor.a = pauseButton.alphaButtonDown;
						pauseButton.texture.color = pauseColor;



					}

				// This block sits outside the pause-button phase check, so each inner test repeats
				// t.phase != Ended to skip lifted touches.
				if(isGamePaused){

					if(t.phase != TouchPhase.Ended)
						if(retireButton != null && retireButton.texture != null)
							if(retireButton.texture.HitTest(t.position)){								
								
								Color retireColor = retireButton.texture.color;
								retireColor.a = retireButton.alphaButtonDown;
								retireButton.texture.color = retireColor;

							}
					if(t.phase != TouchPhase.Ended)
						if(resumeButton != null && resumeButton.texture != null)
							if(resumeButton.texture.HitTest(t.position)){
						
								
								Color resumeColor = resumeButton.texture.color;
								resumeColor.a = resumeButton.alphaButtonDown;
								resumeButton.texture.color = resumeColor;

						}
					if(t.phase != TouchPhase.Ended)
						if(restartButton != null && restartButton.texture != null)
							if(restartButton.texture.HitTest(t.position)){
				
								
								Color restartColor = restartButton.texture.color;
								restartColor.a = restartButton.alphaButtonDown;
								restartButton.texture.color = restartColor;

							}

				}
			++i;
		}
	}
}
