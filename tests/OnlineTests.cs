/*
 * Drives the online menu, the race scene's NetworkManager and the capture-the-flag controller
 * against PhotonServer, which plays every other device and room. PlayerPrefs carries settings
 * between them. Online writes the room settings, Join connects and builds the race scene through
 * Scene, which joins room R and spawns this client's car, and Other puts further players into that
 * room, before or after Join. isKergetozo picks the mode (0 classic race, 1 tiggy, 2 capture the
 * flag) and lapsOrFlags holds the lap count or flag target. Ctf adds the flag controller to a
 * built scene, and Video reads a finish screen's reward.
 */
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Online rooms, tiggy, capture the flag and the online race; the second player is played by PhotonServer.</summary>
public class OnlineTests : EngineTest
{
    /// <summary>
    /// Every online test calls this before Join; carInGame 10 spawns the car that MyCar finds as
    /// daciaRace(Clone), and roomName R is the room that Other joins.
    /// </summary>
    static void Online(int mode, int lapsOrFlags = 1)
    {
        foreach (var (k, v) in new[] { ("isMultiPlayer", 1), ("isKergetozo", mode), ("lapsOrFlags", lapsOrFlags), ("maxPlayers", 4), ("isVisible", 1), ("carInGame", 10) })
            PlayerPrefs.SetInt(k, v);
        PlayerPrefs.SetString("roomName", "R");
    }

    // Another device in room "R", with the properties its NetworkManager.Start sets.
    static PhotonPlayer Other(string name, int car = 5) =>
        PhotonServer.Join("R", name, new Hashtable { { "isReady", false }, { "mainTime", 0f }, { "usedCar", car }, { "flags", 0 } });

    /// <summary>
    /// Both look objects up by name, so they find nothing before Scene or Join has run.
    /// </summary>
    static TimerScript Timer() => GameObject.Find("TimerStarter").GetComponent<TimerScript>();
    static GameObject MyCar() => GameObject.Find("daciaRace(Clone)");
    /// <summary>
    /// Marks a car with the Car tag and gives it a bl_HudManager; the capture-the-flag test expects
    /// that manager to be off on both cars after a pickup.
    /// </summary>
    static GameObject Car(GameObject g) { g.tag = "Car"; g.AddComponent<bl_HudManager>(); return g; }

    static NetworkMenu Menu()
    {
        var m = Make<NetworkMenu>();
        m.gameObject.AddComponent<setColorMPMenu>();
        // The four setting buttons get an Image and a Button because mode changes switch the
        // Button off, as the lobby test checks; the room field needs an InputField to show the
        // generated room name.
        foreach (GameObject g in new[] { m.MaxPlayersBut, m.mapsBut, m.isVisibleBut, m.LapsOrFlagsButton }) { g.AddComponent<Image>(); g.AddComponent<Button>(); }
        m.RoomInputField.AddComponent<InputField>();
        m.gameObject.SetActive(true);
        return m;
    }

    // The race scene: TimerStarter, then the NetworkManager that joins room "R" and spawns the car.
    static NetworkManager Scene()
    {
        Obj("BestTime", null, typeof(Text)); Obj("Timer", null, typeof(SpecialMissions)); Obj("CountdownTimerText", null, typeof(Text));
        var t = Make<TimerScript>("TimerStarter");
        t.sec1Transform.gameObject.AddComponent<Sector1Script>();
        t.sec2Transform.gameObject.AddComponent<Sector2Script>();
        t.timerObj.AddComponent<Text>();
        t.coolMoneyAnimated.AddComponent<Text>();
        // PunTimer starts disabled: the race tests check that it comes on only once this client's
        // race ends, and its leaderboardGlobalID race is the key its score appears under in
        // Social.Scores.
        t.gameObject.AddComponent<PunTimer>().enabled = false;
        t.GetComponent<PunTimer>().leaderboardGlobalID = "race";
        t.gameObject.AddComponent<PunTimer2>(); t.gameObject.AddComponent<LeaderboardScript>();
        foreach (GameObject g in new[] { t.Red1L, t.Red2L, t.Red3L, t.GreenL }) g.SetActive(false);
        t.gameObject.SetActive(true);

        var m = Make<NetworkManager>("spawnPoint");
        // Spawn children p0, p1 and p2 are placed at x 100, 101 and 102 from the digit in their
        // name; capture the flag puts player 2 on p0 and player 4 on p2.
        for (int i = 0; i < 3; i++) new GameObject("p" + i).transform.SetParent(m.spawnPoint);
        foreach (Transform c in m.spawnPoint) c.position = new Vector3(100 + c.name[1] - '0', 0, 0);
        foreach (GameObject g in new[] { m.failedToConnect, m.isReadyButton, m.finishedMP_UI, m.RestartMenu_MP }) g.SetActive(false);
        m.gameObject.AddComponent<PhotonView>();
        m.gameObject.SetActive(true);
        // Two steps let the join and the car spawn finish before the test goes on.
        Engine.Step(2);
        return m;
    }

    // The menu has connected before the race scene loads.
    static NetworkManager Join()
    {
        // The name Me set here is what the room texts and results show for this client.
        PhotonNetwork.playerName = "Me";
        PhotonNetwork.ConnectUsingSettings("1.0.2");
        Engine.Step();
        return Scene();
    }

    // The finish screen's rewarded video: what it adds to mainMoney.
    static int Video()
    {
        var f = Make<FinishCircle>();
        foreach (GameObject b in new[] { f.RewardedVidButton, f.RewardedVidButtonMP }) { b.AddComponent<Button>(); b.AddComponent<Image>(); }
        f.gameObject.SetActive(true);
        Engine.Step();
        int before = PlayerPrefs.GetInt("mainMoney");
        // The difference in mainMoney after the step is the video reward: 4000 after a win and
        // 1000 after a loss in these tests.
        f.ShowAdvertisement();
        Engine.Step();
        Assert.Equal("Watched", f.RewardedButtonTextMP.text);
        return PlayerPrefs.GetInt("mainMoney") - before;
    }

    static CTF_AllFlag Ctf()
    {
        var c = Make<CTF_AllFlag>("ctf_flags");
        c.gameObject.AddComponent<PhotonView>(); c.gameObject.AddComponent<LeaderboardScript>();
        c.leaderboard_id = "ctf";
        // Three flags with flag_id 0 to 2 become children of the controller; all three start
        // active, and after a pickup only one other flag stays active.
        c.flags = Enumerable.Range(0, 3).Select(i => new GameObject("flag", typeof(MeshRenderer), typeof(CTF_Flag))).ToArray();
        for (int i = 0; i < 3; i++) { c.flags[i].GetComponent<CTF_Flag>().flag_id = i; c.flags[i].transform.SetParent(c.transform); }
        c.message_text_obj.AddComponent<Text>();
        // flag_picked_up_sound is private, so it is set by reflection before the controller
        // starts.
        typeof(CTF_AllFlag).GetField("flag_picked_up_sound", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, new GameObject().AddComponent<AudioSource>());
        c.gameObject.SetActive(true);
        Engine.Step();
        return c;
    }

    /// <summary>
    /// Joins the texts with | so one assertion checks several labels in order.
    /// </summary>
    static string Texts(params Text[] t) => string.Join("|", t.Select(x => x.text));

    [Fact]
    public void LobbySettingsCycleAndCreateOrJoinLoadsTheRaceScene()
    {
        PlayerPrefs.SetString("playerName", "Me");
        PlayerPrefs.SetInt("maxPlayers", 2);
        var m = Menu();
        // The menu makes up a room name of ICR plus digits, saves it and fills the room field with
        // it; the defaults are SwearMaster on scene 3, one lap and classic mode.
        string room = PlayerPrefs.GetString("roomName");
        Assert.Matches("^ICR[0-9]+$", room);
        Assert.Equal(room, m.RoomInputField.GetComponent<InputField>().text);
        Assert.Equal("Me|NO|2|SwearMaster|1", Texts(m.playersName, m.isVisibleText, m.MaxPlayersText, m.mapName, m.LapsOrFlagsButtonText));
        Assert.Equal(("Me", 3, 1, 0), (PhotonNetwork.playerName, PlayerPrefs.GetInt("toLoad"), PlayerPrefs.GetInt("lapsOrFlags"), PlayerPrefs.GetInt("isKergetozo")));

        // Presses a button n times and records the value after each press, so 33,44,22 means
        // maxPlayers went 3, 4, then back to 2, with matching text.
        string Cycle(System.Action press, int n, System.Func<string> read) => string.Join(",", Enumerable.Range(0, n).Select(_ => { press(); return read(); }));
        Assert.Equal("1YES,0NO", Cycle(m.isVisibleButton, 2, () => PlayerPrefs.GetInt("isVisible") + m.isVisibleText.text));
        Assert.Equal("33,44,22", Cycle(m.maxPlayerSetting, 3, () => PlayerPrefs.GetInt("maxPlayers") + m.MaxPlayersText.text));
        // Maps run from scene 3 to 8 and wrap back to 3; scene 9 is reached only through capture
        // the flag.
        Assert.Equal("4Hillclimb,5GulasRing,6HastaLaRing,7ChocolateRign,8BierRaceTrack,3SwearMaster",
            Cycle(m.MapSetting, 6, () => PlayerPrefs.GetInt("toLoad") + m.mapName.text));
        System.Func<string> laps = () => PlayerPrefs.GetInt("lapsOrFlags") + m.LapsOrFlagsButtonText.text;
        Assert.Equal("22,11", Cycle(m.lapsOrFlagsButtonAction, 2, laps));

        m.ModeSetting();
        // Tiggy keeps maxPlayers at 2 and disables the player and lap buttons.
        Assert.Equal(("Tiggy", 1, 2), (m.modeText.text, PlayerPrefs.GetInt("isKergetozo"), PlayerPrefs.GetInt("maxPlayers")));
        Assert.False(m.MaxPlayersBut.GetComponent<Button>().enabled || m.LapsOrFlagsButton.GetComponent<Button>().enabled);
        m.ModeSetting();
        // Capture the flag moves to scene 9, sets the target to 3 flags and locks the map button;
        // the flag count then cycles 4, 5, 6 and back to 3.
        Assert.Equal("Capture the flag|Chernobil|Flags:|3", Texts(m.modeText, m.mapName, m.LapsOrFlagsText, m.LapsOrFlagsButtonText));
        Assert.Equal((9, 2, 3), (PlayerPrefs.GetInt("toLoad"), PlayerPrefs.GetInt("isKergetozo"), PlayerPrefs.GetInt("lapsOrFlags")));
        Assert.False(m.mapsBut.GetComponent<Button>().enabled);
        Assert.Equal("44,55,66,33", Cycle(m.lapsOrFlagsButtonAction, 4, laps));
        m.ModeSetting();
        // Back in classic mode, the map and lap count reset to SwearMaster and 1.
        Assert.Equal("Classic Race|SwearMaster|Laps:|1", Texts(m.modeText, m.mapName, m.LapsOrFlagsText, m.LapsOrFlagsButtonText));
        Assert.Equal((3, 0, 1), (PlayerPrefs.GetInt("toLoad"), PlayerPrefs.GetInt("isKergetozo"), PlayerPrefs.GetInt("lapsOrFlags")));

        // A 16-letter name is cut to its first 13 letters in PlayerPrefs, in Photon and in the
        // name label.
        m.NameInput("ABCDEFGHIJKLMNOP");
        Assert.Equal(("ABCDEFGHIJKLM", "ABCDEFGHIJKLM", "ABCDEFGHIJKLM"), (PlayerPrefs.GetString("playerName"), PhotonNetwork.playerName, m.playersName.text));
        m.RoomInput("MyRoom");
        m.PasswordInput("pw");
        PlayerPrefs.SetInt("isToMenu", 1);
        // isToMenu is set first to show that joining resets it to 0; after twelve steps build
        // index 2 is loaded, with the room saved and the password saved under jelszo.
        m.CreateORJoinButton();
        Engine.Step(12);
        Assert.Equal((2, "MyRoom", "pw", 0), (SceneManager.GetActiveScene().buildIndex, PlayerPrefs.GetString("roomName"), PlayerPrefs.GetString("jelszo"), PlayerPrefs.GetInt("isToMenu")));
        NoScriptErrors();
    }

    [Fact]
    public void ConnectsOnlyInMultiplayerAndShowsConnectionLobbyAndRoomStates()
    {
        var m = Menu();
        // With isMultiPlayer unset, the menu shows its connecting panel but never starts
        // connecting.
        m.ConnectToServer();
        Engine.Step(2);
        Assert.False(PhotonNetwork.connecting || PhotonNetwork.connected);
        Assert.True(m.connectingMenu.activeSelf);

        PlayerPrefs.SetInt("isMultiPlayer", 1);
        m.ConnectToServer();
        // Cancel right after the connect call leaves the client unconnected.
        m.Cancel();
        Engine.Step(2);
        Assert.False(PhotonNetwork.connected);
        // An unreachable server brings up ifConnectionFails.
        PhotonServer.Reachable = false;
        m.ConnectToServer();
        Engine.Step(2);
        Assert.True(m.ifConnectionFails.activeSelf);

        PhotonServer.Reachable = true;
        m.ConnectToServer();
        Engine.Step(2);
        Assert.False(m.connectingMenu.activeSelf || m.ifConnectionFails.activeSelf);
        Assert.True(m.mp_friends_list.activeSelf);
        // Bob's room in the lobby hides noGamesRunning and gives one player and one room in the
        // counts; once he leaves, noGamesRunning shows again.
        PhotonPlayer bob = PhotonServer.Join("Other", "Bob");
        Engine.Step(2);
        Assert.False(m.noGamesRunning.activeSelf);
        Assert.Equal("Players:\t\t1|Rooms:\t\t\t1", Texts(m.sumPlayer, m.roomSum));
        PhotonServer.Leave(bob);
        Engine.Step(2);
        Assert.True(m.noGamesRunning.activeSelf);

        // Joining a room draws its loading progress with GUI, here at 100%.
        PhotonNetwork.JoinOrCreateRoom("Mine", new RoomOptions(), TypedLobby.Default);
        Engine.Step(2);
        Assert.Contains(GUI.Drawn, d => d.text == "Loading: 100%");
        NoScriptErrors();
    }

    [Fact]
    public void MenuPublishesTheCarColoursAndHelmetAsPlayerProperties()
    {
        // Each PlayerPrefs value reappears as a player property: GombszemuColor 7 as whichColor,
        // GombszemuSpecColor 2 as whichSpecColor, whichHelmet 3 as whichHelmet and carInGame 4 as
        // usedCar.
        foreach (var (k, v) in new[] { ("carInGame", 4), ("GombszemuColor", 7), ("GombszemuSpecColor", 2), ("whichHelmet", 3) }) PlayerPrefs.SetInt(k, v);
        Menu();
        Hashtable p = PhotonNetwork.player.customProperties;
        Assert.Equal((7, 2, 3, 4), ((int)p["whichColor"], (int)p["whichSpecColor"], (int)p["whichHelmet"], (int)p["usedCar"]));
        NoScriptErrors();
    }

    [Fact]
    public void TiggyRoomJoinsReadiesEndsWithRewardsAndResultsAndRestartsOnTwoVotes()
    {
        // Tiggy with isVisible 0, car 3 and password pw: the room is created invisible with these
        // settings, and this client, alone in it, is player number 1.
        Online(1);
        PlayerPrefs.SetInt("isVisible", 0); PlayerPrefs.SetInt("carInGame", 3); PlayerPrefs.SetString("jelszo", "pw");
        NetworkManager net = Join();
        Room room = PhotonNetwork.room;
        Assert.Equal(("R", 4, false), (room.name, (int)room.maxPlayers, room.visible));
        Assert.Equal(("pw", 1, 1), (room.customProperties["jelszo"], room.customProperties["lapsOrFlags"], room.customProperties["mode"]));
        Assert.Equal(new[] { "map", "lapsOrFlags", "mode" }, room.propertiesListedInLobby);   // the password stays out of the lobby's room list
        Hashtable p = PhotonNetwork.player.customProperties;
        Assert.Equal((false, 0f, 3, 0, 1), ((bool)p["isReady"], (float)p["mainTime"], (int)p["usedCar"], (int)p["flags"], (int)p["num"]));
        // carInGame 3 spawns melkusRace, owned by this client's PhotonView.
        GameObject car = GameObject.Find("melkusRace(Clone)");
        Assert.True(car.GetComponent<PhotonView>().isMine);
        Assert.True(net.isReadyButton.activeSelf);
        Assert.Equal("R|Me", Texts(net.roomNameText, net.yourNameText));

        // Bob keeps the default car 5 and Cat has car 7; the results name them RAPID and ZASTA,
        // and this client's car 3 RS1000.
        Other("Bob");
        PhotonPlayer cat = Other("Cat", 7);
        Engine.Step();
        Assert.Equal("Cat has joined|Bob|Cat", Texts(net.joinedPlayersName, net.player2Text, net.player3Text));
        // Readying sets the isReady property and hides the ready object.
        net.isReadySetter();
        Assert.True((bool)p["isReady"]);
        Assert.False(net.isReadyObj.activeSelf);

        car.tag = "Car"; car.name = "1";   // as the car prefab names itself
        // With this car named 1, a call with 2 and true is a win: 4000 mainMoney and 3 coolMoney,
        // shown as +3, and the results list each player with a car name.
        net.gameOver_kergetozo_trigger(2, true);
        Assert.Equal("WIN|Reward: 4000 $|get +4000 $", Texts(net.win_or_loose, net.reward_text, net.reward_video_text));
        Assert.Equal((4000, 3), (PlayerPrefs.GetInt("mainMoney"), PlayerPrefs.GetInt("coolMoney")));
        Assert.Equal("Me|RS1000|Bob|RAPID|Cat|ZASTA", Texts(net.p1Name, net.p1Car, net.p2Name, net.p2Car, net.p3Name, net.p3Car));
        Assert.True(net.finishedMP_UI.activeSelf && !net.main_UI.activeSelf);
        Assert.Equal("+3", Timer().coolMoneyAnimated.GetComponent<Text>().text);
        // The rewarded video pays the same 4000 again.
        Assert.Equal(4000, Video());

        PhotonServer.Leave(cat);
        Engine.Step();
        // A player who leaves frees the slot, which then shows -.
        Assert.Equal("Bob|-", Texts(net.player2Text, net.player3Text));

        net.openRestartMenu();
        Assert.True(net.RestartMenu_MP.activeSelf && !net.openRestartButton.enabled);
        // Two presses from this client count as one vote, so one more player is needed; Bob's vote
        // RPC then starts the restart, which destroys this client's car.
        net.resrartGameYES();
        net.resrartGameYES();
        Assert.Equal("need 1 more player's vote", net.needs_x_more_players.text);
        PhotonServer.Invoke(net.photonView, "restartPurpose_RPC_Classic");
        Assert.Equal("restarting...", net.needs_x_more_players.text);
        Assert.True(car == null);
        // The reloaded scene holds exactly one car for this client, at zero as player 1.
        Scene();   // the reloaded scene, still in the room
        Assert.Equal(Vector3.zero, Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "melkusRace(Clone)").transform.position);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OnTwoVotesOnlyTheMasterClientSendsTheRestartSoEachClientReloadsOnce(bool ctf)
    {
        // Bob joins before Join, so he made room R and is its master client; the case runs for the
        // classic race and for capture the flag, whose RPC names lack the _Classic suffix.
        Online(ctf ? 2 : 1);
        Other("Bob");   // Bob made the room: he is the master client
        NetworkManager net = Join();
        GameObject car = MyCar();
        CTF_AllFlag flags = ctf ? Ctf() : null;
        PhotonView view = ctf ? flags.photonView : net.photonView;
        string rpc = ctf ? "" : "_Classic";
        // This client's vote plus Bob's makes two, yet the car stays until Bob's restartGameRPC
        // arrives, so each client reloads once.
        if (ctf) flags.resrartGameYES(); else net.resrartGameYES();
        PhotonServer.Invoke(view, "restartPurpose_RPC" + rpc);   // Bob's vote
        Assert.True(car != null);   // this client sends no restart of its own
        PhotonServer.Invoke(view, "restartGameRPC" + rpc);   // Bob's restart
        Assert.True(car == null);
        NoScriptErrors();
    }

    [Theory]
    [InlineData(2, true)]   // this car is the winner's target
    [InlineData(1, false)]
    [InlineData(2, true, true)]   // Bob's car "1" came first: not this client's car
    public void TiggyLoserGets1000AndOneCoin(int who, bool isWinning, bool bobsCarFirst = false)
    {
        Online(1);
        // Bob's car is spawned and named 1 before this client's car exists, so the first car named
        // 1 is not this client's.
        if (bobsCarFirst) Car(PhotonServer.Spawn(Other("Bob"), "rapidRace", Vector3.zero, Quaternion.identity)).name = "1";
        NetworkManager net = Join();
        // Named 2, this car loses in all three cases, (2, true), (1, false), and (2, true) with
        // Bob's car 1 present; each pays 1000 and one coolMoney.
        MyCar().tag = "Car"; MyCar().name = "2";
        net.gameOver_kergetozo_trigger(who, isWinning);
        Assert.Equal(("L00SE", 1000, 1), (net.win_or_loose.text, PlayerPrefs.GetInt("mainMoney"), PlayerPrefs.GetInt("coolMoney")));
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0, 1, 0, 0)]
    [InlineData(0, 2, 0, 6)]
    [InlineData(0, 3, -7, 0)]
    [InlineData(0, 4, -7, 6)]
    [InlineData(2, 2, 100, 0)]
    [InlineData(2, 4, 102, 0)]
    public void CarSpawnsOffsetByPlayerNumberOrAtTheSpawnChildInCaptureTheFlag(int mode, int num, float x, float z)
    {
        Online(mode);
        // Each earlier player pushes this client's number up. In the classic race the car is
        // offset by number, for example player 3 at (-7, 0, 0) and player 4 at (-7, 0, 6). Capture
        // the flag uses spawn child p(num - 2) instead, so player 4 lands on p2 at x 102.
        for (int i = 1; i < num; i++) Other("P" + i);
        Join();
        Assert.Equal(new Vector3(x, 0, z), MyCar().transform.position);
        Assert.Equal(num, PhotonNetwork.player.customProperties["num"]);
        NoScriptErrors();
    }

    [Fact]
    public void AFullRoomShowsJoinFailed()
    {
        Online(0);
        // A room of two already holding A and B has no place left, so the join fails with
        // failedToConnect shown.
        PhotonServer.CreateRoom("R", new RoomOptions { maxPlayers = 2 });
        Other("A"); Other("B");
        NetworkManager net = Join();
        Assert.True(net.failedToConnect.activeSelf);
        Assert.False(PhotonNetwork.inRoom);
        NoScriptErrors();
    }

    [Fact]
    public void CaptureTheFlagPickUpReturnStealAndTargetCountEndTheGame()
    {
        // Capture the flag with a target of 2 flags; Bob joins after this client, so this client
        // is number 1 and Bob number 2.
        Online(2, 2);
        Join();
        PhotonPlayer bob = Other("Bob");
        CTF_AllFlag ctf = Ctf();
        // CameraReflect carries the CC_DoubleVision effect that a steal turns on.
        Obj("SoftShadowProjector"); Obj("NoSignal"); Obj("CameraReflect", null, typeof(Camera), typeof(CC_DoubleVision));
        GameObject car = Car(MyCar());
        var cp = car.AddComponent<CarParticle>();
        // The particle collider is named 1 like this client's number; the stealing collision below
        // comes from a collider named 2, Bob's number.
        cp.meshCollider = new GameObject("1").AddComponent<MeshCollider>();
        cp.szikrak = new GameObject().AddComponent<ParticleSystem>();
        GameObject bobCar = Car(PhotonServer.Spawn(bob, "rapidRace", Vector3.zero, Quaternion.identity));
        var touch = new GameObject("trigger") { tag = "Player" };
        touch.transform.SetParent(car.transform);
        // This Player-tagged trigger child is what the flags are touched with when this car
        // reaches them.
        var col = touch.AddComponent<BoxCollider>();
        Engine.Step();
        GameObject Flag() => ctf.flags.Single(f => f.activeSelf);
        string Msg() => ctf.message_text_obj.GetComponent<Text>().text;

        var bobTouch = new GameObject("trigger") { tag = "Player" };
        bobTouch.transform.SetParent(bobCar.transform);
        ctf.flags[0].SendMessage("OnTriggerEnter", bobTouch.AddComponent<BoxCollider>());   // Bob's own client reports his pickup
        Assert.Equal((0, 3), (ctf.whoGotTheFlag_ID, ctf.flags.Count(f => f.activeSelf)));
        // This client's own trigger takes the flag: whoGotTheFlag_ID becomes its number 1, flag 0
        // is hidden and one other flag is active as the return point.
        ctf.flags[0].SendMessage("OnTriggerEnter", col);
        Assert.Equal((1, "Y0u picked up the flag"), (ctf.whoGotTheFlag_ID, Msg()));
        Assert.NotSame(ctf.flags[0], Flag());
        Assert.True(ctf.CTF_Flag.activeSelf && !car.GetComponent<bl_HudManager>().enabled && !bobCar.GetComponent<bl_HudManager>().enabled);

        // Touching the active flag while carrying it brings the flag back: the carrier resets to
        // 0, the count reads 1/2, and both the flags property and car_1_flags become 1.
        Flag().SendMessage("OnTriggerEnter", col);
        Assert.Equal((0, "Y0u br0ught back the flag", "1/2"), (ctf.whoGotTheFlag_ID, Msg(), ctf.flags_text.text));
        Assert.Equal((1, 1), ((int)PhotonNetwork.player.customProperties["flags"], ctf.car_1_flags));
        Assert.False(ctf.CTF_Flag.activeSelf);

        // Bob's pickup arrives as an RPC; touching a flag without carrying it only shows a
        // message.
        PhotonServer.Invoke(ctf.photonView, "whoHasTheFlag", 2);   // Bob picks it up
        Flag().SendMessage("OnTriggerEnter", col);
        Assert.Equal("Y0u d0n't have the flag", Msg());
        Engine.Run(1f);
        // A collision with a collider named 2, Bob's number, takes the flag from him and turns on
        // the double vision effect.
        car.SendMessage("OnCollisionEnter", new Collision { collider = new GameObject("2").AddComponent<MeshCollider>() });
        Assert.Equal((1, "Y0u g0t the flag"), (ctf.whoGotTheFlag_ID, Msg()));
        Assert.True(GameObject.Find("CameraReflect").GetComponent<CC_DoubleVision>().enabled);

        // Returning the second flag reaches the target of 2: a win with 4000 and 3 coins, results
        // with the flag counts in the lap column, and the count 2 saved under the leaderboard id
        // ctf, both in PlayerPrefs and as a score.
        Flag().SendMessage("OnTriggerEnter", col);
        Assert.Equal("WIN|Reward: 4000 $", Texts(ctf.win_or_loose, ctf.reward_text));
        Assert.Equal((4000, 3), (PlayerPrefs.GetInt("mainMoney"), PlayerPrefs.GetInt("coolMoney")));
        Assert.Equal("Me|DACIA|2|Bob|RAPID|0", Texts(ctf.p1Name, ctf.p1Car, ctf.p1Lap, ctf.p2Name, ctf.p2Car, ctf.p2Lap));
        Assert.True(ctf.finishedMP_UI.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("ctf"));
        Assert.Equal(new long[] { 2 }, Social.Scores["ctf"]);
        Assert.Equal(4000, Video());

        // Restart voting works as in the race scene, but through the controller's own RPC without
        // the _Classic suffix.
        ctf.resrartGameYES();
        ctf.resrartGameYES();
        Assert.Equal("need 1 more player's vote", ctf.needs_x_more_players.text);
        PhotonServer.Invoke(ctf.photonView, "restartPurpose_RPC");
        Assert.Equal("restarting...", ctf.needs_x_more_players.text);
        Assert.True(car == null);
        NoScriptErrors();
    }

    [Fact]
    public void OnlyTheCarrierIsRobbedAndASecondStealWithinASecondIsDropped()
    {
        Online(2, 2);
        Join();
        Other("Bob");
        CTF_AllFlag ctf = Ctf();
        Car(MyCar());
        Engine.Run(1f);
        // A steal while nobody carries the flag (ID 0) changes nothing; only a steal from the
        // carrier, here Bob as 2, moves the flag to this client, 1.
        ctf.gotFlagFromOpponent(2, 1);
        Assert.Equal(0, ctf.whoGotTheFlag_ID);
        PhotonServer.Invoke(ctf.photonView, "whoHasTheFlag", 2);
        ctf.gotFlagFromOpponent(2, 1);
        Assert.Equal(1, ctf.whoGotTheFlag_ID);
        // Bob's steal back within the same second is dropped; after 1.1 seconds the same RPC moves
        // the flag to him and shows the lost message.
        PhotonServer.Invoke(ctf.photonView, "whoHasTheFlagFromOpponent", 2, 1);
        Assert.Equal(1, ctf.whoGotTheFlag_ID);
        Engine.Run(1.1f);
        PhotonServer.Invoke(ctf.photonView, "whoHasTheFlagFromOpponent", 2, 1);
        Assert.Equal((2, "Y0u l0st the flag"), (ctf.whoGotTheFlag_ID, ctf.message_text_obj.GetComponent<Text>().text));
        NoScriptErrors();
    }

    [Theory]
    [InlineData(0f, 4000)]     // Bob has not finished
    [InlineData(1f, 1000)]     // Bob's time is faster
    [InlineData(999f, 4000)]   // Bob's time is slower
    public void OnlineRaceStartsWhenAllAreReadyEndsAfterItsLapsAndPaysTheFastest(float bobTime, int reward)
    {
        // Two laps on scene 3; Bob is not ready yet when this client readies.
        Online(0, 2);
        PlayerPrefs.SetInt("toLoad", 3);
        NetworkManager net = Join();
        PhotonPlayer bob = Other("Bob");
        TimerScript t = Timer();
        net.isReadySetter();
        // While waiting, the gray light is on and bestTimeText shows the ready count, 1 of 2.
        Engine.Run(3f);
        Assert.True(t.waitingFor.activeSelf && t.GrayL.activeSelf && !t.Red1L.activeSelf);
        Assert.Equal("1/2", t.bestTimeText.text);
        PhotonServer.SetProperties(bob, new Hashtable { { "isReady", true } });
        // Once Bob is ready, 5.2 seconds are enough for the green light and for canShift 1.
        Engine.Run(5.2f);
        Assert.True(!t.waitingFor.activeSelf && t.GreenL.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("canShift"));

        // A Player-tagged collider fires the sector and finish triggers; each lap passes sector 1,
        // sector 2 and the finish, ten seconds apart.
        var driver = new GameObject("driver") { tag = "Player" }.AddComponent<BoxCollider>();
        for (int lap = 0; lap < 2; lap++)
        {
            Assert.False(t.can_countdown_multi);
            t.sec1Transform.SendMessage("OnTriggerEnter", driver); Engine.Run(10f);
            t.sec2Transform.SendMessage("OnTriggerEnter", driver); Engine.Run(10f);
            t.SendMessage("OnTriggerEnter", driver); Engine.Step(); t.SendMessage("OnTriggerExit", driver);
        }
        // After the second finish, PunTimer is on, this client's time is published as mainTime,
        // and one score is reported in hundredths: a best lap of 10.5 s would be 1050.
        Assert.True(t.can_countdown_multi && t.GetComponent<PunTimer>().enabled);
        Assert.Equal(t.timeToSend, (float)PhotonNetwork.player.customProperties["mainTime"]);
        Assert.Equal((long)(t.GetBestTime() * 100f), Assert.Single(Social.Scores["race"]));   // one score per finish
        // Bob's time decides the reward after 30.1 s: 0 counts as not finished and 999 as slower,
        // both paying this client 4000, while 1 is faster and pays 1000.
        PhotonServer.SetProperties(bob, new Hashtable { { "mainTime", bobTime } });
        Engine.Run(30.1f);
        Assert.True(t.finishMPButton.enabled);
        Assert.Equal("FINISH", t.finishMPButtonText.text);
        Assert.Equal(reward, Video());
        NoScriptErrors();
    }

    [Fact]
    public void TheFirstFinishStartsTheCountdownOfAPlayerStillRacingWhoThenSendsNoTimeAndGets1000()
    {
        Online(0, 2);
        Join();
        PhotonPlayer bob = Other("Bob");
        TimerScript t = Timer();
        // Bob finishing first starts this client's countdown: after ten seconds it reads 20.00,
        // and 20.1 seconds later the race ends for this client.
        PhotonServer.SetProperties(bob, new Hashtable { { "mainTime", 95.5f } });   // Bob finishes first
        Engine.Run(10f);
        Assert.True(t.can_countdown_multi && t.countdownTimerObj.activeSelf);
        Assert.Equal("20.00", t.countdownTimerObj.GetComponent<Text>().text);
        Engine.Run(20.1f);
        Assert.Equal("FINISH", t.finishMPButtonText.text);
        Assert.False(t.countdownTimerObj.activeSelf);
        Assert.True(t.GetComponent<PunTimer>().enabled);
        // A client ended by the countdown publishes mainTime 0, sends no leaderboard score and
        // gets 1000.
        Assert.False(t.GetComponent<PunTimer>().should_send_leaderboard_datas);
        Assert.Equal(0f, PhotonNetwork.player.customProperties["mainTime"]);
        Assert.Empty(Social.Scores);
        Assert.Equal(1000, Video());
        NoScriptErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RetiringLeavesTheRoomAndLoadsTheMenu(bool fromPauseMenu)
    {
        Online(0);
        Join();
        Other("Bob");
        // The object stays inactive so the added component runs none of its own start-up; only the
        // retire method is called.
        var go = new GameObject("retire");
        go.SetActive(false);
        if (fromPauseMenu) go.AddComponent<ColorSetter>().isRetireYES();
        else go.AddComponent<NoSignal>().retireRace();
        Engine.Step();
        // Both retire paths leave the room and disconnect; the room stays with Bob alone, and
        // build index 2 loads with toLoad 1.
        Assert.False(PhotonNetwork.inRoom || PhotonNetwork.connected);
        Assert.Equal(1, PhotonServer.Rooms.Single().playerCount);
        Assert.Equal((2, 1), (SceneManager.GetActiveScene().buildIndex, PlayerPrefs.GetInt("toLoad")));
        NoScriptErrors();
    }
}
