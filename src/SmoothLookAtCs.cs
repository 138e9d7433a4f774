using UnityEngine;

/// <summary>
/// Turns its object smoothly toward target, a little more each frame; damping sets how fast.
/// </summary>
public class SmoothLookAtCs : MonoBehaviour {

	public Transform target;
	public float damping = 6f;

	void LateUpdate () {
		if (target == null)
			return;
		Quaternion look = Quaternion.LookRotation (target.position - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, look, Time.deltaTime * damping);
	}
}
