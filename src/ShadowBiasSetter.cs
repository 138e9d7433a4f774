/*
 * At startup, sets the shadow bias of this object's Light to 0.1.
 */
using UnityEngine;

public class ShadowBiasSetter : MonoBehaviour
{
    Light mainLight;

	// Use this for initialization
	void Start () 
        {
        mainLight = gameObject.GetComponent<Light>();
        mainLight.shadowBias = 0.1f;
	}
}
