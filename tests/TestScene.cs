using UnityEngine;

/// <summary>
/// Before a test builds a scene: the engine, Photon and the game's static state as a new run of the
/// program has them. The save file stays, so a test can rebuild the scene over the same save.
/// </summary>
static class TestScene
{
    public static void Reset()
    {
        Host.Reset();
        PhotonNetwork.Reset();
        GameBoard.Multiplayer.State = NetworkState.Disconnected;
    }
}
