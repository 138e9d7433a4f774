/*
 * Tests the mission panel, which takes its track from toLoad (scene 5 reads keys starting L3,
 * scene 3 reads L1) and shows and saves that track's missions. Each test presets PlayerPrefs,
 * builds the panel with Panel, opens it with MissionExtension, then steps with NextMission and
 * PrewMission. After each step it checks the texts, the six mark objects and the rule keys left
 * for the race.
 */
using UnityEngine;
using Xunit;

public class MissionsTests : EngineTest
{
    static missions Panel(int scene)
    {
        // toLoad is set before the panel is built, and CanvasMission starts hidden so each test
        // can see whether MissionExtension shows it.
        PlayerPrefs.SetInt("toLoad", scene);
        var m = Make<missions>();
        m.CanvasMission.SetActive(false);
        m.gameObject.SetActive(true);
        return m;
    }

    /// <summary>
    /// Order is pipa1 to pipa3, then iksz1 to iksz3.
    /// </summary>
    static bool[] Marks(missions m) => new[] { m.pipa1.activeSelf, m.pipa2.activeSelf, m.pipa3.activeSelf, m.iksz1.activeSelf, m.iksz2.activeSelf, m.iksz3.activeSelf };

    [Fact]
    public void MissionPanelShowsTheTracksMissionBestLapAndGoalsAndSteps()
    {
        PlayerPrefs.SetInt("WhichMissionL3", 2);
        PlayerPrefs.SetFloat("hu_best_lap", 125.5f);
        PlayerPrefs.SetInt("L3_M2_A1", 1);
        PlayerPrefs.SetInt("L3_M2_A3", 1);
        // In multiplayer MissionExtension leaves the panel closed; the same call with
        // isMultiPlayer 0 opens it.
        PlayerPrefs.SetInt("isMultiPlayer", 1);
        var m = Panel(5);
        m.MissionExtension();
        Assert.False(m.CanvasMission.activeSelf);

        PlayerPrefs.SetInt("isMultiPlayer", 0);
        m.MissionExtension();
        Assert.True(m.CanvasMission.activeSelf);
        Assert.Equal("Missi0n 2", m.text1.text);
        // 125.5 seconds is 2 minutes 5.5 seconds, shown with two decimals as 2:05.50.
        Assert.Equal("2:05.50", m.playersBestLap.text);
        // Only A1 and A3 are set for mission 2, so pipa1, pipa3 and iksz2 show: a set key shows
        // its pipa, an unset one its iksz.
        Assert.Equal(new[] { true, false, true, false, true, false }, Marks(m));
        Assert.Equal(119f, PlayerPrefs.GetFloat("time_to_beat"));
        Assert.Equal(1, PlayerPrefs.GetInt("is_sinner_mission"));
        m.openInfo();
        Assert.True(m.missionsInfoMenu.activeSelf);
        Assert.Equal(new[] { "175 Kph", "Penalty", "1:59:00" }, new[] { m.firstac.text, m.secondac.text, m.thirdac.text });
        m.closeInfo();
        Assert.False(m.missionsInfoMenu.activeSelf);

        // From mission 2 the first press reaches 3 and the second stays at 3, and the choice is
        // saved both per track and as WhichMission.
        m.NextMission();
        m.NextMission();
        Assert.Equal("Missi0n 3", m.text1.text);
        Assert.Equal(3, PlayerPrefs.GetInt("WhichMissionL3"));
        Assert.Equal(3, PlayerPrefs.GetInt("WhichMission"));
        // The mission goes 3, 2, 1, 0, then stays at 0: training is the lower end, and it clears
        // every mark and rule key.
        for (int i = 0; i < 4; i++) m.PrewMission();
        Assert.Equal("tRaining", m.text1.text);
        Assert.Equal(0, PlayerPrefs.GetInt("WhichMissionL3"));
        Assert.Equal(new bool[6], Marks(m));
        Assert.Equal(0f, PlayerPrefs.GetFloat("time_to_beat"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("is_speed_reaching_mission"));
        Assert.Equal(0, PlayerPrefs.GetInt("is_sinner_mission"));

        PlayerPrefs.DeleteKey("hu_best_lap");
        m.lapBestTimeSetter();
        Assert.Equal("-", m.playersBestLap.text);
        m.CloseCanvas();
        Assert.False(m.CanvasMission.activeSelf);
        NoScriptErrors();
    }

    /// <summary>Each track's three missions write their own rules, read their own goal keys and save the choice.</summary>
    [Theory]
    [InlineData(3, 1, "it_best_lap", 160, 140, 52.77f, 120, 61.11f)]
    [InlineData(4, 2, "hillclimb_best_lap", 240, 220, 44.44f, 190, 55.55f)]
    [InlineData(5, 3, "hu_best_lap", 130, 119, 48.61f, 110, 61.11f)]
    [InlineData(6, 4, "au_best_lap", 135, 120, 47.22f, 110, 58.33f)]
    [InlineData(7, 5, "bg_best_lap", 190, 176, 52.77f, 170, 63.88f)]
    [InlineData(8, 6, "gr_best_lap", 135, 123, 54.16f, 118, 63.88f)]
    public void EachMissionWritesItsRuleKeys(int scene, int track, string bestLapKey, float t1, float t2, float speed2, float t3, float speed3)
    {
        PlayerPrefs.SetFloat(bestLapKey, 61f);
        // Mission n gets only its own An key, so at mission n only pipa n and the other two iksz
        // marks show.
        for (int mission = 1; mission <= 3; mission++) PlayerPrefs.SetInt($"L{track}_M{mission}_A{mission}", 1);
        var m = Panel(scene);
        m.MissionExtension();
        Assert.Equal("tRaining", m.text1.text);
        Assert.Equal("1:01.00", m.playersBestLap.text);

        string[] flags = { "dont_leave_track_mission", "is_unharmed_mission", "is_sinner_mission", "is_almost_puncture_mission", "is_puncture_mission", "is_suicide_mission" };
        var expected = new[] { new[] { 1, 1, 0, 0, 0, 0 }, new[] { 0, 0, 1, 0, 0, 0 }, new[] { 0, 0, 0, 1, 0, 0 } };
        float[] times = { t1, t2, t3 }, speeds = { 0, speed2, speed3 };
        for (int mission = 1; mission <= 3; mission++)
        {
            // From training each press moves up one mission and rewrites all six flags, leaving
            // only that mission's rules on.
            m.NextMission();
            Assert.Equal(mission, PlayerPrefs.GetInt($"WhichMissionL{track}"));
            Assert.Equal(times[mission - 1], PlayerPrefs.GetFloat("time_to_beat"));
            Assert.Equal(speeds[mission - 1], PlayerPrefs.GetFloat("is_speed_reaching_mission"));
            Assert.Equal(expected[mission - 1], System.Array.ConvertAll(flags, k => PlayerPrefs.GetInt(k)));
            Assert.Equal(new[] { mission == 1, mission == 2, mission == 3, mission != 1, mission != 2, mission != 3 }, Marks(m));
        }
    }
}
