/*
 * Sets finishBool when a collider tagged Player enters this trigger; leaving the trigger does not
 * clear it.
 */
using UnityEngine;

public class FinishScript : MonoBehaviour {

	public bool finishBool;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
			finishBool=true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Player") 
		{
		}
	}
}
