using UnityEngine;

public class SmoothLookAtCs : MonoBehaviour {

	public Transform target;
}
