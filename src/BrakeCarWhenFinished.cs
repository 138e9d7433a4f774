/*
 * Finds the car tagged "Car" on start, enables its controller, then holds its brake at 0.95 on
 * every frame.
 */
using UnityEngine;

public class BrakeCarWhenFinished : MonoBehaviour
{
	private MobileCarController carController;

	private void Start()
	{
		this.carController = GameObject.FindGameObjectWithTag("Car").GetComponent<MobileCarController>();
		this.carController.enabled = true;
	}

	private void Update()
	{
		this.carController.brake = 0.95f;
	}
}
