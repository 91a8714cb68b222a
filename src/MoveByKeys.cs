/*
 * Moves the object in world X and Z with WASD at speed units per second, scaled by Time.deltaTime.
 * Start disables the component unless this client owns the PhotonView, so only the owner moves it.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class MoveByKeys : Photon.MonoBehaviour
{
    public float speed = 10.0f;

    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            this.transform.position += Vector3.left * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D))
        {
            this.transform.position += Vector3.right * (this.speed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.W))
        {
            this.transform.position += Vector3.forward * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            this.transform.position += Vector3.back * (this.speed * Time.deltaTime);
        }
    }

    void Start()
    {
        this.enabled = this.photonView.isMine;
    }
}
