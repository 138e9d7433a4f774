using UnityEngine;

/// <summary>
/// Sets sector1bool when a collider tagged Player enters; TimerScript clears it after each lap.
/// </summary>
public class Sector1Script : MonoBehaviour {

	public bool sector1bool;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
			sector1bool=true;
		}
	}
}
