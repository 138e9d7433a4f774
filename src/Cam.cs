/*
 * Keeps this object aimed at the Turret object and slides it along its facing, reversing at z
 * limits.
 */
using UnityEngine;

public class Cam : MonoBehaviour {
	public float speed = 10.0f; 
	private GameObject AudioSource;
	void Start () {


        // A negative start speed makes the first movement away from the target.
        speed = -speed;

        AudioSource = GameObject.Find("Turret");
	}

	void Update ()
	{
        transform.LookAt(AudioSource.transform);
        if (transform.position.z <= -100 || transform.position.z >= 300)
        {
            speed = -speed;
        }

		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
