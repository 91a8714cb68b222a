using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class OnClickDestroy : Photon.MonoBehaviour
{
    public bool DestroyByRpc;

    void OnClick()
    {
        // Without DestroyByRpc the object goes through PhotonNetwork.Destroy. With it, a buffered
        // RPC makes every client, late joiners included, destroy its own copy.
        if (!DestroyByRpc)
        {
            PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            photonView.RPC("DestroyRpc", PhotonTargets.AllBuffered);
        }
    }

    [RPC]
    public void DestroyRpc()
    {
        Destroy(gameObject);

        // DestroyRpc(photonView) is called on ALL clients. 
        // So it's the right moment to clean up and remove the view/ID
        PhotonNetwork.UnAllocateViewID(photonView.viewID);
    }
}
