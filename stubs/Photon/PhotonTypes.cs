// Stand-in for Photon PUN's small types: targets, peer states, players, rooms, the [RPC] mark.
using UnityEngine;

/// <summary>
/// Only three targets here, where PUN also offers OthersBuffered, MasterClient and others, so
/// AllBuffered's numeric value differs from PUN's.
/// </summary>
public enum PhotonTargets { All, Others, AllBuffered }

public enum PeerState { PeerCreated, JoinedLobby, Joined }

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class RPCAttribute : System.Attribute
{
}

public class PhotonPlayer
{
    public string name;

    public PhotonPlayer(string name)
    {
        this.name = name;
    }
}

public class RoomInfo
{
    public string name { get; private set; }
    public int playerCount { get; internal set; }
    public int maxPlayers { get; private set; }

    public RoomInfo(string name, int playerCount, int maxPlayers)
    {
        this.name = name;
        this.playerCount = playerCount;
        this.maxPlayers = maxPlayers;
    }
}

public class Room : RoomInfo
{
    public Room(string name, int playerCount, int maxPlayers) : base(name, playerCount, maxPlayers)
    {
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}
