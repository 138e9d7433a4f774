/*
 * Each LateUpdate reads carInGame from PlayerPrefs and activates exactly one of three car objects.
 */
using UnityEngine;

public class CarSwitchMenu : MonoBehaviour {

	public GameObject vfts;
	public GameObject volga;
	public GameObject nissan;
	private int whichCar;
	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate () {
		whichCar = PlayerPrefs.GetInt("carInGame");
		// Value 0 selects vfts, 1 selects volga and 2 selects nissan; other values leave states
		// unchanged.
		if(whichCar == 0){
			volga.SetActive(false);
			vfts.SetActive(true);
			nissan.SetActive(false);
		}else if (whichCar == 1){
			volga.SetActive(true);
			vfts.SetActive(false);
			nissan.SetActive(false);
		}else if (whichCar == 2){
			volga.SetActive(false);
			vfts.SetActive(false);
			nissan.SetActive(true);
		}
	}
}
