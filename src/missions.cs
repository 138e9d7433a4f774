/*
 * Drives a single-player mission-selection panel. It reads the chosen level and mission from
 * PlayerPrefs, fills six labels and three marker pairs, and writes the selected mission's rule
 * flags and target time back to PlayerPrefs. MissionExtension is the entry point: it sets
 * sceneToChangeTo and missionNumber, then calls missionSetter and lapBestTimeSetter, which both
 * branch on those two fields. NextMission and PrewMission keep missionNumber within 0 to 3, redraw
 * through missionSetter and save the choice through missionNumSetter. The info panel copies the
 * current achievement labels, so missionSetter must have run before openInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class missions : MonoBehaviour {

    /// <summary>
    /// Root of the mission panel; MissionExtension shows it and CloseCanvas hides it, and no other
    /// method here toggles it.
    /// </summary>
    public GameObject CanvasMission;
    /// <summary>
    /// missionSetter writes text1 to text6 in a fixed layout: text1 is the title, text2 the lap
    /// count, text3 the achievements header, and text4 to text6 the three achievement names. text6
    /// always holds the lap time to beat as m:ss:00.
    /// </summary>
    public Text text1;
    public Text text2;
    public Text text3;
    public Text text4;
    public Text text5;
    public Text text6;
    /// <summary>
    /// Shows bestLap formatted as minutes:seconds, or "-" when no best lap is stored.
    /// </summary>
    public Text playersBestLap;
    /// <summary>
    /// Only lapBestTimeSetter sets this. For a scene outside 3 to 8 it keeps its previous value,
    /// which starts at 0.
    /// </summary>
    float bestLap;
    /// <summary>
    /// pipa1..3 and iksz1..3 form one pair per achievement slot. iksz_pipa_setter always leaves
    /// exactly one of each pair active, and the training case hides both.
    /// </summary>
    public GameObject pipa1;
    public GameObject pipa2;
    public GameObject pipa3;
    public GameObject iksz1;
    public GameObject iksz2;
    public GameObject iksz3;
    /// <summary>
    /// 0 selects training and 1 to 3 select missions. NextMission and PrewMission keep it inside
    /// 0..3, and missionSetter draws nothing for any other value.
    /// </summary>
    int missionNumber;
    /// <summary>
    /// Read from the "toLoad" key. Values 3 to 8 pick one of six levels, and each level has its own
    /// mission key and best-lap key. Any other value makes every switch in this class fall through
    /// with no effect.
    /// </summary>
    int sceneToChangeTo;
    /// <summary>
    /// Info panel toggled by openInfo and closeInfo. Its three headers are copied from text4 to
    /// text6 when it opens.
    /// </summary>
    public GameObject missionsInfoMenu;
    /// <summary>
    /// The *ac labels receive the achievement names in openInfo. The *acInfo labels receive the
    /// descriptions directly in missionSetter.
    /// </summary>
    public Text firstac;
    public Text firstacInfo;
    public Text secondac;
    public Text secondacInfo;
    public Text thirdac;
    public Text thirdacInfo;

    /// <summary>
    /// Fills and shows the panel from stored choices. Nothing happens when "isMultiPlayer" is
    /// non-zero. A missing key reads as 0, so the panel opens by default.
    /// </summary>
    public void MissionExtension()
    {
        if (PlayerPrefs.GetInt("isMultiPlayer") == 0)
        {
            // Shared last-used mission number. It stays in effect only when sceneToChangeTo is
            // outside 3 to 8; otherwise the per-level key below replaces it.
            missionNumber = PlayerPrefs.GetInt("WhichMission");
            sceneToChangeTo = PlayerPrefs.GetInt("toLoad");
            CanvasMission.SetActive(true);
            // Each level remembers its own mission. For example, with toLoad = 5 the value comes
            // from "WhichMissionL3", and missionNumSetter writes that same key back.
            switch (sceneToChangeTo)
            {
                case 3:
                    missionNumber = PlayerPrefs.GetInt("WhichMissionL1");
                    break;
                case 4:
                    missionNumber = PlayerPrefs.GetInt("WhichMissionL2");
                    break;
                case 5:
                    missionNumber = PlayerPrefs.GetInt("WhichMissionL3");
                    break;
                case 6:
                    missionNumber = PlayerPrefs.GetInt("WhichMissionL4");
                    break;
                case 7:
                    missionNumber = PlayerPrefs.GetInt("WhichMissionL5");
                    break;
                case 8:
                    missionNumber = PlayerPrefs.GetInt("WhichMissionL6");
                    break;
            }
            // missionSetter must run after both fields are set, because it branches on
            // sceneToChangeTo and then on missionNumber.
            missionSetter();
            lapBestTimeSetter();
        }
    }

    /// <summary>
    /// Loads the stored best lap for the level in sceneToChangeTo and writes it to playersBestLap.
    /// The stored value is treated as seconds.
    /// </summary>
    public void lapBestTimeSetter()
    {
        // Each level has its own best-lap key. A key that was never written reads as 0, which the
        // check below shows as "-".
        switch (sceneToChangeTo)
        {
            case 3:
                bestLap = PlayerPrefs.GetFloat("it_best_lap");
                break;
            case 4:
                bestLap = PlayerPrefs.GetFloat("hillclimb_best_lap");
                break;
            case 5:
                bestLap = PlayerPrefs.GetFloat("hu_best_lap");
                break;
            case 6:
                bestLap = PlayerPrefs.GetFloat("au_best_lap");
                break;
            case 7:
                bestLap = PlayerPrefs.GetFloat("bg_best_lap");
                break;
            case 8:
                bestLap = PlayerPrefs.GetFloat("gr_best_lap");
                break;
        }
        // 0 means no lap has been recorded, because PlayerPrefs returns 0 for a missing float key.
        if (bestLap != 0)
        {
            // The cast binds before the division, so this is integer division of the truncated
            // seconds. Example: bestLap 125.5 gives 125 / 60 = 2 minutes.
            int minutes = (int)bestLap / 60;
            // Continuing the example, 125.5 % 60 is 5.5. Formatted as "00.00", the label becomes
            // "2:05.50".
            float sec = bestLap % 60;
            playersBestLap.text = minutes.ToString("0") + ":" + sec.ToString("00.00");
        }
        else
        {
            playersBestLap.text = "-";
        }
    }

    /// <summary>
    /// Draws the selected mission and stores its rules in PlayerPrefs. Only the level and mission
    /// pair picked by the two switches writes labels or markers. For pairs outside 3..8 and 0..3,
    /// all labels and markers stay as they were.
    /// </summary>
    public void missionSetter()
    {
        // Every rule key is cleared before the switch, so flags from the previously shown mission
        // don't carry over. Training sets none of them back, which leaves every rule at 0.
        PlayerPrefs.SetFloat("time_to_beat", 0);
        //sebesség küszöbhöz maximum
        PlayerPrefs.SetFloat("is_speed_reaching_mission", 0);
        //kap kiszúrást
        PlayerPrefs.SetInt("is_puncture_mission", 0);
        PlayerPrefs.SetInt("is_almost_puncture_mission", 0);
        PlayerPrefs.SetInt("is_sinner_mission", 0);
        //ne lépj ki a pályáról
        PlayerPrefs.SetInt("dont_leave_track_mission", 0);
        PlayerPrefs.SetInt("is_suicide_mission", 0);
        PlayerPrefs.SetInt("is_unharmed_mission", 0);
        // All six levels share one pattern. Mission 1 sets the unharmed and stay-on-track flags,
        // mission 2 sets a speed target and the penalty flag, and mission 3 sets the
        // almost-puncture flag and a speed target. Every mission also sets a lap time.
        switch (sceneToChangeTo)
        {
            case 3:
                // The inner switch uses missionNumber as already adjusted by MissionExtension or
                // by the next/previous buttons.
                switch (missionNumber)
                {
                    // Training hides all six markers directly instead of calling iksz_pipa_setter,
                    // because training has no achievements to show.
                    case 0://training

                        text1.text = "tRaining";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:\t\t\t\t\t\t\t-";
                        text4.text = "-";
                        text5.text = "-";
                        text6.text = "-";
                        pipa1.SetActive(false);
                        pipa2.SetActive(false);
                        pipa3.SetActive(false);
                        iksz1.SetActive(false);
                        iksz2.SetActive(false);
                        iksz3.SetActive(false);
                        firstacInfo.text = "";
                        secondacInfo.text = "";
                        thirdacInfo.text = "";
                        break;
                    // The three achievement texts line up with the three markers. Slot 1 pairs
                    // with key suffix A1 and pipa1/iksz1, and so on.
                    case 1://first level 1st mission
                        text1.text = "Missi0n 1";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:";
                        text4.text = "unhaRmed";
                        text5.text = "Stay 0n tRack";
                        text6.text = "2:40:00";
                        firstacInfo.text = "d0n't scRatch y0uR caR";
                        secondacInfo.text = "d0n't leave the tRack";
                        thirdacInfo.text = "beat this lap time";
                        // Seconds, matching the label: 160 s is the "2:40:00" shown in text6.
                        PlayerPrefs.SetFloat("time_to_beat", 160);
                        //ne lépj ki a pályáról
                        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
                        PlayerPrefs.SetInt("is_unharmed_mission", 1);
                        // Keys follow L<level>_M<mission>_A<slot>. Only the value 1 counts as
                        // achieved; a missing key reads as 0 and shows the iksz marker.
                        iksz_pipa_setter(PlayerPrefs.GetInt("L1_M1_A1"), PlayerPrefs.GetInt("L1_M1_A2"), PlayerPrefs.GetInt("L1_M1_A3"));
                        break;
                    case 2://first level 2nd mission
                        text1.text = "Missi0n 2";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "190 Kph";
                        text5.text = "Penalty";
                        text6.text = "2:20:00";
                        firstacInfo.text = "Reach this speed";
                        secondacInfo.text = "get penalty";
                        thirdacInfo.text = "beat this lap time";
                        // Matches the shown "190 Kph" divided by 3.6 (190 / 3.6 ≈ 52.78). The
                        // other speed targets follow the same relation, for example 61.11 for 220
                        // Kph.
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 52.77f);
                        PlayerPrefs.SetInt("is_sinner_mission", 1);

                        PlayerPrefs.SetFloat("time_to_beat", 140);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L1_M2_A1"), PlayerPrefs.GetInt("L1_M2_A2"), PlayerPrefs.GetInt("L1_M2_A3"));
                        break;
                    case 3://first level 3rd mission
                        text1.text = "Missi0n 3";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "0verheated";
                        text5.text = "220 Kph";
                        text6.text = "2:00:00";
                        firstacInfo.text = "buRn0ut until y0uR tiRe alm0st expl0des";
                        secondacInfo.text = "Reach this speed";
                        thirdacInfo.text = "beat this lap time";
                        // Mission 3 pairs the almost-puncture flag with a speed target. It does
                        // not set the unharmed or stay-on-track flags, so those remain 0 from the
                        // reset above.
                        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 61.11f);
                        PlayerPrefs.SetFloat("time_to_beat", 120);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L1_M3_A1"), PlayerPrefs.GetInt("L1_M3_A2"), PlayerPrefs.GetInt("L1_M3_A3"));
                        break;
                }
                break;
            case 4:
                // This level shows "-" as the lap count for every mission, including training. The
                // other five levels show a number.
                switch (missionNumber)
                {
                    case 0://training
                        text1.text = "tRaining";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t-";
                        text3.text = "achievements:\t\t\t\t\t\t\t-";
                        text4.text = "-";
                        text5.text = "-";
                        text6.text = "-";
                        firstacInfo.text = "";
                        secondacInfo.text = "";
                        thirdacInfo.text = "";
                        pipa1.SetActive(false);
                        pipa2.SetActive(false);
                        pipa3.SetActive(false);
                        iksz1.SetActive(false);
                        iksz2.SetActive(false);
                        iksz3.SetActive(false);
                        break;
                    case 1://2nd level 1st mission
                        text1.text = "Missi0n 1";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t-";
                        text3.text = "achievements:";
                        text4.text = "unhaRmed";
                        text5.text = "Stay 0n tRack";
                        text6.text = "4:00:00";
                        firstacInfo.text = "d0n't scRatch y0uR caR";
                        secondacInfo.text = "d0n't leave the tRack";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("time_to_beat", 240f);
                        //ne lépj ki a pályáról
                        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
                        PlayerPrefs.SetInt("is_unharmed_mission", 1);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L2_M1_A1"), PlayerPrefs.GetInt("L2_M1_A2"), PlayerPrefs.GetInt("L2_M1_A3"));
                        break;
                    case 2://2nd level 2nd mission
                        text1.text = "Missi0n 2";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t-";
                        text3.text = "achievements:";
                        text4.text = "160 Kph";
                        text5.text = "Penalty";
                        text6.text = "3:40:00";
                        firstacInfo.text = "Reach this speed";
                        secondacInfo.text = "get penalty";
                        thirdacInfo.text = "beat this lap time";
                        // 44.44 is 160 / 3.6, matching the "160 Kph" label; 220 s is the "3:40:00"
                        // shown.
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 44.44f);
                        PlayerPrefs.SetInt("is_sinner_mission", 1);

                        PlayerPrefs.SetFloat("time_to_beat", 220f);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L2_M2_A1"), PlayerPrefs.GetInt("L2_M2_A2"), PlayerPrefs.GetInt("L2_M2_A3"));
                        break;
                    case 3://2nd level 3rd mission
                        text1.text = "Missi0n 3";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t-";
                        text3.text = "achievements:";
                        text4.text = "0verheated";
                        text5.text = "200 Kph";
                        text6.text = "3:10:00";
                        firstacInfo.text = "buRn0ut until y0uR tiRe alm0st expl0des";
                        secondacInfo.text = "Reach this speed";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 55.55f);
                        PlayerPrefs.SetFloat("time_to_beat", 190f);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L2_M3_A1"), PlayerPrefs.GetInt("L2_M3_A2"), PlayerPrefs.GetInt("L2_M3_A3"));
                        break;
                }
                break;
            case 5:
                switch (missionNumber)
                {
                    case 0://training
                        text1.text = "tRaining";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:\t\t\t\t\t\t\t-";
                        text4.text = "-";
                        text5.text = "-";
                        text6.text = "-";
                        firstacInfo.text = "";
                        secondacInfo.text = "";
                        thirdacInfo.text = "";
                        pipa1.SetActive(false);
                        pipa2.SetActive(false);
                        pipa3.SetActive(false);
                        iksz1.SetActive(false);
                        iksz2.SetActive(false);
                        iksz3.SetActive(false);
                        break;
                    case 1://3rd level 1st mission
                        text1.text = "Missi0n 1";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:";
                        text4.text = "unhaRmed";
                        text5.text = "Stay 0n tRack";
                        text6.text = "2:10:00";
                        firstacInfo.text = "d0n't scRatch y0uR caR";
                        secondacInfo.text = "d0n't leave the tRack";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("time_to_beat", 130);
                        //ne lépj ki a pályáról
                        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
                        PlayerPrefs.SetInt("is_unharmed_mission", 1);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L3_M1_A1"), PlayerPrefs.GetInt("L3_M1_A2"), PlayerPrefs.GetInt("L3_M1_A3"));
                        break;
                    case 2://3rd level 2nd mission
                        text1.text = "Missi0n 2";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "175 Kph";
                        text5.text = "Penalty";
                        text6.text = "1:59:00";
                        firstacInfo.text = "Reach this speed";
                        secondacInfo.text = "get penalty";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 48.61f);
                        PlayerPrefs.SetInt("is_sinner_mission", 1);

                        // 119 s is the "1:59:00" shown in text6.
                        PlayerPrefs.SetFloat("time_to_beat", 119);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L3_M2_A1"), PlayerPrefs.GetInt("L3_M2_A2"), PlayerPrefs.GetInt("L3_M2_A3"));
                        break;
                    case 3://3rd level 3rd mission
                        text1.text = "Missi0n 3";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "0verheated";
                        text5.text = "220 Kph";
                        text6.text = "1:50:00";
                        firstacInfo.text = "buRn0ut until y0uR tiRe alm0st expl0des";
                        secondacInfo.text = "Reach this speed";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 61.11f);
                        PlayerPrefs.SetFloat("time_to_beat", 110);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L3_M3_A1"), PlayerPrefs.GetInt("L3_M3_A2"), PlayerPrefs.GetInt("L3_M3_A3"));
                        break;
                }
                break;
            case 6:
                switch (missionNumber)
                {
                    case 0://training
                        text1.text = "tRaining";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:\t\t\t\t\t\t\t-";
                        text4.text = "-";
                        text5.text = "-";
                        text6.text = "-";
                        firstacInfo.text = "";
                        secondacInfo.text = "";
                        thirdacInfo.text = "";
                        pipa1.SetActive(false);
                        pipa2.SetActive(false);
                        pipa3.SetActive(false);
                        iksz1.SetActive(false);
                        iksz2.SetActive(false);
                        iksz3.SetActive(false);
                        break;
                    case 1://4th level 1st mission
                        text1.text = "Missi0n 1";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:";
                        text4.text = "unhaRmed";
                        text5.text = "Stay 0n tRack";
                        text6.text = "2:15:00";
                        firstacInfo.text = "d0n't scRatch y0uR caR";
                        secondacInfo.text = "d0n't leave the tRack";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("time_to_beat", 135);
                        //ne lépj ki a pályáról
                        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
                        PlayerPrefs.SetInt("is_unharmed_mission", 1);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L4_M1_A1"), PlayerPrefs.GetInt("L4_M1_A2"), PlayerPrefs.GetInt("L4_M1_A3"));
                        break;
                    case 2://4th level 2nd mission
                        text1.text = "Missi0n 2";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "170 Kph";
                        text5.text = "Penalty";
                        text6.text = "2:00:00";
                        firstacInfo.text = "Reach this speed";
                        secondacInfo.text = "get penalty";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 47.22f);
                        PlayerPrefs.SetInt("is_sinner_mission", 1);

                        PlayerPrefs.SetFloat("time_to_beat", 120);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L4_M2_A1"), PlayerPrefs.GetInt("L4_M2_A2"), PlayerPrefs.GetInt("L4_M2_A3"));
                        break;
                    case 3://4th level 3rd mission
                        text1.text = "Missi0n 3";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "0verheated";
                        text5.text = "210 Kph";
                        text6.text = "1:50:00";
                        firstacInfo.text = "buRn0ut until y0uR tiRe alm0st expl0des";
                        secondacInfo.text = "Reach this speed";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 58.33f);
                        PlayerPrefs.SetFloat("time_to_beat", 110f);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L4_M3_A1"), PlayerPrefs.GetInt("L4_M3_A2"), PlayerPrefs.GetInt("L4_M3_A3"));
                        break;
                }
                break;
            case 7:
                switch (missionNumber)
                {
                    case 0://training
                        text1.text = "tRaining";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:\t\t\t\t\t\t\t-";
                        text4.text = "-";
                        text5.text = "-";
                        text6.text = "-";
                        firstacInfo.text = "";
                        secondacInfo.text = "";
                        thirdacInfo.text = "";
                        pipa1.SetActive(false);
                        pipa2.SetActive(false);
                        pipa3.SetActive(false);
                        iksz1.SetActive(false);
                        iksz2.SetActive(false);
                        iksz3.SetActive(false);
                        break;
                    case 1://5th level 1st mission
                        text1.text = "Missi0n 1";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:";
                        text4.text = "unhaRmed";
                        text5.text = "Stay 0n tRack";
                        text6.text = "3:10:00";
                        firstacInfo.text = "d0n't scRatch y0uR caR";
                        secondacInfo.text = "d0n't leave the tRack";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("time_to_beat", 190);
                        //ne lépj ki a pályáról
                        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
                        PlayerPrefs.SetInt("is_unharmed_mission", 1);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L5_M1_A1"), PlayerPrefs.GetInt("L5_M1_A2"), PlayerPrefs.GetInt("L5_M1_A3"));
                        break;
                    case 2://5th level 2nd mission
                        text1.text = "Missi0n 2";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "190 Kph";
                        text5.text = "Penalty";
                        text6.text = "2:56:00";
                        firstacInfo.text = "Reach this speed";
                        secondacInfo.text = "get penalty";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 52.77f);
                        PlayerPrefs.SetInt("is_sinner_mission", 1);
                        // 176 s is the "2:56:00" shown.
                        PlayerPrefs.SetFloat("time_to_beat", 176);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L5_M2_A1"), PlayerPrefs.GetInt("L5_M2_A2"), PlayerPrefs.GetInt("L5_M2_A3"));
                        break;
                    case 3://5th level 3rd mission
                        text1.text = "Missi0n 3";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "0verheated";
                        text5.text = "230 Kph";
                        text6.text = "2:50:00";
                        firstacInfo.text = "buRn0ut until y0uR tiRe alm0st expl0des";
                        secondacInfo.text = "Reach this speed";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 63.88f);
                        PlayerPrefs.SetFloat("time_to_beat", 170);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L5_M3_A1"), PlayerPrefs.GetInt("L5_M3_A2"), PlayerPrefs.GetInt("L5_M3_A3"));
                        break;
                }
                break;
            case 8:
                switch (missionNumber)
                {
                    case 0://training
                        text1.text = "tRaining";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:\t\t\t\t\t\t\t-";
                        text4.text = "-";
                        text5.text = "-";
                        text6.text = "-";
                        firstacInfo.text = "";
                        secondacInfo.text = "";
                        thirdacInfo.text = "";
                        pipa1.SetActive(false);
                        pipa2.SetActive(false);
                        pipa3.SetActive(false);
                        iksz1.SetActive(false);
                        iksz2.SetActive(false);
                        iksz3.SetActive(false);
                        break;
                    case 1://6th level 1st mission
                        text1.text = "Missi0n 1";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t1";
                        text3.text = "achievements:";
                        text4.text = "unhaRmed";
                        text5.text = "Stay 0n tRack";
                        text6.text = "2:15:00";
                        firstacInfo.text = "d0n't scRatch y0uR caR";
                        secondacInfo.text = "d0n't leave the tRack";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("time_to_beat", 135);
                        //ne lépj ki a pályáról
                        PlayerPrefs.SetInt("dont_leave_track_mission", 1);
                        PlayerPrefs.SetInt("is_unharmed_mission", 1);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L6_M1_A1"), PlayerPrefs.GetInt("L6_M1_A2"), PlayerPrefs.GetInt("L6_M1_A3"));
                        break;
                    case 2://6th level 2nd mission
                        text1.text = "Missi0n 2";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "195 Kph";
                        text5.text = "Penalty";
                        text6.text = "2:03:00";
                        firstacInfo.text = "Reach this speed";
                        secondacInfo.text = "get penalty";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 54.16f);
                        PlayerPrefs.SetInt("is_sinner_mission", 1);

                        // 54.16 is 195 / 3.6 rounded down; 123 s is the "2:03:00" shown.
                        PlayerPrefs.SetFloat("time_to_beat", 123);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L6_M2_A1"), PlayerPrefs.GetInt("L6_M2_A2"), PlayerPrefs.GetInt("L6_M2_A3"));
                        break;
                    case 3://6th level 3rd mission
                        text1.text = "Missi0n 3";
                        text2.text = "Laps:\t\t\t\t\t\t\t\t\t\t2";
                        text3.text = "achievements:";
                        text4.text = "0verheated";
                        text5.text = "230 Kph";
                        text6.text = "1:58:00";
                        firstacInfo.text = "buRn0ut until y0uR tiRe alm0st expl0des";
                        secondacInfo.text = "Reach this speed";
                        thirdacInfo.text = "beat this lap time";
                        PlayerPrefs.SetInt("is_almost_puncture_mission", 1);
                        PlayerPrefs.SetFloat("is_speed_reaching_mission", 63.88f);
                        PlayerPrefs.SetFloat("time_to_beat", 118);
                        iksz_pipa_setter(PlayerPrefs.GetInt("L6_M3_A1"), PlayerPrefs.GetInt("L6_M3_A2"), PlayerPrefs.GetInt("L6_M3_A3"));
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Sets the three marker pairs from stored achievement states. Each argument is checked on its
    /// own: 1 activates pipa and hides iksz, and any other value, 0 included, does the reverse.
    /// </summary>
    public void iksz_pipa_setter(int a1, int a2, int a3)
    {
        if (a1 == 1)
        {
            pipa1.SetActive(true);
            iksz1.SetActive(false);
        }
        else
        {
            pipa1.SetActive(false);
            iksz1.SetActive(true);
        }

        if (a2 == 1)
        {
            pipa2.SetActive(true);
            iksz2.SetActive(false);
        }
        else
        {
            pipa2.SetActive(false);
            iksz2.SetActive(true);
        }

        if (a3 == 1)
        {
            pipa3.SetActive(true);
            iksz3.SetActive(false);
        }
        else
        {
            pipa3.SetActive(false);
            iksz3.SetActive(true);
        }
    }

    /// <summary>
    /// Moves to the next mission on the current level. The check stops the value at 3; from 3, the
    /// call does nothing.
    /// </summary>
    public void NextMission()
    {
        if (missionNumber <= 2)
        {
            missionNumber++;
            // The panel is redrawn before the choice is saved. Both steps use the new
            // missionNumber.
            missionSetter();
            missionNumSetter();
        }
    }

    /// <summary>
    /// Moves to the previous mission. The check stops the value at 0, which is training; from 0,
    /// the call does nothing.
    /// </summary>
    public void PrewMission()
    {
        if (missionNumber >= 1)
        {
            missionNumber--;
            missionSetter();
            missionNumSetter();
        }
    }

    /// <summary>
    /// Saves missionNumber under the current level's key and under the shared "WhichMission" key.
    /// This lets MissionExtension restore the choice later, through either key.
    /// </summary>
    void missionNumSetter()
    {
        // If sceneToChangeTo is outside 3 to 8, nothing is written, not even the shared key.
        switch (sceneToChangeTo)
        {
            case 3:
                PlayerPrefs.SetInt("WhichMissionL1", missionNumber);
                PlayerPrefs.SetInt("WhichMission", missionNumber);
                break;
            case 4:
                PlayerPrefs.SetInt("WhichMissionL2", missionNumber);
                PlayerPrefs.SetInt("WhichMission", missionNumber);
                break;
            case 5:
                PlayerPrefs.SetInt("WhichMissionL3", missionNumber);
                PlayerPrefs.SetInt("WhichMission", missionNumber);
                break;
            case 6:
                PlayerPrefs.SetInt("WhichMissionL4", missionNumber);
                PlayerPrefs.SetInt("WhichMission", missionNumber);
                break;
            case 7:
                PlayerPrefs.SetInt("WhichMissionL5", missionNumber);
                PlayerPrefs.SetInt("WhichMission", missionNumber);
                break;
            case 8:
                PlayerPrefs.SetInt("WhichMissionL6", missionNumber);
                PlayerPrefs.SetInt("WhichMission", missionNumber);
                break;
        }
    }

    /// <summary>
    /// Only hides the panel. missionNumber, sceneToChangeTo and the PlayerPrefs values written by
    /// missionSetter are left unchanged.
    /// </summary>
    public void CloseCanvas()
    {
        CanvasMission.SetActive(false);
    }

    /// <summary>
    /// Opens the info panel with the current mission's achievement names. They come from text4 to
    /// text6, so if this runs before missionSetter the headers show whatever those labels held.
    /// </summary>
    public void openInfo()
    {

        missionsInfoMenu.SetActive(true);
        // The descriptions under these headers were already written by missionSetter, so only the
        // names need copying here.
        firstac.text = text4.text;
        secondac.text = text5.text;
        thirdac.text = text6.text;
    }


    /// <summary>
    /// Only hides the info panel; the headers keep their text until the next openInfo call.
    /// </summary>
    public void closeInfo()
    {
        missionsInfoMenu.SetActive(false);
    }
}
