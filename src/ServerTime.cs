/*
 * Shows Photon server time minus local TickCount in milliseconds, centred at the top, with a
 * button that requests a fresh server timestamp.
 */
using System;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, 0, 200, 30));

        GUILayout.Label(string.Format("Time Offset: {0}", PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - Environment.TickCount));
        if (GUILayout.Button("fetch"))
        {
            PhotonNetwork.FetchServerTimestamp();
        }
        GUILayout.EndArea();

    }
}
