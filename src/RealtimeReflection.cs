/*
 * Each frame moves the reflection probe to the main camera's position mirrored below y=0 and
 * re-renders it.
 */
using UnityEngine;

public class RealtimeReflection : MonoBehaviour {
	private ReflectionProbe probe;

	public RealtimeReflection() {
	}

	private void Awake () {
		probe = GetComponent<ReflectionProbe>();
	}

	private void Update () {
	    // For example, a camera at (2, 3, 5) puts the probe at (2, -3, 5).
	    probe.transform.position = new Vector3(Camera.main.transform.position.x, -1*Camera.main.transform.position.y, Camera.main.transform.position.z);
		probe.RenderProbe();
	}
}
