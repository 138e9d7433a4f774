/*
 * Joins or creates a Photon room from settings the menu stored in PlayerPrefs, spawns this
 * client's networked car, and runs the lobby, game-over and restart-vote screens for that room.
 * Start publishes the local player's properties and calls JoinOrCreateRoom; OnJoinedRoom then
 * stores the player's join order as "num", picks a spawn position from it and instantiates the car
 * prefab. The Photon player callbacks keep the three name slots in step with otherPlayers. Game
 * over and restarting go through RPCs on the shared ScenePhotonView, so every client runs the same
 * reward, scoreboard and vote-count code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class NetworkManager : Photon.PunBehaviour
{
    private const string VERSION = "1.0.2";
    /// <summary>
    /// Custom property key for this player's colour; no code in this class reads or writes it.
    /// </summary>
    public const string ColorProp = "pc";

    /// <summary>
    /// Overwritten in Start with the PlayerPrefs "roomName" before joining.
    /// </summary>
    public string roomName = "testRoom";

    public Text joinedPlayersName;
    public GameObject joinedPlayersObj;

    public Transform spawnPoint;
    /// <summary>
    /// Spawn position for this client's car, computed from spawnPoint and the player's join order.
    /// </summary>
    Vector3 posMain;

    /// <summary>
    /// Photon prefab to instantiate for the local car; keeps this value when "carInGame" matches no
    /// case in Start.
    /// </summary>
    string prefabName = "daciaRace";

    bool isRoomVisible;
    /// <summary>
    /// Stays 0 unless the "maxPlayers" pref is 2, 3 or 4.
    /// </summary>
    byte maxPlayerNum;
    public GameObject isReadyObj;

    public GameObject isReadyButton;

    public Text roomNameText;
    public Text yourNameText;
    public Text player2Text;
    public Text player3Text;
    public Text player4Text;

    public GameObject failedToConnect;

    // FOR GAME OVER:
    private static PhotonView ScenePhotonView;
    public GameObject main_UI;
    public GameObject finishedMP_UI;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;
    public Text p1Name;
    public Text p1Car;
    public Text p1Lap;
    public Text p2Name;
    public Text p2Car;
    public Text p2Lap;
    public Text p3Name;
    public Text p3Car;
    public Text p3Lap;
    public Text p4Name;
    public Text p4Car;
    public Text p4Lap;
    public Text win_or_loose;
    public Text reward_text;
    public Text reward_video_text;
    public int reward_money;

    /// <summary>
    /// Snapshot of all objects tagged "Car", taken when the game-over trigger fires.
    /// </summary>
    private GameObject[] cars;

    public GameObject RestartMenu_MP;
    public Button openRestartButton;
    public Text needs_x_more_players;
    private int coolMoney;
    private GameObject coolMoneyAnimated;

    ////////////////////////////

    private void Start()
    {
        isReadyObj.SetActive(true);

        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings(VERSION);
        }

        // Resets the local player's shared state for a new round; "usedCar" is read back by
        // setGameOverUI on every client to name each player's car.
        Hashtable mainProp = new Hashtable()
        {
            {"isReady", false },
            {"mainTime", 0f },
            {"usedCar", PlayerPrefs.GetInt("carInGame") },
            { "flags", 0}
        };
        PhotonNetwork.player.SetCustomProperties(mainProp);

        if (PlayerPrefs.GetInt("isVisible") == 0)
        {
            isRoomVisible = false;
        }
        else
        {
            isRoomVisible = true;
        }

        // Car index to prefab name; the same indices give the display names in setCarName.
        switch (PlayerPrefs.GetInt("carInGame"))
        {
            case 0:
                prefabName = "vftsRace";
                break;
            case 1:
                prefabName = "vgaRace";
                break;
            case 2:
                prefabName = "warnyuRace";
                break;
            case 3:
                prefabName = "melkusRace";
                break;
            case 4:
                prefabName = "gombosRace";
                break;
            case 5:
                prefabName = "rapidRace";
                break;
            case 6:
                prefabName = "zaporoRace";
                break;
            case 7:
                prefabName = "zastaRace";
                break;
            case 8:
                prefabName = "t800rsRace";
                break;
            case 9:
                prefabName = "kTrabiRace";
                break;
            case 10:
                prefabName = "daciaRace";
                break;
            case 11:
                prefabName = "kispokocskaRace";
                break;
            case 12:
                prefabName = "turboDonkeyRace";
                break;
            case 13:
                prefabName = "favoritRace";
                break;
        }

        switch (PlayerPrefs.GetInt("maxPlayers"))
        {
            case 2:
                maxPlayerNum = 2;
                break;
            case 3:
                maxPlayerNum = 3;
                break;
            case 4:
                maxPlayerNum = 4;
                break;
        }

        // Must be set before any RPC, because the game-over and restart methods all call through
        // it.
        ScenePhotonView = GetComponent<PhotonView>();

        PhotonNetwork.sendRate = 15;
        PhotonNetwork.sendRateOnSerialize = 15;

        // Lobby listing and entry follow the menu's visibility toggle.
        RoomOptions ro = new RoomOptions() { maxPlayers = maxPlayerNum, isOpen = true, isVisible = isRoomVisible };

        roomName = PlayerPrefs.GetString("roomName");       
        ro.customRoomProperties = new Hashtable() { { "map", Application.loadedLevel }, { "jelszo", PlayerPrefs.GetString("jelszo") }, { "lapsOrFlags", PlayerPrefs.GetInt("lapsOrFlags") }, { "mode", PlayerPrefs.GetInt("isKergetozo") } };
        // Only these keys appear in the lobby room list, so "jelszo" stays in the room's
        // properties but is left out of the listing.
        ro.customRoomPropertiesForLobby = new string[] { "map", "lapsOrFlags", "mode" };

        PhotonNetwork.JoinOrCreateRoom(roomName, ro, TypedLobby.Default);

        // True only if the client is already in a room as the component starts, for example after
        // restartGameRPC_Classic reloads the scene. It reuses the "num" property set earlier in
        // OnJoinedRoom instead of counting players again.
        if (PhotonNetwork.inRoom)
        {
            int playerNum = (int)PhotonNetwork.player.customProperties["num"];

            // Mode 2 uses child transforms of spawnPoint as start positions; the other modes use
            // fixed offsets from spawnPoint.
            if (PlayerPrefs.GetInt("isKergetozo") != 2)
            {
                posMain = spawnPoint.position;

                // Player 1 keeps spawnPoint; 2 is 6 units along z, 3 is 7 units back along x, 4 is
                // both. For example, player 3 spawns at spawnPoint.position + (-7, 0, 0).
                switch (playerNum)
                {
                    case 2:
                        posMain += new Vector3(0, 0, 6);
                        break;
                    case 3:
                        posMain += new Vector3(-7, 0, 0);
                        break;
                    case 4:
                        posMain += new Vector3(-7, 0, 6);
                        break;
                }
                PhotonNetwork.Instantiate(this.prefabName, posMain, spawnPoint.rotation, 0);
            }
            else
            {
                posMain = spawnPoint.position;
                Transform point = spawnPoint.transform;

                // Players 2 to 4 take children 0 to 2 of spawnPoint, position and rotation; player
                // 1 stays on spawnPoint itself.
                switch (playerNum)
                {
                    case 2:
                        point = spawnPoint.GetChild(0);
                        posMain = point.position;
                        break;
                    case 3:
                        point = spawnPoint.GetChild(1);
                        posMain = point.position;
                        break;
                    case 4:
                        point = spawnPoint.GetChild(2);
                        posMain = point.position;
                        break;
                }

                PhotonNetwork.Instantiate(this.prefabName, posMain, point.rotation, 0);
            }


            isReadyButton.SetActive(true);

            roomNameText.text = PlayerPrefs.GetString("roomName");
            yourNameText.text = PhotonNetwork.player.name;

            showNames();
        }

        // NEEDED FOR GET MP WIN
        coolMoneyAnimated = GameObject.Find("TimerStarter").GetComponent<TimerScript>().coolMoneyAnimated;
    }

    private void OnJoinedRoom()
    {
        // Count includes this client, so the first player in the room gets 1, the second 2, and so
        // on.
        int playerNum = PhotonNetwork.playerList.Length;

        if (PlayerPrefs.GetInt("isKergetozo") != 2)
        {
            posMain = spawnPoint.position;

            switch (playerNum)
            {
                case 2:
                    posMain += new Vector3(0, 0, 6);
                    break;
                case 3:
                    posMain += new Vector3(-7, 0, 0);
                    break;
                case 4:
                    posMain += new Vector3(-7, 0, 6);
                    break;
            }

            // Stored so a later reload of this scene can recover the same spawn slot in Start.
            Hashtable mainProp3 = new Hashtable()
            {
                {"num", PhotonNetwork.playerList.Length }
            };

            PhotonNetwork.player.SetCustomProperties(mainProp3);

            PhotonNetwork.Instantiate(this.prefabName, posMain, spawnPoint.rotation, 0);
        }
        else
        {
            posMain = spawnPoint.position;
            Transform point = spawnPoint.transform;

            switch (playerNum)
            {
                case 2:
                    point = spawnPoint.GetChild(0);
                    posMain = point.position;
                    break;
                case 3:
                    point = spawnPoint.GetChild(1);
                    posMain = point.position;
                    break;
                case 4:
                    point = spawnPoint.GetChild(2);
                    posMain = point.position;
                    break;
            }

            Hashtable mainProp3 = new Hashtable()
            {
                {"num", PhotonNetwork.playerList.Length }
            };

            PhotonNetwork.player.SetCustomProperties(mainProp3);

            PhotonNetwork.Instantiate(this.prefabName, posMain, point.rotation, 0);
        }


        isReadyButton.SetActive(true);

        roomNameText.text = PlayerPrefs.GetString("roomName");
        yourNameText.text = PhotonNetwork.player.name;

        showNames();
    }

    /// <summary>
    /// Fills the player 2, 3 and 4 text slots with the other players' names in otherPlayers order;
    /// a slot with no player keeps its current text.
    /// </summary>
    private void showNames()
    {
        int i = 1;
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if (i <= PhotonNetwork.otherPlayers.Length)
            {
                switch (i)
                {
                    case 1:
                        player2Text.text = player.name;
                        break;
                    case 2:
                        player3Text.text = player.name;
                        break;
                    case 3:
                        player4Text.text = player.name;
                        break;
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Toggling off then on re-enables the notice object so it shows again for each player; the
    /// text ends with the last player in otherPlayers.
    /// </summary>
    private void OnPhotonPlayerConnected()
    {
        foreach (PhotonPlayer photonPlayer in PhotonNetwork.otherPlayers)
        {

            joinedPlayersObj.SetActive(false);
            joinedPlayersObj.SetActive(true);
            Debug.Log(photonPlayer.name + "has joined");
            joinedPlayersName.text = photonPlayer.name + " has joined";

            if ((bool)photonPlayer.customProperties["isReady"])
            {
                Debug.Log("PLAYER IS READY");
            }
            else
            {
                Debug.Log("PLAYER IS NOT READY");
            }
        }

        showNames();
    }

    /// <summary>
    /// Clears all slots first so a departed player's name does not stay visible, then refills them
    /// from the remaining players.
    /// </summary>
    private void OnPhotonPlayerDisconnected()
    {
        player2Text.text = "-";
        player3Text.text = "-";
        player4Text.text = "-";

        showNames();
        Debug.Log("LEFT!!!!!!!!");
    }

    private void OnPhotonJoinRoomFailed()
    {
        failedToConnect.SetActive(true);
    }

    /// <summary>
    /// Publishes readiness to the room through the player properties and hides the ready control.
    /// </summary>
    public void isReadySetter()
    {
        Hashtable mainProp2 = new Hashtable()
        {
            {"isReady", true }
        };
        PhotonNetwork.player.SetCustomProperties(mainProp2);


        isReadyObj.SetActive(false);
    }

    //////////////////////////////////////////////// GAME OVER

    public void gameOver_kergetozo_trigger(int car_id, bool isWinning)
    {
        // Sends the result to every client, including this one, so each decides its own win or
        // loss.
        cars = GameObject.FindGameObjectsWithTag("Car");
        ScenePhotonView.RPC("gameOverMP_kergetozo", PhotonTargets.All, car_id, isWinning);
    }

    [PunRPC]
    public void gameOverMP_kergetozo(int who, bool isWinning)
    {
        Debug.Log("!!!GAME OVER!!! PLAYER " + who.ToString() + " HAS WON!!");

        // Finds this client's car (the one whose PhotonView is local) and reads its object name as
        // a number. The player wins only if isWinning is set and that number differs from who;
        // every other case takes the loss branch.
        if (int.Parse(System.Array.Find(GameObject.FindGameObjectsWithTag("Car"), car => car.GetComponent<PhotonView>().isMine).name) != who && isWinning)
        {
            Debug.Log("KERGETOZO: YOU WIN");

            win_or_loose.text = "WIN";
            // Win pays 4000 money and 3 coolMoney; the loss branch pays 1000 and 1. Both are added
            // to the totals saved in PlayerPrefs.
            reward_money = 4000;

            coolMoney = 3;
            PlayerPrefs.SetInt("coolMoney", PlayerPrefs.GetInt("coolMoney") + coolMoney);
            PlayerPrefs.SetInt("mainMoney", PlayerPrefs.GetInt("mainMoney") + reward_money);

            coolMoneyAnimated.GetComponentInChildren<Text>().text = "+" + coolMoney.ToString();
            StartCoroutine(activateCoolMoneyAnim());
        }
        else
        {
            Debug.Log("KERGETOZO: YOU LOOSE");

            win_or_loose.text = "L00SE";
            reward_money = 1000;

            coolMoney = 1;
            PlayerPrefs.SetInt("coolMoney", PlayerPrefs.GetInt("coolMoney") + coolMoney);
            PlayerPrefs.SetInt("mainMoney", PlayerPrefs.GetInt("mainMoney") + reward_money);

            coolMoneyAnimated.GetComponentInChildren<Text>().text = "+" + coolMoney.ToString();
            StartCoroutine(activateCoolMoneyAnim());
        }

        reward_video_text.text = "get +" + reward_money.ToString() + " $";
        reward_text.text = "Reward: " + reward_money.ToString() + " $";

        setGameOverUI();
    }

    string[] userName = new string[4];
    int[] usedCar = new int[4];

    public void setGameOverUI()
    {
        int i = 0;

        // Arrays follow playerList order, so slot 0 is the first entry there, not necessarily this
        // client.
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            userName[i] = player.name;
            usedCar[i] = (int)player.customProperties["usedCar"];

            i++;
        }

        p1Name.text = userName[0];
        setCarName(usedCar[0]);
        p1Car.text = setCarName(usedCar[0]);

        // Scoreboard rows 2 to 4 are activated only when that many players are in the room.
        if (PhotonNetwork.playerList.Length >= 2)
        {
            player2.SetActive(true);
            p2Name.text = userName[1];
            p2Car.text = setCarName(usedCar[1]);
        }

        if (PhotonNetwork.playerList.Length >= 3)
        {
            player3.SetActive(true);
            p3Name.text = userName[2];
            p3Car.text = setCarName(usedCar[2]);
        }

        if (PhotonNetwork.playerList.Length >= 4)
        {
            player4.SetActive(true);
            p4Name.text = userName[3];
            p4Car.text = setCarName(usedCar[3]);
        }

        // setting the canvases
        if (GameObject.Find("UI") != null)
        {
            GameObject.Find("UI").SetActive(false);
        }

        main_UI.SetActive(false);
        finishedMP_UI.SetActive(true);
    }

    /// <summary>
    /// Display name for a car index; an index outside 0 to 13 gives an empty string.
    /// </summary>
    private string setCarName(int car)
    {
        string _carName = string.Empty;

        switch (car)
        {
            case 0:
                _carName = "VFTS";
                break;
            case 1:
                _carName = "VOLGA";
                break;
            case 2:
                _carName = "WARNYU";
                break;
            case 3:
                _carName = "RS1000";
                break;
            case 4:
                _carName = "GOMBOS";
                break;
            case 5:
                _carName = "RAPID";
                break;
            case 6:
                _carName = "ZAPI";
                break;
            case 7:
                _carName = "ZASTA";
                break;
            case 8:
                _carName = "800RS";
                break;
            case 9:
                _carName = "KOMBITRABI";
                break;
            case 10:
                _carName = "DACIA";
                break;
            case 11:
                _carName = "KISPOLAK";
                break;
            case 12:
                _carName = "TURBO DONKEY";
                break;
            case 13:
                _carName = "FAVORIT";
                break;
        }

        return _carName;
    }

    /// <summary>
    /// The restart button is disabled while the vote menu is open and enabled again by
    /// resrartGameNO.
    /// </summary>
    public void openRestartMenu()
    {
        RestartMenu_MP.SetActive(true);
        openRestartButton.enabled = false;
    }

    public void resrartGameNO()
    {
        RestartMenu_MP.SetActive(false);
        openRestartButton.enabled = true;
    }

    bool isVotedYes; // csak egyszer szavazhat igent az, aki rányom
    /// <summary>
    /// Guards so this client adds at most one vote to every client's wantsRestart count.
    /// </summary>
    public void resrartGameYES()
    {
        if (!isVotedYes)
        {
            isVotedYes = true;
            ScenePhotonView.RPC("restartPurpose_RPC_Classic", PhotonTargets.All, null);
        }
        else
        {
            //do nothing
        }
    }

    /// <summary>
    /// Number of yes votes this client has received through restartPurpose_RPC_Classic, its own
    /// included.
    /// </summary>
    int wantsRestart;

    /// <summary>
    /// Runs on every client for each yes vote, so all clients show the same vote message.
    /// </summary>
    [PunRPC]
    private void restartPurpose_RPC_Classic()
    {
        wantsRestart++;

        if (wantsRestart == 1)
        {
            needs_x_more_players.text = "need 1 more player's vote";
        }

        if (wantsRestart == 2)
        {
            needs_x_more_players.text = "restarting...";
        }

        // Two votes start the restart whatever the room size, and only the master client sends the
        // restart RPC, so it goes out from one client.
        if (wantsRestart >= 2 && PhotonNetwork.isMasterClient)
        {
            ScenePhotonView.RPC("restartGameRPC_Classic", PhotonTargets.All, null);
        }

    }

    [PunRPC]
    private void restartGameRPC_Classic()
    {
        // Holds for any client in a room.
        if (PhotonNetwork.isNonMasterClientInRoom || PhotonNetwork.isMasterClient)
        {
            int scene_id = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

            // Removes this player's networked objects before reloading, so Start or OnJoinedRoom
            // in the reloaded scene spawns the car again from scratch.
            PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player.ID);
            PhotonNetwork.LoadLevel(scene_id);
        }
    }



    /// <summary>
    /// Shows the coolMoney reward animation 5 seconds after the game-over result.
    /// </summary>
    IEnumerator activateCoolMoneyAnim()
    {
        yield return new WaitForSeconds(5f);
        coolMoneyAnimated.SetActive(true);
    }
}
