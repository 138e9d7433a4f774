/*
 * Drives the race scene through the engine harness and checks it. Race builds the finish-line
 * trigger with its TimerScript, two sector triggers, the mission tracker and the car, and Enter,
 * Cross and Lap stand in for driving by sending trigger messages and advancing time. The tests
 * cover the start lights, sector and lap timing, lap counting per mission, best-lap saving and
 * score reporting, rewind, the first-game setup windows, the sprint timer, cut-track penalties,
 * the tyre gauge, mission goals and both finish screens with their payouts. Settings pass between
 * steps through PlayerPrefs keys set before Race or mid-test, and Enter needs body to be set
 * first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RaceTests : EngineTest
{
    /// <summary>
    /// Set by Race, except where a test builds its objects itself, and read by the helpers and
    /// assertions.
    /// </summary>
    TimerScript timer;
    SpecialMissions missions;
    Sector1Script s1;
    Sector2Script s2;
    Collider body;
    GameObject ui, car;

    /// <summary>The race scene: the "TimerStarter" finish-line trigger with its timer, sectors, "Timer", UI and car.</summary>
    void Race(bool sprint = false)
    {
        // isFirstGame is given 1 only when the key is absent, so a test that stores 0 beforehand
        // keeps it and gets the first-game setup windows.
        if (!PlayerPrefs.HasKey("isFirstGame")) PlayerPrefs.SetInt("isFirstGame", 1);
        Obj("BestTime", null, typeof(Text));
        Obj("CountdownTimerText", null, typeof(Text));
        ui = Obj("UI");
        // The mission tracker sits on the object named Timer, which TimerScript receives as
        // timerObj below; that object also carries a Text.
        missions = Obj("Timer", null, typeof(SpecialMissions), typeof(Text)).GetComponent<SpecialMissions>();
        car = Obj("Car", "Car", typeof(AxisCarController), typeof(Drivetrain));
        body = Obj("Body", "Player", typeof(BoxCollider)).GetComponent<Collider>();
        s1 = Obj("Sector1", null, typeof(Sector1Script)).GetComponent<Sector1Script>();
        s2 = Obj("Sector2", null, typeof(Sector2Script)).GetComponent<Sector2Script>();
        // The timer object is activated only at the end of Race, after its fields and helper
        // components are set.
        timer = Make<TimerScript>("TimerStarter");
        timer.gameObject.AddComponent<LeaderboardScript>();
        PunTimer punTimer = timer.gameObject.AddComponent<PunTimer>();
        punTimer.leaderboardGlobalID = "board";
        punTimer.enabled = false; // the online finish, off until TimerScript enables it
        timer.isSprintRace = sprint;
        timer.timerObj = missions.gameObject;
        timer.sec1Transform = s1.transform;
        timer.sec2Transform = s2.transform;
        // Every light, the finish camera and both setup windows start inactive, so the tests can
        // see which of them the timer turns on.
        foreach (GameObject off in new[] { timer.Red1L, timer.Red2L, timer.Red3L, timer.GreenL, timer.cameraFinish, timer.firstSetupWindow, timer.firstSetupArcadeOrSimWindow })
            off.SetActive(false);
        timer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends OnTriggerEnter with the player's body collider straight to the trigger's object, so a
    /// trigger fires without physics.
    /// </summary>
    void Enter(Component trigger) => trigger.gameObject.SendMessage("OnTriggerEnter", body);

    /// <summary>
    /// Crosses the finish line: enter, one frame, then exit. The first crossing starts timing, and
    /// a later one ends a lap only if both sectors were entered since.
    /// </summary>
    void Cross()
    {
        Enter(timer);
        Engine.Step();
        timer.gameObject.SendMessage("OnTriggerExit", body);
    }

    /// <summary>
    /// Drives one lap of the given length: half the time to sector 1, half to sector 2, then the
    /// finish. With Lap(20) the lap lasts just over 20 s, which the best-lap test reads as 20 at
    /// zero decimal places.
    /// </summary>
    void Lap(float seconds)
    {
        Engine.Run(seconds / 2);
        Enter(s1);
        Engine.Run(seconds / 2);
        Enter(s2);
        Engine.Step();
        Cross();
    }

    [Fact]
    public void TimerScriptRunsTheLightsTimesTheLapAndFinishesTheRace()
    {
        // Track 3 pairs with the it_best_lap key checked at the end, and time_to_beat 160 s is the
        // target that an 80 s lap meets.
        PlayerPrefs.SetInt("toLoad", 3);
        PlayerPrefs.SetInt("WhichMission", 1);
        PlayerPrefs.SetFloat("time_to_beat", 160);
        Race();
        // About two seconds in, the first red light is lit and the gray one off; three seconds
        // later green has replaced the reds and canShift is 1.
        Engine.Run(2.05f);
        Assert.True(timer.Red1L.activeSelf);
        Assert.False(timer.GrayL.activeSelf);
        Engine.Run(3f);
        Assert.True(timer.GreenL.activeSelf);
        Assert.False(timer.Red3L.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("canShift"));
        // Green goes off after a further 2.5 s, and the clock text stays empty until the car
        // crosses the line.
        Engine.Run(2.5f);
        Assert.False(timer.GreenL.activeSelf);
        Assert.Equal("", timer.timerText.text);

        // The first crossing starts the clock, and sector texts show cumulative time: 30 s to
        // sector 1, then 40 s more reads 1:10.08.
        Cross();
        Engine.Run(30);
        Enter(s1);
        Engine.Step();
        Assert.Equal("0:30.04", timer.sector1_1.text);
        Engine.Run(40);
        Enter(s2);
        Engine.Step();
        Assert.Equal("1:10.08", timer.sector2_1.text);
        // 9.9 s more closes the lap at 80.02 s, shown as 1:20.02.
        Engine.Run(9.9f);
        Cross();

        Assert.Equal("1:20.02", timer.lap1.text);
        // The lap is stored in seconds and reported to the leaderboard in hundredths: 80.02 × 100
        // = 8002.
        Assert.Equal(80.02f, PlayerPrefs.GetFloat("it_best_lap"), 2);
        Assert.True(missions.is_target_time_succeeded);
        // Finishing hides the UI, disables the car controller, shows the finish camera and mutes
        // audio.
        Assert.False(ui.activeSelf);
        Assert.False(car.GetComponent<AxisCarController>().enabled);
        Assert.True(timer.cameraFinish.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(8002L, Social.Scores["board"].Single());
        NoScriptErrors();
    }

    /// <summary>
    /// Each row pairs WhichMission and sprint mode with the laps needed to finish: missions 0 and 1
    /// take one lap, 2 and 3 take two, and a sprint on mission 3 takes one.
    /// </summary>
    [Theory]
    [InlineData(0, false, 1)]
    [InlineData(1, false, 1)]
    [InlineData(2, false, 2)]
    [InlineData(3, false, 2)]
    [InlineData(3, true, 1)]
    public void ALapCountsOnlyWithBothSectorsAndTheRaceEndsAfterTheMissionsLaps(int mission, bool sprint, int laps)
    {
        PlayerPrefs.SetInt("WhichMission", mission);
        Race(sprint);
        // In sprint mode the first crossing moves the timer onto this finish-line object;
        // otherwise the timer stays at the origin.
        GameObject finishLine = Obj("SprintMode_FINISH_LINE");
        finishLine.transform.position = new Vector3(5, 0, 9);
        Cross();
        Assert.Equal(sprint ? finishLine.transform.position : Vector3.zero, timer.transform.position);
        // Only sector 1 is entered here, so this crossing completes no lap and lap1 stays empty.
        Enter(s1);
        Engine.Run(5);
        Cross();
        Assert.Equal("", timer.lap1.text);
        // Each lap short of the mission's count leaves the UI up; the last one hides it.
        for (int i = 1; i < laps; i++)
        {
            Lap(10);
            Assert.True(ui.activeSelf);
        }
        Lap(10);
        Assert.False(ui.activeSelf);
        NoScriptErrors();
    }

    /// <summary>
    /// Each track number has its own key. A stored 0 is replaced by the 20 s lap, 30 is beaten by
    /// 20, and 15 is kept against 20; the reported score is the kept value in hundredths.
    /// </summary>
    [Theory]
    [InlineData(3, "it_best_lap", 0f, 20f)]
    [InlineData(5, "hu_best_lap", 30f, 20f)]
    [InlineData(8, "gr_best_lap", 15f, 15f)]
    public void TheTracksBestLapIsSavedOnlyWhenBetterAndReported(int track, string key, float stored, float best)
    {
        PlayerPrefs.SetInt("toLoad", track);
        PlayerPrefs.SetFloat(key, stored);
        Race();
        Cross();
        Lap(20);
        Assert.Equal(best, PlayerPrefs.GetFloat(key), 0);
        Assert.Equal((long)(PlayerPrefs.GetFloat(key) * 100), Social.Scores["board"].Single());
    }

    [Fact]
    public void RewindRunsTheClockBackThenPauses()
    {
        Race();
        Cross();
        Engine.Run(10);
        // After 10 s of racing, isTimeBack 1 starts the rewind; 10 s later the game is paused at
        // timeScale 0, isTimeBack has moved to 2, isRewEnabled is 0 and the clock reads 4 s.
        PlayerPrefs.SetInt("isTimeBack", 1);
        Engine.Run(10);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("isTimeBack"));
        Assert.Equal(0, PlayerPrefs.GetInt("isRewEnabled"));
        Assert.Equal("0:04.00", timer.timerText.text);
    }

    [Fact]
    public void OnAFirstGameTheSetupWindowsHoldTheCountdown()
    {
        // Race keeps this 0, so the setup window appears and the countdown waits: Red2L is still
        // off after 4 s.
        PlayerPrefs.SetInt("isFirstGame", 0);
        AudioSource music = Obj("Music", null, typeof(AudioSource)).GetComponent<AudioSource>();
        Race();
        Engine.Run(4);
        Assert.True(timer.firstSetupWindow.activeSelf);
        Assert.False(timer.Red2L.activeSelf);
        timer.firstSetupWindow.SetActive(false);
        // is_first_setup_finished 2 moves on to the arcade-or-simulation window; 1 releases the
        // countdown, and green shows about 3 s later with the music turned down.
        PlayerPrefs.SetInt("is_first_setup_finished", 2);
        Engine.Step();
        Assert.True(timer.firstSetupArcadeOrSimWindow.activeSelf);
        PlayerPrefs.SetInt("is_first_setup_finished", 1);
        Engine.Run(3.1f);
        Assert.True(timer.GreenL.activeSelf);
        Assert.True(music.volume < 1f);
    }

    [Fact]
    public void TimerScriptSprintTimesTheSectorsAndShowsTheResultAtTheFinish()
    {
        // TimerScriptSprint is built alone with its own sector and finish objects, whose triggers
        // are entered through their transforms.
        var t = Make<TimerScriptSprint>();
        t.sector1 = Obj("S1", null, typeof(Sector1Script));
        t.sector2 = Obj("S2", null, typeof(Sector2Script));
        t.finishObj = Obj("Finish", null, typeof(FinishScript));
        t.cameraFinish.SetActive(false);
        t.gameObject.SetActive(true);
        body = Obj("Body", "Player", typeof(BoxCollider)).GetComponent<Collider>();
        Enter(t);
        Engine.Run(10);
        Enter(t.sector1.transform);
        Engine.Run(10);
        Enter(t.sector2.transform);
        Engine.Run(10);
        Enter(t.finishObj.transform);
        Engine.Run(1);

        // Sector texts are cumulative from the start trigger, the finish time is also shown as the
        // best time, and the finish camera replaces the main one.
        Assert.Equal("0:10.02", t.sec1obj.text);
        Assert.Equal("0:20.02", t.sec2obj.text);
        Assert.Equal("0:30.00", t.finishTime.text);
        Assert.Equal("0:30.00", t.bestTimeText.text);
        Assert.True(t.cameraFinish.activeSelf);
        Assert.False(t.cameraMain.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void ACutTrackAddsTenSecondsInRedAndCountsAsAPenalty()
    {
        // With both cut missions on, a cut succeeds the sinner goal and fails the stay-on-track
        // goal.
        PlayerPrefs.SetInt("is_sinner_mission", 1);
        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
        Race();
        GameObject cut = Obj("Cut", null, typeof(CutTrackListener));
        Cross();
        float before = timer.mainTime;
        // A cut adds 10 s to both mainTime and time and shows the penalty text in red.
        cut.SendMessage("OnTriggerEnter", body);
        Assert.Equal(before + 10f, timer.mainTime, 3);
        Assert.Equal(before + 10f, timer.time, 3);
        Assert.Equal("Penalty\n +10 sec", timer.sector1Text.text);
        Assert.Equal(Color.red, timer.sector1Text.color);
        Assert.True(missions.is_sinner_succeeded);
        Assert.False(missions.is_dont_leave_track_succeeded);
        // The red lasts a little over 5 s, and then the text returns to its usual colour.
        Engine.Run(5f);
        Assert.Equal(Color.red, timer.sector1Text.color);
        Engine.Run(0.2f);
        Assert.Equal(new Color(0f, 1f, 0.67f, 0.86f), timer.sector1Text.color);
        NoScriptErrors();
    }

    [Fact]
    public void TheTyreGaugeTurnsYellowNearAPunctureAndRedAfter()
    {
        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
        PlayerPrefs.SetInt("is_puncture_mission", 1);
        PlayerPrefs.SetInt("is_unharmed_mission", 1);
        missions = Obj("Timer", null, typeof(SpecialMissions)).GetComponent<SpecialMissions>();
        Axles axles = Obj("Car", "Car", typeof(Axles)).GetComponent<Axles>();
        Wheel[] wheels = Enumerable.Range(0, 4).Select(i => Obj("Wheel" + i, null, typeof(Wheel)).GetComponent<Wheel>()).ToArray();
        // Only wheels[3] gets a puncture time, so the gauge stays white until its timer nears it.
        wheels[3].timeToPuncture = 30f;   // the others are left alone: cool tyres
        axles.frontAxle.leftWheel = wheels[0];
        axles.frontAxle.rightWheel = wheels[1];
        axles.rearAxle.leftWheel = wheels[2];
        axles.rearAxle.rightWheel = wheels[3];
        Image gauge = Obj("Gauge", null, typeof(Image), typeof(TirePressureChecker)).GetComponent<Image>();
        Engine.Step(3);
        Assert.Equal(Color.white, gauge.color);
        Assert.False(missions.is_almost_puncture_succeeded);
        // 22.5 s of a 30 s puncture time turns the gauge yellow and succeeds the almost-puncture
        // goal while unharmed still holds; at 30 s the gauge is red and unharmed fails.
        wheels[3].punctureTimer = 22.5f;
        Engine.Step();
        Assert.Equal(Color.yellow, gauge.color);
        Assert.True(missions.is_almost_puncture_succeeded);
        Assert.True(missions.is_unharmed_succeeded);
        wheels[3].punctureTimer = 30f;
        Engine.Step();
        Assert.Equal(Color.red, gauge.color);
        Assert.False(missions.is_unharmed_succeeded);
        NoScriptErrors();
    }

    [Fact]
    public void SpecialMissionsWinOnlyTheGoalsTheMissionSwitchedOn()
    {
        // is_speed_reaching_mission holds the target speed as a float: 52 is below 52.77 and 52.8
        // above it, and reaching it once stays recorded after the speed drops to 0.
        PlayerPrefs.SetFloat("is_speed_reaching_mission", 52.77f);
        PlayerPrefs.SetInt("is_sinner_mission", 1);
        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
        var on = Obj("Timer", null, typeof(SpecialMissions)).GetComponent<SpecialMissions>();
        Drivetrain drive = Obj("Car", "Car", typeof(Drivetrain)).GetComponent<Drivetrain>();
        drive.velo = 52f;
        Engine.Step();
        Assert.False(on.is_speed_reached);
        drive.velo = 52.8f;
        Engine.Step();
        drive.velo = 0f;
        Engine.Step();
        Assert.True(on.is_speed_reached);
        // beatTime takes the time and then the target: 140.1 against 140 fails, and an equal time
        // succeeds.
        on.beatTime(140.1f, 140f);
        Assert.False(on.is_target_time_succeeded);
        on.beatTime(140f, 140f);
        on.sinner();
        on.tireAlmostExplode();
        Assert.True(on.is_target_time_succeeded && on.is_sinner_succeeded && on.is_almost_puncture_succeeded);

        // With every mission key deleted, a fresh tracker wins none of the goals whatever the
        // speed, time or events.
        PlayerPrefs.DeleteAll();
        var off = Obj("Timer", null, typeof(SpecialMissions)).GetComponent<SpecialMissions>();
        drive.velo = 100f;
        Engine.Step();
        off.beatTime(1f, 0f);
        off.sinner();
        off.tireAlmostExplode();
        Assert.False(off.is_speed_reached || off.is_target_time_succeeded || off.is_sinner_succeeded || off.is_almost_puncture_succeeded
            || off.is_unharmed_succeeded || off.is_dont_leave_track_succeeded);
    }

    [Theory]
    [InlineData("isDamaged")]
    [InlineData("isLeftRoad")]
    [InlineData("sinner")]
    [InlineData("tireExplode")]
    public void TheUnharmedAndStayOnTrackGoalsHoldUntilLost(string how)
    {
        PlayerPrefs.SetInt("is_unharmed_mission", 1);
        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
        var sm = Obj("Timer", null, typeof(SpecialMissions)).GetComponent<SpecialMissions>();
        // Both goals read as succeeded after two frames, before anything has happened.
        Engine.Step(2);
        Assert.True(sm.is_unharmed_succeeded && sm.is_dont_leave_track_succeeded);
        // Keys starting with "is" are flags the tracker reads on its next frame; the others are
        // sent as messages. Damage and a tyre explosion fail unharmed only, while leaving the road
        // and cutting fail stay-on-track only.
        if (how.StartsWith("is")) PlayerPrefs.SetInt(how, 1);
        else sm.SendMessage(how);
        Engine.Step();
        bool harmed = how == "isDamaged" || how == "tireExplode";
        Assert.Equal(!harmed, sm.is_unharmed_succeeded);
        Assert.Equal(harmed, sm.is_dont_leave_track_succeeded);
    }

    /// <summary>
    /// Builds the finish screen after a race: coolMoneyAnimated starts hidden so its reveal can be
    /// timed, and one frame runs before the screen is returned.
    /// </summary>
    FinishCircle Finish()
    {
        timer.coolMoneyAnimated = Obj("CoolMoney", null, typeof(Text));
        timer.coolMoneyAnimated.SetActive(false);
        var f = Make<FinishCircle>();
        f.RewardedVidButton = Obj("Video", null, typeof(Button), typeof(Image));
        f.RewardedVidButtonMP = Obj("VideoMP", null, typeof(Button), typeof(Image));
        f.gameObject.SetActive(true);
        Engine.Step();
        return f;
    }

    [Fact]
    public void FinishCirclePaysTheGoalsRevealsThemAndLeaves()
    {
        // Track 3, mission 1 with 1000 in the bank; leaving the road before the finish fails
        // stay-on-track, so only the first goal is met.
        PlayerPrefs.SetInt("toLoad", 3);
        PlayerPrefs.SetInt("WhichMission", 1);
        PlayerPrefs.SetInt("is_unharmed_mission", 1);
        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
        PlayerPrefs.SetInt("mainMoney", 1000);
        PlayerPrefs.SetInt("coolMoney", 4);
        PlayerPrefs.SetInt("carInGame", 2);
        Race();
        Engine.Step();
        PlayerPrefs.SetInt("isLeftRoad", 1);
        Engine.Step();
        FinishCircle f = Finish();

        // The 1000 reward takes the money from 1000 to 2000, and the rewarded-video button text
        // shows the same 1000.
        Assert.Equal(2000, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal("Reward: 1000 $", f.RewardText.text);
        Assert.Equal("get +1000 $", f.RewardedButtonText.text);
        // Only the first achievement key is written and coolMoney goes from 4 to 5 for the one
        // goal met; the third objective shows the 160 s target as 2:40:00.
        Assert.Equal(1, PlayerPrefs.GetInt("L1_M1_A1"));
        Assert.False(PlayerPrefs.HasKey("L1_M1_A2") || PlayerPrefs.HasKey("L1_M1_A3"));
        Assert.Equal(5, PlayerPrefs.GetInt("coolMoney"));
        Assert.Equal(("Unharmed", "Stay on track", "2:40:00"), (f.objective1.text, f.objective2.text, f.objective3.text));
        Assert.Equal(("Unnamed", "WARNYU"), (f.userName.text, f.carName.text));
        Assert.False(f.UI.activeSelf || f.timer.activeSelf);

        // The pipa and iksz marks change in steps about 0.6 s apart from about 5 s on, and the +1
        // cool-money text appears only after the third step.
        Engine.Run(4.9f);
        Assert.False(timer.coolMoneyAnimated.activeSelf);
        Engine.Run(0.2f);
        Assert.True(f.pipa1.activeSelf && !f.iksz1.activeSelf && f.pipa2.activeSelf);
        Engine.Run(0.6f);
        Assert.True(f.iksz2.activeSelf && !f.pipa2.activeSelf && f.pipa3.activeSelf);
        Engine.Run(0.6f);
        Assert.True(f.iksz3.activeSelf && !timer.coolMoneyAnimated.activeSelf);
        Engine.Run(0.6f);
        Assert.True(timer.coolMoneyAnimated.activeSelf);
        Assert.Equal("+1", timer.coolMoneyAnimated.GetComponent<Text>().text);
        NoScriptErrors();

        // Restart and BackToMenu each load scene 2 within a few frames and restore volume to 1;
        // only BackToMenu sets isToMenu and toLoad to 1.
        f.Restart();
        Engine.Step(12);
        Assert.Equal((2, 0, 1f), (SceneManager.GetActiveScene().buildIndex, PlayerPrefs.GetInt("isToMenu"), AudioListener.volume));
        SceneManager.LoadScene(0);
        AudioListener.volume = 0; // muted again, as at the finish
        f.BackToMenu();
        Engine.Step(12);
        Assert.Equal((2, 1, 1, 1f), (SceneManager.GetActiveScene().buildIndex, PlayerPrefs.GetInt("isToMenu"), PlayerPrefs.GetInt("toLoad"), AudioListener.volume));
    }

    /// <summary>
    /// Each row gives track, mission, goals met, expected money from 0 and the achievement key
    /// prefix. Totals depend on track and mission: no goals pays 1000 on track 4 but 500 on track
    /// 7, and track 9 mission 2 with speed pays 500 and writes no keys or coins.
    /// </summary>
    [Theory]
    [InlineData(4, 0, "", 1000, null)]
    [InlineData(5, 2, "speed sinner time", 3500, "L3_M2_A")]
    [InlineData(8, 3, "almost speed time", 6000, "L6_M3_A")]
    [InlineData(6, 1, "unharmed track time", 3500, "L4_M1_A")]
    [InlineData(7, 1, "", 500, "L5_M1_A")]
    [InlineData(9, 2, "speed", 500, null)]
    public void ThePayoutIsTheBaseAndTheGoalsOfTheTracksMission(int track, int mission, string goals, int reward, string keys)
    {
        PlayerPrefs.SetInt("toLoad", track);
        PlayerPrefs.SetInt("WhichMission", mission);
        Race();
        Engine.Step();
        // The goal flags are set directly after one frame, so the payout reads them without a race
        // being run.
        missions.is_unharmed_succeeded = goals.Contains("unharmed");
        missions.is_dont_leave_track_succeeded = goals.Contains("track");
        missions.is_target_time_succeeded = goals.Contains("time");
        missions.is_speed_reached = goals.Contains("speed");
        missions.is_sinner_succeeded = goals.Contains("sinner");
        missions.is_almost_puncture_succeeded = goals.Contains("almost");
        FinishCircle f = Finish();

        Assert.Equal(reward, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal("Reward: " + reward + " $", f.RewardText.text);
        // coolMoney grows by one per goal named but stays 0 when the row expects no keys; with
        // keys, all three achievement keys are 1 exactly when some goal was met.
        Assert.Equal(keys == null ? 0 : goals.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Length, PlayerPrefs.GetInt("coolMoney"));
        for (int a = 1; keys != null && a <= 3; a++)
            Assert.Equal(goals != "", PlayerPrefs.GetInt(keys + a) == 1);
        NoScriptErrors();
    }

    [Fact]
    public void FinishSprintPaysTheFixedGoalsAndShowsTheCanvasInSlowMotion()
    {
        // With no goals set, the sprint finish still pays 2200, taking 100 to 2300, and shows a
        // fixed mark pattern with time slowed to 0.1 and audio muted.
        PlayerPrefs.SetInt("mainMoney", 100);
        PlayerPrefs.SetInt("carInGame", 1);
        var f = Make<FinishSprint>();
        f.Canvas.SetActive(false);
        f.cameraBlur.SetActive(false);
        f.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal(2300, PlayerPrefs.GetInt("mainMoney"));
        Assert.Equal(("racer_one", "GTR R34"), (f.userName.text, f.carName.text));
        Assert.True(f.pipa1.activeSelf && f.iksz2.activeSelf && f.pipa3.activeSelf && !f.pipa2.activeSelf);
        Assert.False(f.UI.activeSelf || f.timer.activeSelf);
        Assert.Equal((0.1f, 0f), (Time.timeScale, AudioListener.volume));
        // The canvas and blur camera appear between 0.35 s and 0.45 s of run time, and the game
        // then pauses at timeScale 0.
        Engine.Run(0.35f);
        Assert.False(f.Canvas.activeSelf);
        Engine.Run(0.1f);
        Assert.True(f.Canvas.activeSelf && f.cameraBlur.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        NoScriptErrors();

        // Restart reloads the active scene, 5 here, and restores timeScale and volume; BackToMenu
        // loads scene 1 and sets toLoad to 1.
        SceneManager.LoadScene(5);
        f.Restart();
        Assert.Equal((5, 1f, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale, AudioListener.volume));
        AudioListener.volume = 0; // muted again, as at the finish
        f.BackToMenu();
        Assert.Equal((1, 1, 1f), (SceneManager.GetActiveScene().buildIndex, PlayerPrefs.GetInt("toLoad"), AudioListener.volume));
    }
}
