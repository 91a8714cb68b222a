/*
 * Creates a networked object by hand: the caller allocates a view ID and sends it by buffered RPC,
 * and each client instantiates Prefab 5 units above InputToEvent.inputHitPos and gives its
 * PhotonView that ID.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class ManualPhotonViewAllocator : MonoBehaviour
{
    public GameObject Prefab;

    public void AllocateManualPhotonView()
    {
        PhotonView view = this.gameObject.GetPhotonView();
        if (view == null)
        {
            Debug.LogError("Can't do manual instantiation without PhotonView component.");
            return;
        }

        int manualInstantiationId = PhotonNetwork.AllocateViewID();
        view.RPC("InstantiateRpc", PhotonTargets.AllBuffered, manualInstantiationId);
    }

    [RPC]
    public void InstantiateRpc(int viewID)
    {
        GameObject instance = Instantiate(Prefab,InputToEvent.inputHitPos + new Vector3(0,5f,0), Quaternion.identity) as GameObject;

        PhotonView view = instance.GetPhotonView();
        view.viewID = viewID;


        OnClickDestroy onClickDestroy = instance.GetComponent<OnClickDestroy>();
        // Makes OnClickDestroy remove the object by buffered RPC, which also frees this allocated
        // ID.
        onClickDestroy.DestroyByRpc = true;
    }
}
