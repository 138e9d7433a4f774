/*
 * On start, copies the rotation of the scene object named "Directional light" onto this object.
 */
using UnityEngine;

public class SetShadowProjectorRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.transform.rotation = GameObject.Find("Directional light").transform.rotation;
	}
}
