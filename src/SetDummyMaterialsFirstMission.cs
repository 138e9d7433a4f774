/*
 * On start, reassigns the dummy's mesh materials and shows the opened door in place of the closed
 * one.
 */
using UnityEngine;

public class SetDummyMaterialsFirstMission : MonoBehaviour {

	public Material dummy_main_mat;
	public Material dummy_invisible_mat;
	public GameObject dummy;

	public GameObject door_closed;
	public GameObject door_opened;

	// Use this for initialization
	void Start () {

		Material[] newSkybox = new Material[]{dummy_main_mat,dummy_invisible_mat};
		// Only the first skinned mesh renderer found is changed, and an empty result throws an
		// index exception.
		dummy.GetComponentsInChildren<SkinnedMeshRenderer>()[0].materials=newSkybox;

		door_closed.SetActive(false);
		door_opened.SetActive(true);

	}
}
