using UnityEngine;

public class CameraRotate : MonoBehaviour {
}
