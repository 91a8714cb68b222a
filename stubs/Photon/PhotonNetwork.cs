// Stand-in for the Photon PUN networking library: in-process only, no server.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One peer in one process. The host plays the other side: it offers rooms, lets a second player
/// join or leave, reads what this peer sent (Outbox) and delivers that player's RPCs (Receive).
/// </summary>
public static class PhotonNetwork
{
    /// <summary>An RPC that left this process (sent to Others, or to All: the other side runs it too).</summary>
    public class SentRpc
    {
        public string Method;
        public PhotonTargets Target;
        public object[] Args;
    }

    /// <summary>The server clock; here the local one.</summary>
    public class NetworkingPeer
    {
        public int ServerTimeInMilliSeconds { get { return Environment.TickCount; } }
    }

    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
    public static List<SentRpc> Outbox = new List<SentRpc>();
    public static string playerName = "";
    public static bool automaticallySyncScene;
    public static PeerState connectionStateDetailed { get; private set; }
    public static Room room { get; private set; }
    public static bool connected { get { return connectionStateDetailed != PeerState.PeerCreated; } }
    public static bool isMasterClient { get { return room != null && master; } }
    public static bool isNonMasterClientInRoom { get { return room != null && !master; } }

    static readonly List<RoomInfo> offered = new List<RoomInfo>();
    static bool master;
    static PhotonPlayer other;
    static readonly HashSet<int> viewIds = new HashSet<int>();

    public static int countOfRooms { get { return offered.Count + (room != null ? 1 : 0); } }

    public static int countOfPlayers
    {
        get
        {
            int n = connected ? 1 : 0;
            if (room != null) n += room.playerCount - 1;
            foreach (RoomInfo r in offered) n += r.playerCount;
            return n;
        }
    }

    public static void ConnectUsingSettings(string gameVersion)
    {
        connectionStateDetailed = PeerState.JoinedLobby;
        Send("OnConnectedToPhoton");
    }

    public static RoomInfo[] GetRoomList()
    {
        return offered.ToArray();
    }

    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
    {
        room = new Room(roomName, 1, maxPlayers);
        master = true;
        connectionStateDetailed = PeerState.Joined;
        Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    /// <summary>Joins the first offered room that has space, as its second player.</summary>
    public static void JoinRandomRoom()
    {
        RoomInfo found = offered.Find(r => r.playerCount < r.maxPlayers);
        if (found == null)
        {
            Send("OnPhotonRandomJoinFailed");
            return;
        }
        offered.Remove(found);
        room = new Room(found.name, found.playerCount + 1, found.maxPlayers);
        master = false;
        other = new PhotonPlayer(found.name);
        connectionStateDetailed = PeerState.Joined;
        Send("OnJoinedRoom");
    }

    public static void LeaveRoom()
    {
        room = null;
        master = false;
        other = null;
        connectionStateDetailed = PeerState.JoinedLobby;
        Send("OnLeftRoom");
    }

    /// <summary>The connection drops (or is closed): out of any room, back to the first state.</summary>
    public static void Disconnect()
    {
        room = null;
        master = false;
        other = null;
        connectionStateDetailed = PeerState.PeerCreated;
        Send("OnDisconnectedFromPhoton");
    }

    public static int AllocateViewID()
    {
        // View IDs from 1001 up belong to the local player (below 1000 are scene views); freed IDs are handed out again.
        int id = 1001;
        while (!viewIds.Add(id)) id++;
        return id;
    }

    public static void UnAllocateViewID(int viewID)
    {
        viewIds.Remove(viewID);
    }

    public static void Destroy(GameObject go)
    {
        UnityEngine.Object.Destroy(go);
    }

    public static void FetchServerTimestamp()
    {
    }

    #region Host and test hooks
    /// <summary>Lists a room of the given player count (out of 2) for GetRoomList and JoinRandomRoom.</summary>
    public static void OfferRoom(string roomName, int playerCount)
    {
        offered.Add(new RoomInfo(roomName, playerCount, 2));
    }

    public static void JoinSecondPlayer(string name)
    {
        other = new PhotonPlayer(name);
        room.playerCount = 2;
        Send("OnPhotonPlayerConnected", other);
    }

    /// <summary>The other player leaves; this peer is left alone in the room, as its master.</summary>
    public static void LeaveSecondPlayer()
    {
        PhotonPlayer gone = other;
        other = null;
        room.playerCount = 1;
        master = true;
        Send("OnPhotonPlayerDisconnected", gone);
    }

    /// <summary>An RPC from the other player: runs on every live PhotonView's object that has it.</summary>
    public static void Receive(string method, params object[] args)
    {
        bool found = false;
        foreach (GameObject go in Host.Objects)
        {
            PhotonView view = go.GetComponent<PhotonView>();
            if (view != null && view.Run(method, args)) found = true;
        }
        if (!found) Debug.LogError("No PhotonView has an [RPC] method \"" + method + "\"");
    }

    public static void Reset()
    {
        connectionStateDetailed = PeerState.PeerCreated;
        room = null;
        master = false;
        other = null;
        offered.Clear();
        Outbox.Clear();
        playerName = "";
        viewIds.Clear();
    }
    #endregion

    /// <summary>A Photon callback, sent like a Unity message to every active object (SendMessage skips inactive ones).</summary>
    static void Send(string message, object arg = null)
    {
        foreach (GameObject go in Host.Objects)
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
