/*
 * Each time the object is enabled, it looks up the saved paint and special colour for the car
 * index in carInGame. It publishes them as custom properties of the local Photon player, together
 * with the saved helmet and that car index, so other clients in the room can read them.
 */
using UnityEngine;
using System.Collections;

public class setColorMPMenu : Photon.PunBehaviour
{
    /// <summary>
    /// Both fields keep their earlier values when carInGame falls outside 0–13, so the last colours
    /// are sent again, or 0 on the first enable.
    /// </summary>
    private int whichColor;
    private int whichSpecColor;


    // Use this for initialization
    void OnEnable()
    {
        setOnlineColor();
    }


    private void setOnlineColor()
    {
        Debug.Log("SET ONLINE STUFF");

        // Each index reads a colour and spec-colour key pair; any key that was never saved reads
        // as 0.
        switch (PlayerPrefs.GetInt("carInGame"))
        {
            case 0:
                whichColor = PlayerPrefs.GetInt("VftsColor");
                whichSpecColor = PlayerPrefs.GetInt("VftsSpecColor");
                break;
            case 1:
                whichColor = PlayerPrefs.GetInt("VolgaColor");
                whichSpecColor = PlayerPrefs.GetInt("VolgaSpecColor");
                break;
            case 2:
                whichColor = PlayerPrefs.GetInt("WarnyuColor");
                whichSpecColor = PlayerPrefs.GetInt("WarnyuSpecColor");
                break;
            case 3:
                whichColor = PlayerPrefs.GetInt("melkusColor");
                whichSpecColor = PlayerPrefs.GetInt("melkusSpecColor");
                break;
            case 4:
                whichColor = PlayerPrefs.GetInt("GombszemuColor");
                whichSpecColor = PlayerPrefs.GetInt("GombszemuSpecColor");
                break;
            case 5:
                whichColor = PlayerPrefs.GetInt("RapidColor");
                whichSpecColor = PlayerPrefs.GetInt("RapidSpecColor");
                break;
            case 6:
                whichColor = PlayerPrefs.GetInt("ZapiColor");
                whichSpecColor = PlayerPrefs.GetInt("ZapiSpecColor");
                break;
            case 7:
                whichColor = PlayerPrefs.GetInt("ZastaColor");
                whichSpecColor = PlayerPrefs.GetInt("ZastaSpecColor");
                break;
            case 8:
                whichColor = PlayerPrefs.GetInt("T800Color");
                whichSpecColor = PlayerPrefs.GetInt("T800SpecColor");
                break;
            case 9:
                whichColor = PlayerPrefs.GetInt("KTrabiColor");
                whichSpecColor = PlayerPrefs.GetInt("KTrabiSpecColor");
                break;
            case 10:
                whichColor = PlayerPrefs.GetInt("DaciaColor");
                whichSpecColor = PlayerPrefs.GetInt("DaciaSpecColor");
                break;
            case 11:
                whichColor = PlayerPrefs.GetInt("KispolakColor");
                whichSpecColor = PlayerPrefs.GetInt("KispolakSpecColor");
                break;
            case 12:
                whichColor = PlayerPrefs.GetInt("DonkeyColor");
                whichSpecColor = PlayerPrefs.GetInt("DonkeySpecColor");
                break;
            case 13:
                whichColor = PlayerPrefs.GetInt("FavoritColor");
                whichSpecColor = PlayerPrefs.GetInt("FavoritSpecColor");
                break;

            default:
                break;
        }

        // c and ht refer to the same Hashtable. Its string keys are the names that other code must
        // use to read these values from the player's properties. Add throws on a repeated key,
        // which cannot occur on this fresh table.
        ExitGames.Client.Photon.Hashtable c = new ExitGames.Client.Photon.Hashtable();
        ExitGames.Client.Photon.Hashtable ht;
        ht = c;
        ht.Add("whichColor", whichColor); ht.Add("whichSpecColor", whichSpecColor); ht.Add("whichHelmet", PlayerPrefs.GetInt("whichHelmet")); ht.Add("usedCar", PlayerPrefs.GetInt("carInGame"));

        // SetCustomProperties merges these entries into the local player's properties; null means
        // no expected values are checked, and false turns off web forwarding.
        PhotonNetwork.player.SetCustomProperties(ht,null,false);
    }
}
