// Stand-in for NGUI's UIButtonMessage: when the button is clicked, it sends a message to a target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>NGUI sends OnClick to the button's object; the message goes to target (this object if none).</summary>
    void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            (target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
