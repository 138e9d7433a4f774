/*
 * Runs a networked capture-the-flag round over Photon, where one entry of flags is active at a
 * time. CTF_Flag triggers call changeFlag, flagHasReturned_trigger or dontHaveTheFlag on the local
 * client. Those methods choose the next flag and broadcast RPCs that every client applies to the
 * shared state: the active flag, whoGotTheFlag_ID and the car HUD markers. Each return raises
 * per-player counts and the returner's "flags" custom property. When the returner reaches the
 * "lapsOrFlags" target, gameOverMP is broadcast, which pays rewards, builds the results screen
 * from every player's properties and reports to the leaderboard. Start must run before any method
 * that sends, because it caches the static PhotonView used by every RPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class CTF_AllFlag : Photon.PunBehaviour
{
	/// <summary>
	/// PlayerPrefs key that accumulates this client's returned flags across rounds; it is also the
	/// ID passed to ReportScoreInt.
	/// </summary>
	public string leaderboard_id;

	/// <summary>
	/// Candidate flags; changeFlagRPC leaves at most one active, chosen by the index it receives.
	/// </summary>
	public GameObject[] flags;

	/// <summary>
	/// Static, so every instance sends through the view that Start cached.
	/// </summary>
	private static PhotonView ScenePhotonView;

	public GameObject[] cars;

	/// <summary>
	/// car_1_flags to car_4_flags count returns by player ID 1 to 4 in flagHasReturned; a returner
	/// with any other ID is not counted here.
	/// </summary>
	public int car_1_flags;

	public int car_2_flags;

	public int car_3_flags;

	public int car_4_flags;

	/// <summary>
	/// Returns made by this client only; it drives flags_text, the "flags" property, the game-over
	/// check and the leaderboard total.
	/// </summary>
	private int self_car_flags;

	/// <summary>
	/// Photon player ID of the current carrier, or 0 when nobody holds the flag; CTF_Flag reads it
	/// to choose between pickup and return.
	/// </summary>
	public int whoGotTheFlag_ID;

	public GameObject message_text_obj;

	private Text message_text;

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

	public Text flags_text;

	public int reward_money;

	public GameObject CTF_Flag;

	public GameObject RestartMenu_MP;

	public Button openRestartButton;

	public Text needs_x_more_players;

	private LeaderboardScript leaderboard;

	private int coolMoney;

	private GameObject coolMoneyAnimated;

	[SerializeField]
	private AudioSource flag_picked_up_sound;

	/// <summary>
	/// Counts changeFlagRPC calls applied on this client; its parity picks the flag material.
	/// </summary>
	private int flag_counter;

	public Material flag_mat_1;

	public Material flag_mat_2;

	/// <summary>
	/// Restart votes received by this client through restartPurpose_RPC.
	/// </summary>
	private int wantsRestart;

	private bool isVotedYes;

	private Color colorRed = new Color(1f, 0f, 0f, 1f);

	private Color colorGreen = new Color(0f, 1f, 0f, 1f);

	private Color colorYellow = new Color(1f, 1f, 0f, 1f);

	/// <summary>
	/// One slot per player, filled in playerList order by setGameOverUI; each array is sized 4.
	/// </summary>
	private string[] userName = new string[4];

	private int[] usedCar = new int[4];

	private int[] flagsByPlayers = new int[4];

	/// <summary>
	/// Cooldown in seconds on flag steals; Update runs it down, and whoHasTheFlagFromOpponent only
	/// acts once it reaches zero, then sets it back to 1.
	/// </summary>
	private float timeLeft = 1f;

	/// <summary>
	/// Counts other players whose "isReady" property is true; if all of them are ready and there
	/// are at least two, every flag is switched off.
	/// </summary>
	private void OnJoinedRoom()
	{
		int num = 0;
		foreach (PhotonPlayer photonPlayer in PhotonNetwork.otherPlayers)
		{
			Debug.Log("PhotonNetwork.otherPlayers FOREACH");
			if ((bool)photonPlayer.customProperties["isReady"])
			{
				num++;
				Debug.Log("READY_TMP: " + num.ToString());
			}
		}
		Debug.Log("READY_TMP IF == OTHERPLAYERS LENGTH");
		Debug.Log("PhotonNetwork.otherPlayers.Length: " + PhotonNetwork.otherPlayers.Length.ToString());
		if (num == PhotonNetwork.otherPlayers.Length && num > 1)
		{
			Debug.Log("READY IF IN");
			for (int i = 0; i < this.flags.Length; i++)
			{
				Debug.Log("SWITCHING OF FLAGS");
				this.flags[i].SetActive(false);
			}
		}
	}

	private void Start()
	{
		CTF_AllFlag.ScenePhotonView = base.GetComponent<PhotonView>();
		this.message_text = this.message_text_obj.GetComponentInChildren<Text>();
		this.coolMoneyAnimated = GameObject.Find("TimerStarter").GetComponent<TimerScript>().coolMoneyAnimated;
	}

	/// <summary>
	/// Redraws a random index until it differs from actual_flag. For example, with 3 flags and
	/// actual_flag 1, a draw of 1 repeats until 0 or 2 comes up. A player_id of 0 broadcasts "no
	/// carrier" and skips the local pickup message and sound.
	/// </summary>
	public void changeFlag(int actual_flag, int player_id)
	{
		int num;
		for (;;)
		{
			num = UnityEngine.Random.Range(0, this.flags.Length);
			Debug.Log("FLAG, activated: " + num.ToString());
			if (num != actual_flag)
			{
				break;
			}
		}
		CTF_AllFlag.ScenePhotonView.RPC("changeFlagRPC", PhotonTargets.All, new object[]
		{
			num
		});
		CTF_AllFlag.ScenePhotonView.RPC("whoHasTheFlag", PhotonTargets.All, new object[]
		{
			player_id
		});
		Debug.Log("PunRPC: changeFlagRPC sent: " + num.ToString());
		Debug.Log("PunRPC: whoHasTheFlag sent: " + player_id.ToString());
		if (player_id != 0)
		{
			this.writeMessage("Y0u picked up the flag", this.colorYellow);
			this.flag_picked_up_sound.Play();
		}
	}

	/// <summary>
	/// Passing 0 to changeFlag moves the flag and clears the carrier on all clients; the returner's
	/// ID then goes out separately for scoring.
	/// </summary>
	public void flagHasReturned_trigger(int actual_flag, int player_id)
	{
		this.changeFlag(actual_flag, 0);
		CTF_AllFlag.ScenePhotonView.RPC("flagHasReturned", PhotonTargets.All, new object[]
		{
			player_id
		});
		this.writeMessage("Y0u br0ught back the flag", this.colorGreen);
	}

	public void dontHaveTheFlag()
	{
		this.writeMessage("Y0u d0n't have the flag", this.colorRed);
	}

	/// <summary>
	/// Forwards a steal only when the contacted player is the carrier as known on this client.
	/// </summary>
	public void gotFlagFromOpponent(int contacted_id, int new_id)
	{
		if (contacted_id == this.whoGotTheFlag_ID)
		{
			CTF_AllFlag.ScenePhotonView.RPC("whoHasTheFlagFromOpponent", PhotonTargets.All, new object[]
			{
				new_id,
				contacted_id
			});
		}
	}

	private void Update()
	{
		if (this.timeLeft > 0f)
		{
			this.timeLeft -= Time.deltaTime;
		}
	}

	[PunRPC]
	public void changeFlagRPC(int flag)
	{
		if (flag < 0 || flag >= this.flags.Length)
		{
			return;
		}
		for (int i = 0; i < this.flags.Length; i++)
		{
			this.flags[i].SetActive(false);
		}
		this.flags[flag].SetActive(true);
		Debug.Log("PunRPC: " + flag.ToString());
		this.flag_counter++;
		// Renderer.materials returns a copy, so the edited array is assigned back at the end.
		Material[] materials = this.flags[flag].GetComponent<Renderer>().materials;
		// Odd counts use flag_mat_2 and even counts use flag_mat_1. For example, the first change
		// after load shows flag_mat_2 and the next shows flag_mat_1.
		if (this.flag_counter % 2 != 0)
		{
			materials[0] = this.flag_mat_2;
			Debug.Log("FINISH FLAG");
		}
		else
		{
			materials[0] = this.flag_mat_1;
			Debug.Log("BEGIN FLAG");
		}
		this.flags[flag].GetComponent<Renderer>().materials = materials;
	}

	[PunRPC]
	public void whoHasTheFlag(int id)
	{
		// Cars are looked up again because players may have joined or left since the last lookup.
		this.cars = GameObject.FindGameObjectsWithTag("Car");
		this.whoGotTheFlag_ID = id;
		if (PhotonNetwork.player.ID == this.whoGotTheFlag_ID)
		{
			this.CTF_Flag.SetActive(true);
			// The carrier's own marker is hidden; the loop below keeps it hidden on this client's car.
			this.cars[0].GetComponent<bl_HudManager>().enabled = false;
		}
		else
		{
			this.CTF_Flag.SetActive(false);
		}
		for (int i = 0; i < this.cars.Length; i++)
		{
			// Only the carrier's car keeps its HUD marker on, so everyone else can see who holds
			// the flag.
			int id2 = this.cars[i].GetComponent<PhotonView>().owner.ID;
			if (id2 == id && id2 != PhotonNetwork.player.ID)
			{
				this.cars[i].GetComponent<bl_HudManager>().enabled = true;
			}
			else
			{
				this.cars[i].GetComponent<bl_HudManager>().enabled = false;
			}
		}
	}

	[PunRPC]
	public void whoHasTheFlagFromOpponent(int newID, int contactedID)
	{
		// Steals arriving within a second of the last accepted one are dropped on this client.
		if (this.timeLeft <= 0f)
		{
			this.cars = GameObject.FindGameObjectsWithTag("Car");
			if (PhotonNetwork.player.ID == contactedID)
			{
				this.writeMessage("Y0u l0st the flag", this.colorRed);
				this.CTF_Flag.SetActive(false);
			}
			else if (PhotonNetwork.player.ID == newID)
			{
				this.writeMessage("Y0u g0t the flag", this.colorGreen);
				this.CTF_Flag.SetActive(true);
				this.cars[0].GetComponent<bl_HudManager>().enabled = false;
			}
			// Every client records the new carrier, even when it was neither party to the steal.
			this.whoGotTheFlag_ID = newID;
			for (int i = 0; i < this.cars.Length; i++)
			{
				int id = this.cars[i].GetComponent<PhotonView>().owner.ID;
				if (id == newID && id != PhotonNetwork.player.ID)
				{
					this.cars[i].GetComponent<bl_HudManager>().enabled = true;
				}
				else
				{
					this.cars[i].GetComponent<bl_HudManager>().enabled = false;
				}
			}
			this.timeLeft = 1f;
		}
	}

	[PunRPC]
	public void flagHasReturned(int by_whom_id)
	{
		// Only the returning client raises its own count, shows it as "count/target" (for example
		// 2/5), and publishes it as the "flags" property that setGameOverUI reads.
		this.cars = GameObject.FindGameObjectsWithTag("Car");
		int num = PhotonNetwork.player.ID;
		if (num == by_whom_id)
		{
			this.self_car_flags++;
			Text text = this.flags_text;
			string str = this.self_car_flags.ToString();
			string str2 = "/";
			ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable
			{
				{
					"flags",
					this.self_car_flags
				}
			};
			int @int = PlayerPrefs.GetInt("lapsOrFlags");
			text.text = str + str2 + @int.ToString();
			PhotonNetwork.player.SetCustomProperties(customProperties, null, false);
		}
		switch (by_whom_id)
		{
		case 1:
			this.car_1_flags++;
			break;
		case 2:
			this.car_2_flags++;
			break;
		case 3:
			this.car_3_flags++;
			break;
		case 4:
			this.car_4_flags++;
			break;
		}
		// otherPlayers excludes the local player, so the returner sees no line here; it got its
		// own message from flagHasReturned_trigger.
		foreach (PhotonPlayer photonPlayer in PhotonNetwork.otherPlayers)
		{
			if (photonPlayer.ID == by_whom_id)
			{
				this.writeMessage("Flag has been Returned by " + photonPlayer.name, this.colorYellow);
			}
		}
		// Runs on every client for every return. On the returner it fires when its count first
		// equals the target, such as on the third return for a target of 3.
		if (this.self_car_flags == PlayerPrefs.GetInt("lapsOrFlags"))
		{
			CTF_AllFlag.ScenePhotonView.RPC("gameOverMP", PhotonTargets.All, new object[]
			{
				by_whom_id
			});
		}
	}

	/// <summary>
	/// Opening the vote menu disables its button until the player answers No.
	/// </summary>
	public void openRestartMenu()
	{
		this.RestartMenu_MP.SetActive(true);
		this.openRestartButton.enabled = false;
	}

	public void resrartGameNO()
	{
		this.RestartMenu_MP.SetActive(false);
		this.openRestartButton.enabled = true;
	}

	/// <summary>
	/// isVotedYes keeps this client from casting more than one vote.
	/// </summary>
	public void resrartGameYES()
	{
		if (!this.isVotedYes)
		{
			this.isVotedYes = true;
			CTF_AllFlag.ScenePhotonView.RPC("restartPurpose_RPC", PhotonTargets.All, null);
		}
	}

	/// <summary>
	/// Every client counts the votes and updates the prompt, so all screens show the same progress.
	/// </summary>
	[PunRPC]
	private void restartPurpose_RPC()
	{
		this.wantsRestart++;
		if (this.wantsRestart == 1)
		{
			this.needs_x_more_players.text = "need 1 more player's vote";
		}
		if (this.wantsRestart == 2)
		{
			this.needs_x_more_players.text = "restarting...";
		}
		// Only the master client sends the restart once the count reaches two, so each client reloads once.
		if (this.wantsRestart >= 2 && PhotonNetwork.isMasterClient)
		{
			CTF_AllFlag.ScenePhotonView.RPC("restartGameRPC", PhotonTargets.All, null);
		}
	}

	/// <summary>
	/// Sends the reload straight away, without going through the vote count.
	/// </summary>
	public void restartGameRPC_trigger()
	{
		CTF_AllFlag.ScenePhotonView.RPC("restartGameRPC", PhotonTargets.All, null);
	}

	[PunRPC]
	private void restartGameRPC()
	{
		// Together the two flags are true for any client in a room, master or not.
		if (PhotonNetwork.isNonMasterClientInRoom || PhotonNetwork.isMasterClient)
		{
			int buildIndex = SceneManager.GetActiveScene().buildIndex;
			// Removes this player's networked objects before reloading the current scene by build
			// index.
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player.ID);
			PhotonNetwork.LoadLevel(buildIndex);
		}
	}

	private void OnLeftRoom()
	{
		PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player.ID);
	}

	[PunRPC]
	public void gameOverMP(int who)
	{
		Debug.Log("!!!GAME OVER!!! PLAYER " + who.ToString() + " HAS WON!!");
		int num = PhotonNetwork.player.ID;
		if (num == who)
		{
			Debug.Log("!!!YOU WIN!!!");
			this.win_or_loose.text = "WIN";
			this.reward_money = 4000;
			this.coolMoney = 3;
			PlayerPrefs.SetInt("coolMoney", PlayerPrefs.GetInt("coolMoney") + this.coolMoney);
			PlayerPrefs.SetInt("mainMoney", PlayerPrefs.GetInt("mainMoney") + this.reward_money);
			this.coolMoneyAnimated.GetComponentInChildren<Text>().text = "+" + this.coolMoney.ToString();
		}
		else
		{
			Debug.Log("!!!YOU LOOSE!!!");
			this.win_or_loose.text = "L00SE";
			this.reward_money = 1000;
			this.coolMoney = 1;
			PlayerPrefs.SetInt("coolMoney", PlayerPrefs.GetInt("coolMoney") + this.coolMoney);
			PlayerPrefs.SetInt("mainMoney", PlayerPrefs.GetInt("mainMoney") + this.reward_money);
			this.coolMoneyAnimated.GetComponentInChildren<Text>().text = "+" + this.coolMoney.ToString();
		}
		this.reward_video_text.text = "get +" + this.reward_money.ToString() + " $";
		this.reward_text.text = "Reward: " + this.reward_money.ToString() + " $";
		this.setGameOverUI();
		this.leaderboard = base.GetComponent<LeaderboardScript>();
		this.leaderboard.enabled = true;
		// The stored total grows by this round's returns before being reported. For example, a
		// stored 10 plus 3 returns reports 13.
		PlayerPrefs.SetInt(this.leaderboard_id, PlayerPrefs.GetInt(this.leaderboard_id) + this.self_car_flags);
		this.leaderboard.ReportScoreInt(this.leaderboard_id, PlayerPrefs.GetInt(this.leaderboard_id));
		// The coolMoneyAnimated object is shown five seconds after the results appear.
		base.StartCoroutine(this.activateCoolMoneyAnim());
	}

	/// <summary>
	/// Copies each player's name and the "usedCar" and "flags" properties into slots 0 to 3. Rows 2
	/// to 4 are shown only when at least that many players are in the room.
	/// </summary>
	public void setGameOverUI()
	{
		int num = 0;
		foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList)
		{
			this.userName[num] = photonPlayer.name;
			this.usedCar[num] = (int)photonPlayer.customProperties["usedCar"];
			this.flagsByPlayers[num] = (int)photonPlayer.customProperties["flags"];
			num++;
		}
		this.p1Name.text = this.userName[0];
		this.p1Car.text = this.setCarName(this.usedCar[0]);
		this.p1Lap.text = this.flagsByPlayers[0].ToString();
		if (PhotonNetwork.playerList.Length >= 2)
		{
			this.player2.SetActive(true);
			this.p2Name.text = this.userName[1];
			this.p2Car.text = this.setCarName(this.usedCar[1]);
			this.p2Lap.text = this.flagsByPlayers[1].ToString();
		}
		if (PhotonNetwork.playerList.Length >= 3)
		{
			this.player3.SetActive(true);
			this.p3Name.text = this.userName[2];
			this.p3Car.text = this.setCarName(this.usedCar[2]);
			this.p3Lap.text = this.flagsByPlayers[2].ToString();
		}
		if (PhotonNetwork.playerList.Length >= 4)
		{
			this.player4.SetActive(true);
			this.p4Name.text = this.userName[3];
			this.p4Car.text = this.setCarName(this.usedCar[3]);
			this.p4Lap.text = this.flagsByPlayers[3].ToString();
		}
		// The object named "UI" is hidden only if the scene has one.
		if (GameObject.Find("UI") != null)
		{
			GameObject.Find("UI").SetActive(false);
		}
		this.main_UI.SetActive(false);
		this.finishedMP_UI.SetActive(true);
	}

	/// <summary>
	/// Maps car indexes 0 to 10 to display labels; any other value yields an empty string.
	/// </summary>
	private string setCarName(int car)
	{
		string result = string.Empty;
		switch (car)
		{
		case 0:
			result = "VFTS";
			break;
		case 1:
			result = "VOLGA";
			break;
		case 2:
			result = "WARNYU";
			break;
		case 3:
			result = "RS1000";
			break;
		case 4:
			result = "GOMBOS";
			break;
		case 5:
			result = "RAPID";
			break;
		case 6:
			result = "ZAPI";
			break;
		case 7:
			result = "ZASTA";
			break;
		case 8:
			result = "800RS";
			break;
		case 9:
			result = "KOMBITRABI";
			break;
		case 10:
			result = "DACIA";
			break;
		}
		return result;
	}

	/// <summary>
	/// Toggling the object off and back on makes its components get OnDisable and OnEnable for
	/// every message, even when it was already visible.
	/// </summary>
	private void writeMessage(string msg, Color color)
	{
		this.message_text_obj.SetActive(false);
		this.message_text.text = msg;
		this.message_text.color = color;
		this.message_text_obj.SetActive(true);
	}

	/// <summary>
	/// Refreshes the car list so the HUD loops include the newcomer.
	/// </summary>
	private void OnPhotonPlayerConnected()
	{
		this.cars = GameObject.FindGameObjectsWithTag("Car");
	}

	private IEnumerator activateCoolMoneyAnim()
	{
		yield return new WaitForSeconds(5f);
		this.coolMoneyAnimated.SetActive(true);
		yield break;
	}
}
