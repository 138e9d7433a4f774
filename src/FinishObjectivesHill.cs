/*
 * Reads the chosen car index from the carInGame PlayerPrefs key when the scene starts and switches
 * on it.
 */
using UnityEngine;

public class FinishObjectivesHill : MonoBehaviour {

	private int whichcar;

	// Use this for initialization
	void Start () {
	whichcar= PlayerPrefs.GetInt("carInGame");
	switch (whichcar)
	  {
		case 0:
			break;
		case 1:
			break;
	  }

	}
}
