using UnityEngine;

/// <summary>
/// Has no behaviour; Start is empty, so it changes nothing.
/// </summary>
public class DisableChistmas : MonoBehaviour {
// Use this for initialization
	void Start () {
		
	}
}
