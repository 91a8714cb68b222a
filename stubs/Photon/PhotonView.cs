// Stand-in for Photon PUN's PhotonView: RPCs run in-process or go to PhotonNetwork.Outbox.
using System.Reflection;
using UnityEngine;

/// <summary>Names an object on the network; RPC calls its [RPC] methods here and/or on the other side.</summary>
public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int instantiationId;
    public int prefix = -1;

    /// <summary>IDs 1000-1999 are this peer's (AllocateViewID), 2000 up the other player's; scene views (below 1000) are the master's, or this peer's outside a room.</summary>
    public bool isMine { get { return isSceneView ? !PhotonNetwork.isNonMasterClientInRoom : viewID < 2000; } }

    public bool isSceneView { get { return viewID < 1000; } }

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }


    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Every RPC reaches the other side; All and AllBuffered also run here at once.
        PhotonNetwork.Outbox.Add(new PhotonNetwork.SentRpc { Method = methodName, Target = target, Args = parameters });
        if (target != PhotonTargets.Others && !Run(methodName, parameters))
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] attribute");
        }
    }

    /// <summary>Invokes the [RPC] method of that name on each component of this object that has one; false if none has.</summary>
    internal bool Run(string methodName, object[] parameters)
    {
        bool found = false;
        foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !m.IsDefined(typeof(RPCAttribute), true)) continue;
            found = true;
            m.Invoke(mb, parameters);
        }
        return found;
    }
}
