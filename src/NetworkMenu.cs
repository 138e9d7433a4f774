/*
 * Runs the multiplayer menu: it connects to Photon, shows connection and room-list status, and
 * stores the chosen room settings in PlayerPrefs. CreateORJoinButton loads scene 2, where those
 * prefs ("roomName", "jelszo", "isVisible", "maxPlayers", "lapsOrFlags", "isKergetozo", "toLoad")
 * are read when the room is joined or created. OnEnable resets the mode and password and fills
 * every setting's button from saved prefs. OnGUI is polled by Unity and switches between the
 * connecting, lobby-status and loading views by connection state. The button handlers cycle their
 * values through fixed ranges and keep the button text and colour in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NetworkMenu : Photon.MonoBehaviour
{
    /// <summary>
    /// Set by the Photon failure callback and checked in ConnectGUI to show the failure panel.
    /// </summary>
    bool photonConnectionFailed = false;

    /// <summary>
    /// Sum of players over all listed rooms, rebuilt on each room-list update.
    /// </summary>
    int totalPlayers;

    public Text playersName;
    public GameObject RoomInputField;

    public Text sumPlayer;
    public Text roomSum;

    public GameObject noGamesRunning;

    public GameObject MaxPlayersBut;
    public GameObject mapsBut;
    public Text MaxPlayersText;

    public GameObject isVisibleBut;
    public Text isVisibleText;

    public GameObject connectingMenu;
    public GameObject ifConnectionFails;
    public Text mapName;
    public Text LapsOrFlagsText;

    public GameObject LapsOrFlagsButton;
    public Text LapsOrFlagsButtonText;

    public GameObject CreateRoomMenu;
    public GameObject JoinRoomMenu;

    List<GameObject> serverList;

    /// <summary>
    /// Held here while typing; written to PlayerPrefs only in CreateORJoinButton.
    /// </summary>
    private string roomName = string.Empty;

    private string gameVersion = "1.0.2";
    private int lapsOrFlagsInt = 1;   // mindig laps-re állítjuk, de mivel kergetőzések esetén itt még nem tudjuk, hogy mód lesz fent, ezért itt nem ez lesz megadva

    public Text modeText;

    public GameObject mp_friends_list;

    private Color colorGreen = new Color(0f, 1f, 0f, 0.388f);
    private Color colorRed = new Color(1f, 0f, 0f, 0.388f);
    /// <summary>
    /// Dim colour for buttons disabled by a mode.
    /// </summary>
    private Color colorGrey = new Color(0f, 0.3f, 0f, 0.388f);

    void OnEnable()
    {
        // Clears any password left from an earlier visit before the menu is used again.
        PlayerPrefs.SetString("jelszo", string.Empty);
        PhotonNetwork.sendRate = 30;
        PhotonNetwork.sendRateOnSerialize = 30;

        // KERGETOZO
        PlayerPrefs.SetInt("isKergetozo", 0);

        //LAPS OR FLAGS
        PlayerPrefs.SetInt("lapsOrFlags", lapsOrFlagsInt);
        LapsOrFlagsButtonText.text = lapsOrFlagsInt.ToString();

        // auto room name
        roomName = "ICR" + UnityEngine.Random.Range(1, 99999);
        PlayerPrefs.SetString("roomName", roomName);
        RoomInputField.GetComponent<InputField>().text = roomName;

        playersName.text = PlayerPrefs.GetString("playerName");
        PhotonNetwork.playerName = PlayerPrefs.GetString("playerName");

        // Values other than 0 or 1 leave the button unchanged.
        if (PlayerPrefs.GetInt("isVisible") == 1)
        {
            isVisibleBut.GetComponent<Image>().color = colorGreen;
            isVisibleText.text = "YES";
        }
        else if (PlayerPrefs.GetInt("isVisible") == 0)
        {
            PlayerPrefs.SetInt("isVisible", 0);
            isVisibleBut.GetComponent<Image>().color = colorRed;
            isVisibleText.text = "NO";
        }

        MaxPlayersBut.GetComponent<Image>().color = colorGreen;
        // Only 2, 3 or 4 update the text; other saved values leave it as is.
        if (PlayerPrefs.GetInt("maxPlayers") == 2)
        {
            MaxPlayersText.text = "2";
        }
        else if (PlayerPrefs.GetInt("maxPlayers") == 3)
        {
            MaxPlayersText.text = "3";
        }
        else if (PlayerPrefs.GetInt("maxPlayers") == 4)
        {
            MaxPlayersText.text = "4";
        }

        // "toLoad" holds the scene index of the map; any value outside 3 to 8 is reset to 3 here.
        switch (PlayerPrefs.GetInt("toLoad"))
        {
            case 3:
                mapName.text = "SwearMaster";
                break;
            case 4:
                mapName.text = "Hillclimb";
                break;
            case 5:
                mapName.text = "GulasRing";
                break;
            case 6:
                mapName.text = "HastaLaRing";
                break;
            case 7:
                mapName.text = "ChocolateRign";
                break;
            case 8:
                mapName.text = "BierRaceTrack";
                break;

            default:
                PlayerPrefs.SetInt("toLoad", 3);
                mapName.text = "SwearMaster";
                break;
        }

        GetComponent<setColorMPMenu>().enabled = true;
    }

    void OnDisable()
    {
        GetComponent<setColorMPMenu>().enabled = false;
    }

    /// <summary>
    /// Called by Unity for GUI events, so the view is chosen again each time from the current
    /// connection state.
    /// </summary>
    private void OnGUI()
    {
        if (!PhotonNetwork.connected)
        {
            ConnectGUI();
        }
        else if (PhotonNetwork.room != null)
        {
            ifConnectionFails.SetActive(false);
            connectingMenu.SetActive(false);

            GameGUI();
        }

        else
        {
            ifConnectionFails.SetActive(false);
            connectingMenu.SetActive(false);

            MainGUI();
        }

        if (PhotonNetwork.connected)
        {
            mp_friends_list.SetActive(true);
        }

        Debug.Log("PhotonNetwork.connected: " + PhotonNetwork.connected);
    }

    private void GameGUI()
    {
        // Centres a 140 by 25 label and shows the streaming progress of level 2 as a whole
        // percent, for example 0.5 gives "Loading: 50%".
        GUI.Label(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 12, 140, 25), "Loading: " + (int)(Application.GetStreamProgressForLevel(2) * 100) + "%");
    }

    /// <summary>
    /// Photon callback; totals players across the listed rooms for MainGUI and shows the empty-list
    /// panel when there are no rooms.
    /// </summary>
    private void OnReceivedRoomListUpdate()
    {
        totalPlayers = 0;

        RoomInfo[] rooms = PhotonNetwork.GetRoomList();

        foreach (RoomInfo r in rooms)
        {
            totalPlayers += r.playerCount;
        }

        if (rooms.Length == 0)
        {
            noGamesRunning.SetActive(true);
        }
        else
        {
            noGamesRunning.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the player and room counts into the lobby texts; the room count comes from the
    /// current room list.
    /// </summary>
    private void MainGUI()
    {
        if (!PhotonNetwork.connected)
        {
            GUILayout.Label("Connecting...");
            connectingMenu.SetActive(true);
            return;
        }

        sumPlayer.text = "Players:\t\t" + totalPlayers.ToString();

        roomSum.text = "Rooms:\t\t\t" + PhotonNetwork.GetRoomList().Length.ToString();

    }

    private void ConnectGUI()
    {

        connectingMenu.SetActive(true);

        if (photonConnectionFailed == true)
        {
            ifConnectionFails.SetActive(true);
        }
    }

    private void OnFailedToConnectToPhoton()
    {
        photonConnectionFailed = true;
    }

    public void ConnectToServer()
    {
        if (PlayerPrefs.GetInt("isMultiPlayer") == 1)
        {
            // Skips the call while a connection exists or is already being made.
            if (!PhotonNetwork.connected && !PhotonNetwork.connecting)
            {
                PhotonNetwork.ConnectUsingSettings(gameVersion);
            }
        }
    }

    public void Cancel()
    {

        ifConnectionFails.SetActive(false);
        connectingMenu.SetActive(false);
        PhotonNetwork.Disconnect();
    }

    public void NameInput(string MPname)
    {
        PhotonNetwork.playerName = MPname;
        // Names longer than 13 characters are cut to the first 13, and the shortened name is what
        // gets saved and shown.
        if (MPname.Length > 13)
        {
            PhotonNetwork.playerName = MPname.Substring(0, 13);
        }
        PlayerPrefs.SetString("playerName", PhotonNetwork.playerName);
        playersName.text = PhotonNetwork.playerName;
    }

    public void RoomInput(string roomNameIn)
    {
        roomName = roomNameIn;
    }

    public void PasswordInput(string jelszo)
    {
        PlayerPrefs.SetString("jelszo", jelszo);
    }

    public void CreateORJoinButton()
    {
        // "isToMenu" is set to 0 here before loading scene 2.
        PlayerPrefs.SetString("roomName", roomName);
        PlayerPrefs.SetInt("isToMenu", 0);
        SceneManager.LoadSceneAsync(2);  // most minden menüt a 2-es számú scene itt van lejátszva
    }

    public void isVisibleButton()
    {
        // Toggles between 0 and 1; other saved values are left unchanged.
        if (PlayerPrefs.GetInt("isVisible") == 0)
        {
            PlayerPrefs.SetInt("isVisible", 1);
            isVisibleBut.GetComponent<Image>().color = colorGreen;
            isVisibleText.text = "YES";
        }
        else if (PlayerPrefs.GetInt("isVisible") == 1)
        {
            PlayerPrefs.SetInt("isVisible", 0);
            isVisibleBut.GetComponent<Image>().color = colorRed;
            isVisibleText.text = "NO";
        }
    }

    public void lapsOrFlagsButtonAction()
    {
        // kergetőzőben is lapsOrFlags mást ad vissza, mint klasszikus race          
        if (whichMode == 2)  // kergetőző 2-es mód
        {
            lapsOrFlagsInt++;
            if (lapsOrFlagsInt >= 7)
            {
                lapsOrFlagsInt = 3;
            }
        }
        else  // klasszikus race
        {
            lapsOrFlagsInt++;
            if (lapsOrFlagsInt >= 3)
            {
                lapsOrFlagsInt = 1;
            }
        }

        LapsOrFlagsButtonText.text = lapsOrFlagsInt.ToString();
        PlayerPrefs.SetInt("lapsOrFlags", lapsOrFlagsInt);
    }

    public void maxPlayerSetting()
    {
        // Cycles 2, 3, 4, 2; other saved values are left unchanged.
        if (PlayerPrefs.GetInt("maxPlayers") == 2)
        {
            PlayerPrefs.SetInt("maxPlayers", 3);
            MaxPlayersText.text = "3";
        }
        else if (PlayerPrefs.GetInt("maxPlayers") == 3)
        {
            PlayerPrefs.SetInt("maxPlayers", 4);
            MaxPlayersText.text = "4";
        }
        else if (PlayerPrefs.GetInt("maxPlayers") == 4)
        {
            PlayerPrefs.SetInt("maxPlayers", 2);
            MaxPlayersText.text = "2";
        }
    }

    public void MapSetting() // map: itt a scene-index-ük valos szamot mutatnak, igy azonnal latom, h melyik map-nek a sceneje kerul bele
    {
        // Cycles the map scene index 3 to 8 and wraps to 3; index 9 from mode 2 matches no case,
        // so nothing changes.
        switch (PlayerPrefs.GetInt("toLoad"))
        {
            case 3:
                PlayerPrefs.SetInt("toLoad", 4);
                mapName.text = "Hillclimb";
                break;
            case 4:
                PlayerPrefs.SetInt("toLoad", 5);
                mapName.text = "GulasRing";
                break;
            case 5:
                PlayerPrefs.SetInt("toLoad", 6);
                mapName.text = "HastaLaRing";
                break;
            case 6:
                PlayerPrefs.SetInt("toLoad", 7);
                mapName.text = "ChocolateRign";
                break;
            case 7:
                PlayerPrefs.SetInt("toLoad", 8);
                mapName.text = "BierRaceTrack";
                break;
            case 8:
                PlayerPrefs.SetInt("toLoad", 3);
                mapName.text = "SwearMaster";
                break;
        }
    }

    /// <summary>
    /// 0 is classic race, 1 is Tiggy, 2 is capture the flag; matches the "isKergetozo" value each
    /// case writes.
    /// </summary>
    int whichMode = 0;

    public void ModeSetting()
    {
        // Each press advances one mode; a third press lands in default and returns to 0.
        whichMode = whichMode + 1;
        switch (whichMode)
        {
            // Tiggy forces two players and locks the player-count and laps buttons; lapsOrFlagsInt
            // keeps its earlier value.
            case 1:
                modeText.text = "Tiggy";

                MaxPlayersBut.GetComponent<Button>().enabled = false;
                MaxPlayersBut.GetComponent<Image>().color = new Color(0f, 0.3f, 0f, 0.388f);
                PlayerPrefs.SetInt("maxPlayers", 2);
                PlayerPrefs.SetInt("isKergetozo", 1);
                MaxPlayersText.text = "2";

                LapsOrFlagsButton.GetComponent<Button>().enabled = false;
                LapsOrFlagsButton.GetComponent<Image>().color = colorGrey;
                break;
            // Capture the flag fixes the map to scene 9 and locks the map button; flags start at
            // 3, inside the range lapsOrFlagsButtonAction cycles for this mode.
            case 2:
                modeText.fontSize = 20;

                MaxPlayersBut.GetComponent<Button>().enabled = true;
                mapsBut.GetComponent<Button>().enabled = false;
                mapsBut.GetComponent<Image>().color = new Color(0f, 0.3f, 0f, 0.388f);
                MaxPlayersBut.GetComponent<Image>().color = new Color(0f, 1f, 0f, 0.388f);
                PlayerPrefs.SetInt("toLoad", 9);//chernobil
                PlayerPrefs.SetInt("isKergetozo", 2);
                mapName.text = "Chernobil";

                modeText.text = "Capture the flag";

                LapsOrFlagsButton.GetComponent<Button>().enabled = true;
                LapsOrFlagsButton.GetComponent<Image>().color = colorGreen;
                LapsOrFlagsText.text = "Flags:";
                lapsOrFlagsInt = 3;
                LapsOrFlagsButtonText.text = lapsOrFlagsInt.ToString();

                break;
            // Restores classic race with map 3, unlocks the map and laps buttons and starts at 1
            // lap.
            default:
                mapsBut.GetComponent<Button>().enabled = true;
                mapsBut.GetComponent<Image>().color = colorGreen;

                modeText.text = "Classic Race";
                PlayerPrefs.SetInt("toLoad", 3);
                PlayerPrefs.SetInt("isKergetozo", 0);
                mapName.text = "SwearMaster";
                whichMode = 0;
                modeText.fontSize = 28;

                LapsOrFlagsButton.GetComponent<Button>().enabled = true;
                LapsOrFlagsButton.GetComponent<Image>().color = colorGreen;
                LapsOrFlagsText.text = "Laps:";
                lapsOrFlagsInt = 1;
                LapsOrFlagsButtonText.text = lapsOrFlagsInt.ToString();

                break;
        }

        // Saved for every mode, so the count in PlayerPrefs always matches the button after a mode
        // change.
        PlayerPrefs.SetInt("lapsOrFlags", lapsOrFlagsInt);
    }

    public void openCreateRoomMenu()
    {
        CreateRoomMenu.SetActive(true);
    }

    public void openJoinRoomMenu()
    {
        JoinRoomMenu.SetActive(true);
    }

    public void closeCreateAndJoinMenu()
    {
        CreateRoomMenu.SetActive(false);
        JoinRoomMenu.SetActive(false);
    }
}
