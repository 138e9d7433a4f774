/*
 * Plays background tracks loaded by title from Resources. Whenever the AudioSource stops, Update
 * picks a random track other than the last one, plays it and shows its title again. In the scene
 * at build index 1 the menu list replaces the game list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class music : MonoBehaviour {
	public bool isMenu;
	public AudioClip audioFile;
	private int prevSong;
	private int nextSong;
    public GameObject MusicTitle;
    public Text MusicTitleText;
    private string[] musicNames = new string[7] { "7Nap - Az utolso", "7Nap - Boldog boldogtalan", "7Nap - Paratlan", "7Nap - Regen regen", "7Nap - Rejtelem",
        "Camilla North Jens East - Invisible", "Paris Solemn - IN"  };
    private string[] musicNames_menu = new string[7] { "7Nap - Az utolso", "7Nap - Boldog boldogtalan", "7Nap - Paratlan", "7Nap - Regen regen", "7Nap - Rejtelem",
        "Camilla North Jens East - Invisible", "Paris Solemn - IN"  };
    private bool isReady = true;


	void Awake() {
        if (SceneManager.GetActiveScene().buildIndex == 1)
            musicNames = musicNames_menu;
	}
	
	void changeMusic () {
		// Repeats until the pick differs from the previous one; prevSong starts at 0, so track 0
		// is never the first pick.
		do {
            nextSong = Random.Range(0, musicNames.Length);
		} while(nextSong == prevSong);
		
		prevSong = nextSong;

		if (!isMenu) {
            audioFile = Resources.Load(musicNames[nextSong], typeof(AudioClip)) as AudioClip;
		}
		else {
            audioFile = Resources.Load(musicNames[nextSong], typeof(AudioClip)) as AudioClip;
		}

		GetComponent<AudioSource>().clip = audioFile;
		GetComponent<AudioSource>().Play ();
        MusicTitleText.text = musicNames[nextSong];
        // Deactivating and then reactivating the title object makes its OnEnable handlers run
        // again, even if it was already active.
        MusicTitle.SetActive(false);
        MusicTitle.SetActive(true);
	}

	private void Update() {
		if (!GetComponent<AudioSource>().isPlaying)	
            changeMusic ();
	}
}
