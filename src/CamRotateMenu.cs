using UnityEngine;

public class CamRotateMenu : MonoBehaviour {
}
