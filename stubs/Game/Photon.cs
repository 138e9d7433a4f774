// Stand-in of the Photon networking service (a game's server): a plain in-process server that holds its rooms and
// players, so the online scripts run here. PhotonServer is its server side, which plays the other devices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    /// <summary>A key missing from it reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key] { get => TryGetValue(key, out object v) ? v : null; set => base[key] = value; }
        internal void Merge(Hashtable other) { if (other != null) foreach (var kv in other) this[kv.Key] = kv.Value; }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class PunBehaviour : MonoBehaviour { }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public byte maxPlayers;
    public bool isOpen = true, isVisible = true;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int nextActor = 1;
    public string name { get; internal set; }
    public byte maxPlayers { get; internal set; }
    public bool open = true, visible = true;
    public Hashtable customProperties { get; } = new Hashtable();
    public int playerCount => players.Count;
}

public class Room : RoomInfo
{
    /// <summary>The custom properties that lobby clients see in the room list.</summary>
    public string[] propertiesListedInLobby { get; internal set; }
}

public class PhotonPlayer
{
    public int ID { get; internal set; } = -1;
    public string name;
    public bool isLocal { get; internal set; }
    public Hashtable customProperties { get; } = new Hashtable();
    public bool isMasterClient => PhotonServer.RoomOf(this)?.players.FirstOrDefault() == this;
    /// <summary>In a room, every player there (this one too) gets OnPhotonPlayerPropertiesChanged with this player and the change.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        customProperties.Merge(propertiesToSet);
        Room room = PhotonServer.RoomOf(this);
        if (room != null && room == PhotonNetwork.room)
            Engine.NextFrame(() => Engine.Broadcast("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet }));
    }
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues, bool webForward) => SetCustomProperties(propertiesToSet);
    public override string ToString() => "#" + ID + " " + name;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner;
    public bool isMine => owner == null || owner == PhotonNetwork.player;

    /// <summary>Calls the [PunRPC] method of that name on this object's components here, at once.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters) => PhotonServer.Invoke(this, methodName, parameters);
}

public static class PhotonNetwork
{
    public static bool connected { get; internal set; }
    public static bool connecting { get; internal set; }
    public static bool inRoom { get; internal set; }
    public static Room room => inRoom ? PhotonServer.RoomOf(player) : null;
    public static PhotonPlayer player { get; internal set; } = new PhotonPlayer { isLocal = true };
    public static PhotonPlayer[] playerList => room?.players.OrderBy(p => p.ID).ToArray() ?? new[] { player };
    public static PhotonPlayer[] otherPlayers => playerList.Where(p => p != player).ToArray();
    public static string playerName { get => player.name; set => player.name = value; }
    public static int sendRate = 20, sendRateOnSerialize = 10;
    public static bool isMasterClient => inRoom && player.isMasterClient;
    public static bool isNonMasterClientInRoom => inRoom && !player.isMasterClient;

    /// <summary>Only from the disconnected state; connected (or failed) on a later frame unless Disconnect comes first.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting) { Debug.LogWarning("ConnectUsingSettings() failed: can only connect while disconnected"); return false; }
        connecting = true;
        Engine.NextFrame(() =>
        {
            if (!connecting) return;
            connecting = false;
            connected = PhotonServer.Reachable;
            Engine.Broadcast(connected ? "OnConnectedToMaster" : "OnFailedToConnectToPhoton");
        });
        return true;
    }

    public static void Disconnect()
    {
        PhotonServer.Remove(player, false);
        inRoom = connected = connecting = false;
        Engine.NextFrame(() => Engine.Broadcast("OnDisconnectedFromPhoton"));
    }

    /// <summary>Joins the named room or creates it; inRoom and OnJoinedRoom come on a later frame. Not while in a room.</summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
    {
        if (!connected || PhotonServer.RoomOf(player) != null) { Debug.LogError("JoinOrCreateRoom failed: not connected to the master server, or already in a room"); return false; }
        Room r = PhotonServer.Rooms.FirstOrDefault(x => x.name == roomName) ?? PhotonServer.CreateRoom(roomName, options);
        if (!r.open || r.maxPlayers > 0 && r.playerCount >= r.maxPlayers)
        {
            Engine.NextFrame(() => Engine.Broadcast("OnPhotonJoinRoomFailed"));
            return true;
        }
        PhotonServer.Add(r, player);
        Engine.NextFrame(() => { inRoom = true; Engine.Broadcast("OnJoinedRoom"); });
        return true;
    }

    public static RoomInfo[] GetRoomList() => PhotonServer.Rooms.Where(r => r.visible).ToArray<RoomInfo>();

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        PhotonServer.Remove(player, false);
        inRoom = false;
        Engine.NextFrame(() => Engine.Broadcast("OnLeftRoom"));
        return true;
    }

    /// <summary>Makes the Resources placeholder of that name with a PhotonView owned by the local player.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) =>
        PhotonServer.Spawn(player, prefabName, position, rotation);

    public static void DestroyPlayerObjects(int playerId)
    {
        foreach (PhotonView v in PhotonServer.Views.Where(v => v != null && v.owner?.ID == playerId).ToList())
            UnityEngine.Object.Destroy(v.gameObject);
    }

    public static void LoadLevel(int levelNumber) => UnityEngine.SceneManagement.SceneManager.LoadScene(levelNumber);
}

/// <summary>The server side of the stand-in: its rooms, and the other players a run or a test plays.</summary>
public static class PhotonServer
{
    public static readonly List<Room> Rooms = new List<Room>();
    internal static readonly List<PhotonView> Views = new List<PhotonView>();
    /// <summary>Whether ConnectUsingSettings reaches the server; a test may turn it off.</summary>
    public static bool Reachable = true;
    static int nextView = 1;

    static PhotonServer() { Engine.OnReset += Reset; }

    public static void Reset()
    {
        Rooms.Clear(); Views.Clear(); Reachable = true; nextView = 1;
        PhotonNetwork.connected = PhotonNetwork.connecting = PhotonNetwork.inRoom = false;
        PhotonNetwork.player = new PhotonPlayer { isLocal = true };
    }

    internal static Room RoomOf(PhotonPlayer p) => Rooms.FirstOrDefault(r => r.players.Contains(p));

    public static Room CreateRoom(string roomName, RoomOptions options)
    {
        options ??= new RoomOptions();
        var r = new Room { name = roomName, maxPlayers = options.maxPlayers, open = options.isOpen, visible = options.isVisible, propertiesListedInLobby = options.customRoomPropertiesForLobby };
        r.customProperties.Merge(options.customRoomProperties);
        Rooms.Add(r);
        Engine.NextFrame(() => Engine.Broadcast("OnReceivedRoomListUpdate"));
        return r;
    }

    internal static void Add(Room r, PhotonPlayer p)
    {
        p.ID = r.nextActor++;
        r.players.Add(p);
        Engine.NextFrame(() => Engine.Broadcast("OnReceivedRoomListUpdate"));
    }

    internal static void Remove(PhotonPlayer p, bool tellOthers)
    {
        Room r = RoomOf(p);
        if (r == null) return;
        PhotonNetwork.DestroyPlayerObjects(p.ID);
        r.players.Remove(p);
        if (r.playerCount == 0) Rooms.Remove(r);
        if (tellOthers) Engine.NextFrame(() => Engine.Broadcast("OnPhotonPlayerDisconnected", p));
        Engine.NextFrame(() => Engine.Broadcast("OnReceivedRoomListUpdate"));
    }

    /// <summary>Another player joins the room, as from another device; the local player hears of it on a later frame.</summary>
    public static PhotonPlayer Join(string roomName, string playerName, Hashtable properties = null)
    {
        Room r = Rooms.FirstOrDefault(x => x.name == roomName) ?? CreateRoom(roomName, null);
        var p = new PhotonPlayer { name = playerName };
        p.customProperties.Merge(properties);
        Add(r, p);
        if (RoomOf(PhotonNetwork.player) == r) Engine.NextFrame(() => Engine.Broadcast("OnPhotonPlayerConnected", p));
        return p;
    }

    public static void SetProperties(PhotonPlayer p, Hashtable properties) => p.SetCustomProperties(properties);

    /// <summary>The other player leaves: its objects go and OnPhotonPlayerDisconnected is sent.</summary>
    public static void Leave(PhotonPlayer p) => Remove(p, RoomOf(PhotonNetwork.player) == RoomOf(p));

    /// <summary>The other player's device instantiates its networked object, which appears here.</summary>
    public static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        var prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null) { Debug.LogError("PhotonNetwork.Instantiate: no prefab in Resources named " + prefabName); return null; }
        PhotonView asset = prefab.GetComponent<PhotonView>() ?? prefab.AddComponent<PhotonView>();
        asset.owner = owner;
        asset.viewID = nextView++;
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        Views.Add(go.GetComponent<PhotonView>());
        return go;
    }

    /// <summary>An RPC sent by another player (or by this one through PhotonView.RPC) runs on the view's components.</summary>
    public static void Invoke(PhotonView view, string methodName, params object[] parameters)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour b in view.GetComponents<UnityEngine.MonoBehaviour>())
            for (Type t = b.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetCustomAttribute<PunRPC>() != null)
                    {
                        found = true;
                        try { m.Invoke(b, parameters?.Length > 0 ? parameters : null); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    }
        if (!found) Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with [PunRPC]");
    }
}
