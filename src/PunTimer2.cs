using UnityEngine;

/// <summary>
/// What FinishCircle's rewarded video pays after a classic online race.
/// </summary>
public class PunTimer2 : MonoBehaviour {

	public int reward;
}
