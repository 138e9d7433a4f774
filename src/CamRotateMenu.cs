using UnityEngine;

/// <summary>
/// The menu camera's rotation in photo mode (FBScreenshotShare swaps it in for CameraRotate): a finger drag
/// turns the camera around the vertical axis and tilts it up and down.
/// </summary>
public class CamRotateMenu : MonoBehaviour {

	// Degrees per pixel of drag.
	public float speed = 0.2f;

	void Update () {
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			Vector2 drag = Input.GetTouch (0).deltaPosition;
			transform.Rotate (new Vector3 (0, drag.x * speed, 0), Space.World);
			transform.Rotate (new Vector3 (-drag.y * speed, 0, 0), Space.Self);
		}
	}
}
