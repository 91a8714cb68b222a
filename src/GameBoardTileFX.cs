using UnityEngine;

/// <summary>
/// A tile's look: a highlight that goes off when the cursor leaves the tile or the turn changes,
/// and bright on the side whose turn it is.
/// </summary>
public class GameBoardTileFX : MonoBehaviour
{
    public enum GameBoardTileFXState { Active, Inactive }

    public GameObject Highlight;
    public Color ActiveColor = Color.white;
    public Color InactiveColor = Color.gray;

    public void SetHighlighted(bool highlighted)
    {
        Highlight.SetActive(highlighted);
    }

    public void SetState(GameBoardTileFXState state)
    {
        renderer.material.color = state == GameBoardTileFXState.Active ? ActiveColor : InactiveColor;
    }
}
