// Stand-in for Photon PUN's InputToEvent demo script: what the pointer is over, as the host sets it.
using UnityEngine;

public class InputToEvent : MonoBehaviour
{
    public static GameObject goPointedAt;
    public static Vector3 inputHitPos;
}
