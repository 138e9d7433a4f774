/*
 * Plays a rewind clip while the saved "isTimeBack" flag is non-zero and silences all other audio
 * through AudioListener.volume. The clip's own source ignores listener volume, so it can still be
 * heard. When the flag is zero again, the clip stops and full volume comes back.
 */
using UnityEngine;
public class RewindSound : MonoBehaviour
{
    public AudioClip rewindSound;

    private float vol = 1.0f;

    private void Start()
    {
        gameObject.AddComponent<AudioSource>();
        GetComponent<AudioSource>().playOnAwake = true;
        GetComponent<AudioSource>().ignoreListenerVolume = true;
        GetComponent<AudioSource>().clip = rewindSound;
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().volume = 1;
    }

    private void Update()
    {
        if (PlayerPrefs.GetInt("isTimeBack") == 0)
        {
            GetComponent<AudioSource>().Stop();
            AudioListener.volume = 1.0f;
        }
        else
        {
            // The clip is not restarted while it is playing; if it ends while the flag is still
            // set, it starts again on the next frame.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
                AudioListener.volume = 0.0f;
            }
        }
    }
}
