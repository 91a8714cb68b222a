// Stand-in for the OUYA SDK's OuyaGameObject: the scene object through which the SDK's answers arrive.
using UnityEngine;

public class OuyaGameObject : MonoBehaviour
{
    public string DEVELOPER_ID = string.Empty;

    void Update()
    {
        OuyaSDK.DeliverAnswers();
    }
}
