using UnityEngine;

public class SimpleLODTredMill : MonoBehaviour {

	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
	
		startPosition = transform.position;

	}
	
	// Update is called once per frame
	void Update () {
	
		// Once the object is 10 units behind the main camera along z, it jumps back to its start.
		if ( transform.position.z < Camera.main.transform.position.z - 10f ){
		
			transform.position = startPosition;
		}

	}
}
