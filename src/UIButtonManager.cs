/*
 * Tracks which button in a list has focus, using static state shared by every caller. LoadButtons
 * takes a new list, numbers each button by its index, works out how many buttons fit in each
 * column and highlights the first one. The Move methods then shift the active index and the
 * highlight. MoveNext and MovePrevious step by one, and MoveRight and MoveLeft step by a whole
 * column. Buttons run column by column, so index divided by itemsPerColumn gives the column.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonManager : MonoBehaviour
{
    /// <summary>
    /// Stays null after a load until EnableFirstButton finds a button. SetActiveButton dereferences
    /// it, so a button must already be active.
    /// </summary>
    internal static UIControllableButton ActiveButton;
    internal static List<UIControllableButton> Buttons = new List<UIControllableButton>();
    internal static int activeIndex = 0;
    internal static int columns = 1;
    internal static int itemsPerColumn = 1;

    public static void Initialize()
    {
        Buttons = new List<UIControllableButton>();
        ActiveButton = null;
    }

    /// <summary>
    /// Keeps the caller's list object instead of copying it. Buttons in the previous list are
    /// un-highlighted first.
    /// </summary>
    public static void LoadButtons(List<UIControllableButton> buttons, int col)
    {
        columns = col;
        if (Buttons.Count > 0)
        {
            foreach (UIControllableButton item in Buttons)
            {
                item.SetButtonInactive();
            }
        }
        Buttons = buttons;
        ActiveButton = null;
        int index = 0;
        foreach (UIControllableButton item in Buttons)
        {
            item.MyIndex = index;
            index++;
        }
        // Rounded up: 7 buttons in 2 columns gives 4 per column, the last column holding 3. col must
        // not be zero.
        itemsPerColumn = (Buttons.Count + col - 1) / col;

        EnableFirstButton();

    }

    /// <summary>
    /// Single-column load. The previous buttons are un-highlighted before Initialize empties the
    /// list.
    /// </summary>
    public static void LoadButtons(List<UIControllableButton> buttons)
    {
        LooseFocus();
        Initialize();
        LoadButtons(buttons, 1);
    }

    public static void SetActiveButton(UIControllableButton button)
    {
        ActiveButton.SetButtonInactive();
        activeIndex = button.MyIndex;
        ActiveButton = button;
        ActiveButton.SetButtonActive();
    }

    public static void LooseFocus()
    {
        foreach (UIControllableButton button in Buttons)
        {
            button.SetButtonInactive();
        }
    }

    public static void SetFocus()
    {
    }

    public static void EnableFirstButton()
    {
        if (Buttons.Count > 0)
        {
            activeIndex = 0;
            ActiveButton = Buttons[0];
            ActiveButton.SetButtonActive();
        }
    }

    public static void MoveRight()
    {
        if (Buttons == null || Buttons.Count == 0)
            return;

        // Example: 7 buttons with 4 per column. From index 2, 2 + 4 = 6 is valid, so focus moves
        // to 6. From index 3, 3 + 4 = 7 is out of range, so focus stays and is re-highlighted.
        if (activeIndex + itemsPerColumn < Buttons.Count)
        {
            activeIndex += itemsPerColumn;
            ActiveButton.SetButtonInactive();
            ActiveButton = Buttons[activeIndex];
        }

        ActiveButton.SetButtonActive();
    }

    public static void MoveLeft()
    {
        if (Buttons == null || Buttons.Count == 0)
            return;
        // True only outside the first column. With 4 per column, index 5 moves to 1, while index 3
        // stays where it is.
        if (activeIndex > (itemsPerColumn - 1))
        {
            activeIndex -= itemsPerColumn;
            ActiveButton.SetButtonInactive();
            ActiveButton = Buttons[activeIndex];
        }

        ActiveButton.SetButtonActive();
    }

    public static void MoveNext()
    {
        if (Buttons == null || Buttons.Count == 0)
            return;

        // Stops at the last button instead of wrapping around.
        if (activeIndex + 1 <= Buttons.Count - 1)
        {
            activeIndex++;
            ActiveButton.SetButtonInactive();
            ActiveButton = Buttons[activeIndex];
        }

        ActiveButton.SetButtonActive();
    }

    public static void MovePrevious()
    {
        if (Buttons == null || Buttons.Count == 0)
            return;

        if (activeIndex - 1 >= 0)
        {
            activeIndex--;
            ActiveButton.SetButtonInactive();
            ActiveButton = Buttons[activeIndex];
        }

        ActiveButton.SetButtonActive();
    }

    public static void MoveFirst()
    {
        if (Buttons == null || Buttons.Count == 0)
            return;

        // Reuses MovePrevious, so each button on the way is highlighted and then un-highlighted in
        // turn.
        while (activeIndex > 0)
        {
            MovePrevious();
        }
    }

    public static void Click()
    {
        // The gameobject might not exist anymore if the user clicks fast and order of operations got messed up.
        if (ActiveButton != null)
        {
            ActiveButton.SetButtonPressed();
        }
    }

    /// <summary>
    /// Does not use the active button itself. It switches input to the end-turn panel only when
    /// some button is active.
    /// </summary>
    public static void GoBack()
    {
        if (ActiveButton != null)
        {
            InputManager.SetActiveListener(InputPanelLibrary.EndTurn);
        }
    }
}
