using UnityEngine;

/// <summary>
/// The menu camera's free rotation: a finger dragged across the screen turns the camera around the vertical
/// axis. tesztScript and FBScreenshotShare turn it off while another camera control has the view.
/// </summary>
public class CameraRotate : MonoBehaviour {

	// Degrees per pixel of drag.
	public float speed = 0.2f;

	void Update () {
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			transform.Rotate (new Vector3 (0, Input.GetTouch (0).deltaPosition.x * speed, 0), Space.World);
		}
	}
}
