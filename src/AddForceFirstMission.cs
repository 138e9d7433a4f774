/*
 * Pushes the attached rigidbody forward once on enable, then runs a timed slow-motion sequence
 * from Update while OnGUI draws a full-screen texture whose alpha follows fadeDir. Update
 * accumulates a timer and, as it passes fixed thresholds, plays audio, slows time, shows a canvas,
 * starts a fade, switches cameras and restores time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Chronos;


public class AddForceFirstMission : MonoBehaviour
{
	Rigidbody rb;
    public float force = 100;
    public GameObject Camera1;
    public GameObject Camera2;
    public GameObject swearing_canvas;
    public Texture2D fadeOutTexture;
    private float alpha;
    private int drawDepth = -1000;
    /// <summary>
    /// Starting at -1 with alpha at zero and clamped keeps the overlay invisible until a positive
    /// direction is set.
    /// </summary>
    private int fadeDir = -1;
    public float fadeSpeed = 2.8f; 
    GlobalClock gc;
    AudioSource slow_mo_audio;
    float timer;
    bool first_bool;
 
    void OnEnable() {
        Debug.Log("FORCE ADDED");
        rb = gameObject.GetComponent<Rigidbody>();
        rb.AddForce(transform.forward * force);
        slow_mo_audio = GameObject.Find("au_first_mission_test(Clone)").GetComponent<AudioSource> ();
        gc = GameObject.Find("Timekeeper").GetComponent<GlobalClock>();


    }

    void OnGUI() {
        // OnGUI also runs for layout and input events, so only the repaint, once a frame, steps the fade.
        if (Event.current.type == EventType.Repaint) {
            alpha  += fadeDir * fadeSpeed * Time.deltaTime;  
        }
        alpha = Mathf.Clamp01(alpha);   
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    public float BeginFade (int direction) {
        fadeDir = direction;
        return (fadeSpeed);
    }

    void Update () {

        // Time.deltaTime is scaled, so at timeScale 0.05 the 0.15 step from 1.0 to 1.15 takes
        // about 3 real seconds.
        timer += Time.deltaTime;
        if (timer > 0.7f && timer < 1f && !slow_mo_audio.isPlaying) {
            slow_mo_audio.Play ();
        }
        if(timer > 1f) {
            Time.timeScale = 0.05f;
            swearing_canvas.SetActive(true);
        }

        if (timer > 1.15f)
        {
            BeginFade(25);
        }
        // The thresholds overlap: past 1.2 each frame sets 0.05 then 1.5, and past 2.6 ends at
        // 1.0, so the last matching block wins.
        if (timer > 1.2f)
        {
            Time.timeScale = 1.5f;
            fadeDir = 0;
            alpha = 0;

            Camera1.SetActive(false);
            Camera2.SetActive(true);

        }

        if (timer > 2.6f)
        {
            Time.timeScale = 1.0f;
            PlayerPrefs.SetInt ("carInGame", 0);
          
		}
        Debug.Log("timer: " + timer);
    }
}
