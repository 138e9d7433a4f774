using UnityEngine;

/// <summary>
/// Sets sector2bool when a collider tagged Player enters; TimerScript clears it after each lap.
/// </summary>
public class Sector2Script : MonoBehaviour {

	public bool sector2bool;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
			sector2bool=true;
		}
	}
}
