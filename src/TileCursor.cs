/*
 * Marks the selected tile: MoveToTile snaps the cursor onto a tile's position and ignores null,
 * and SetVisibility shows or hides its renderer.
 */
using UnityEngine;

public class TileCursor : MonoBehaviour
{
    private Transform _trans;

    public MeshRenderer CursorRenderer;

	// Use this for initialization
	void Start ()
	{
	    _trans = transform;
	}

    public void MoveToTile(GameBoardTile tile)
    {
        if(tile == null) return;

        transform.position = tile.transform.position;
    }

    public void SetVisibility(bool isVisible)
    {
        CursorRenderer.enabled = isVisible;
    }
}
