/*
 * Shows the view ID, instantiation ID, prefix and ownership of the PhotonView under the pointer,
 * next to the cursor.
 */
using UnityEngine;

[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
    void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView view = InputToEvent.goPointedAt.GetPhotonView();
            if (view != null)
            {
                // GUI y runs downward while mouse y runs upward, so the mouse y is flipped.
                GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30),
                    string.Format("ViewID {0} InstID {1} Lvl {2} {3}", view.viewID, view.instantiationId, view.prefix, (view.isSceneView) ? "scene" : ((view.isMine) ? "mine" : "remote")));
            }
        }
    }

}
