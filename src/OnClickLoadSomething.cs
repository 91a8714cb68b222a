/*
 * On click, loads the scene named by ResourceToLoad or opens that string as a URL, as
 * ResourceTypeToLoad selects.
 */
using UnityEngine;

public class OnClickLoadSomething : MonoBehaviour
{
    public enum ResourceTypeOption : byte
    {
        Scene,
        Web
    }

    public OnClickLoadSomething.ResourceTypeOption ResourceTypeToLoad;

    public string ResourceToLoad;

    public void OnClick()
    {
        switch (this.ResourceTypeToLoad)
        {
            case OnClickLoadSomething.ResourceTypeOption.Scene:
                Application.LoadLevel(this.ResourceToLoad);
                break;

            case OnClickLoadSomething.ResourceTypeOption.Web:
                Application.OpenURL(this.ResourceToLoad);
                break;
        }
    }
}
