/*
 * When any collider enters the trigger, shows nosignal, stops the AudioSource on that collider or
 * its parents, and deactivates the object named Music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class FirstMissionEndTrigger : MonoBehaviour {
    public GameObject nosignal;
	void OnTriggerEnter(Collider col)
    {
        Debug.Log("ENDED");
        nosignal.SetActive(true);
        
        col.gameObject.GetComponentInParent<AudioSource>().Stop();
        GameObject.Find("Music").SetActive(false);
    }

}
