using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's controls for the local human player whose turn it is: move the tile cursor (arrows,
/// WASD, D-pad, left stick), place the next piece (Return / O), zoom in and out (1 / U, 2 / Y),
/// hold a bumper (or Space) to show every piece's stats, pause (Escape / SYS). The keyboard and
/// mouse act for either local player, a pad only for its own player.
/// </summary>
public class GameBoardInput : MonoBehaviour, IControllableObject
{
    // Set while a placed piece is animating.
    public bool BlockInput;

    private bool didMove = false;
    private float noise = 0.4f;
    private List<GamePiece> shownStats = new List<GamePiece>();

    private bool CanAct(InputType input)
    {
        PlayerSlot player = GameBoard.ActivePlayer;
        if (BlockInput || !GameBoard.InputAllowed || player == null || player.IsAI || player.Controller == InputType.Network)
        {
            return false;
        }
        return input == InputType.Keyboard || input == InputType.Mouse || input == player.Controller;
    }

    // Steps the cursor within the active player's half; hovering the tile makes it the active one.
    private void MoveCursor(int columns, int rows)
    {
        GameBoardTile tile = GameBoard.ActiveTile;
        GameBoardTile next = GameBoard.Tiles.GetTile(tile.ColumnID + columns, tile.RowID + rows);
        if (next == null || next.Owner != GameBoard.ActivePlayerType) return;
        tile.OnHoverLeave();
        next.OnHoverEnter();
    }

    private void ShowStats()
    {
        for (int i = 0; i < GameBoard.Tiles.Count; i++)
        {
            GamePiece piece = GameBoard.Tiles.GetTile(i).GamePiece;
            if (!piece) continue;
            piece.OnHoverEnter();
            shownStats.Add(piece);
        }
    }

    private void HideStats()
    {
        shownStats.ForEach(piece => piece.OnHoverLeave());
        shownStats.Clear();
    }

    #region IControllableObject implementation

    public void OnAxisChange(string inputName, float value, InputType input)
    {
    }

    public void OnAxisDirection(string inputName, Vector2 direction, InputType input)
    {
        if (inputName != "LEFT_AXIS" || !CanAct(input)) return;

        // One step per push: the stick must come back inside the dead zone before the next.
        if (didMove)
        {
            didMove = direction.magnitude > noise;
        }
        else if (Mathf.Abs(direction.x) > noise || Mathf.Abs(direction.y) > noise)
        {
            didMove = true;
            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) MoveCursor(direction.x > 0 ? 1 : -1, 0);
            else MoveCursor(0, direction.y > 0 ? 1 : -1);
        }
    }

    public void OnButtonPress(string inputName, InputType input)
    {
        if (!CanAct(input)) return;

        switch (inputName)
        {
            case "KEYBOARD_UP":
            case "KEYBOARD_W":
                MoveCursor(0, 1);
                break;
            case "KEYBOARD_DOWN":
            case "KEYBOARD_S":
                MoveCursor(0, -1);
                break;
            case "KEYBOARD_LEFT":
            case "KEYBOARD_A":
                MoveCursor(-1, 0);
                break;
            case "KEYBOARD_RIGHT":
            case "KEYBOARD_D":
                MoveCursor(1, 0);
                break;
            case "KEYBOARD_RETURN":
            case "O":
                GameBoard.PlaceNextInQueue(GameBoard.ActivePlayerType, GameBoard.ActiveTile.ID);
                break;
            case "KEYBOARD_1":
            case "U":
                CameraController.SetTarget(GameBoard.Cursor.transform);
                CameraController.ZoomIn();
                break;
            case "KEYBOARD_2":
            case "Y":
                CameraController.ZoomOut();
                break;
            case "KEYBOARD_SPACE":
            case "LB":
            case "RB":
                if (shownStats.Count == 0) ShowStats();
                break;
            case "KEYBOARD_ESC":
            case "SYS":
                InputManager.SetActiveListener(InputPanelLibrary.Pause);
                break;
        }
    }

    public void OnButtonUp(string inputName, InputType input)
    {
        if (inputName == "KEYBOARD_SPACE" || inputName == "LB" || inputName == "RB") HideStats();
    }

    public void OnButtonDown(string inputName, InputType input)
    {
    }

    public void OnFocus()
    {
    }

    public void OffFocus()
    {
        HideStats();
    }

    #endregion
}
