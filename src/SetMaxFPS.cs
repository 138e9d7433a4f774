using UnityEngine;

public class SetMaxFPS : MonoBehaviour {

	public int maxfps = 60;

	// Use this for initialization
	void Start () {
		// Applies once at start; later changes to maxfps have no effect.
		Application.targetFrameRate = maxfps;
	}
}
