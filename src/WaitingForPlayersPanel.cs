/*
 * Shows a waiting panel with a button list and a cancel action that closes the multiplayer room.
 * Focus slides it on screen and hands the Buttons list to UIButtonManager without a column count.
 * Vertical keys or the first controller's left stick then step through the list. Return or O
 * clicks the highlighted button and Escape quits the application. Losing focus only slides the
 * panel away.
 */
using System.Collections;

using System.Collections.Generic;
using UnityEngine;

public class WaitingForPlayersPanel : MonoBehaviour, IControllableObject
{
    public Transform offScreenPivot, onScreenPivot;

    /// <summary>
    /// Handed to UIButtonManager.LoadButtons each time the panel gains focus.
    /// </summary>
    public List<UIControllableButton> Buttons = new List<UIControllableButton>();

    /// <summary>
    /// Latch that turns a held stick push into a single step, cleared when the stick returns inside
    /// the noise radius.
    /// </summary>
    private bool didMove = false;
    private Transform trans;
    /// <summary>
    /// Dead zone: axis values between -0.4 and 0.4 are ignored.
    /// </summary>
    private float noise = .4f;

    void Start()
    {
        // The slide coroutines read this, and it stays null until Start has run.
        trans = transform;
    }

    #region Screen movement

    /// <summary>
    /// Slides linearly from the current position toward onScreenPivot, so an interrupted slide
    /// continues smoothly.
    /// </summary>
    IEnumerator MoveOnScreen()
    {
        Vector3 startLocation = trans.localPosition;
        Vector3 endLocation = onScreenPivot.localPosition;
        Vector3 locationDelta = endLocation - startLocation;

        float percentage = 0;

        while (percentage < 1)
        {
            trans.localPosition = new Vector3(locationDelta.x * percentage + startLocation.x,
                                     locationDelta.y * percentage + startLocation.y,
                                     locationDelta.z * percentage + startLocation.z);

            // Dividing frame time by MoveSpeed makes the slide last MoveSpeed seconds at any frame
            // rate.
            percentage += Time.deltaTime / MainMenu.MoveSpeed;
            yield return new WaitForEndOfFrame();             //for each frame do the above
        }
        trans.localPosition = endLocation; //in the unlikely event that the above loop
        yield break;                                //skips over the final position
    }

    /// <summary>
    /// Same interpolation, aimed at offScreenPivot.
    /// </summary>
    IEnumerator MoveOffScreen()
    {
        Vector3 startLocation = trans.localPosition;
        Vector3 endLocation = offScreenPivot.localPosition;
        Vector3 locationDelta = endLocation - startLocation;

        float percentage = 0;

        while (percentage < 1)
        {
            trans.localPosition = new Vector3(locationDelta.x * percentage + startLocation.x,
                                     locationDelta.y * percentage + startLocation.y,
                                     locationDelta.z * percentage + startLocation.z);

            percentage += Time.deltaTime / MainMenu.MoveSpeed;
            yield return new WaitForEndOfFrame();             //for each frame do the above
        }
        trans.localPosition = endLocation; //in the unlikely event that the above loop
        yield break;                                //skips over the final position
    }

    #endregion

    #region IControllableObject implementation

    public void OnAxisChange(string inputName, float value, InputType input)
    {
        
    }

    /// <summary>
    /// Only the up and down keys navigate, since the list is loaded without columns. Return and O
    /// click, and Escape quits the application. The input type is not checked.
    /// </summary>
    public void OnButtonPress(string inputName, InputType input)
    {
        switch (inputName)
        {
            case "KEYBOARD_DOWN":
                UIButtonManager.MoveNext();
                break;
            case "KEYBOARD_UP":
                UIButtonManager.MovePrevious();
                break;
            case "KEYBOARD_RIGHT":
                break;
            case "KEYBOARD_RETURN":
                UIButtonManager.Click();
                break;
            case "KEYBOARD_ESC":
                Application.Quit();
                break;
            case "O":
                UIButtonManager.Click();
                break;
            default:
                break;
        }
    }

    public void OnFocus()
    {
        // Both named slides are stopped before one starts, so they never fight over localPosition.
        StopCoroutine("MoveOnScreen");
        StopCoroutine("MoveOffScreen");
        StartCoroutine("MoveOnScreen");
        // Loaded without a column count, unlike the shop panel's grid.
        UIButtonManager.LoadButtons(Buttons);
    }

    /// <summary>
    /// Only slides away, with no call to release the buttons.
    /// </summary>
    public void OffFocus()
    {
        StopCoroutine("MoveOnScreen");
        StopCoroutine("MoveOffScreen");
        StartCoroutine("MoveOffScreen");
    }

    /// <summary>
    /// Down on the stick (negative y) moves next and up moves previous. Sideways pushes only set
    /// the latch, so the stick must come back inside 0.4 before the next vertical step.
    /// </summary>
    public void OnAxisDirection(string inputName, Vector2 direction, InputType input)
    {
        if (input != InputType.Controller1)
            return;

        switch (inputName)
        {
            case "LEFT_AXIS":
                // Example: (0.1, -0.9) moves next once, and holding it does nothing until the
                // magnitude drops to 0.4 or less.
                if (didMove == false)
                {
                    if (direction.y < -noise)
                    {
                        UIButtonManager.MoveNext();
                        didMove = true;
                    }
                    if (direction.x < -noise)
                    {
                        didMove = true;
                    }
                    if (direction.x > noise)
                    {
                        didMove = true;
                    }
                    if (direction.y > noise)
                    {
                        UIButtonManager.MovePrevious();
                        didMove = true;
                    }
                }
                else if (direction.magnitude <= noise)
                    didMove = false;
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// The Cancel button: leaves the room and goes back to the main menu.
    /// </summary>
    public void OnCancel()
    {
        GameBoard.CloseMultiplayerRoom();
        InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
    }

    /// <summary>
    /// Left empty: input for this panel arrives through OnButtonPress and OnAxisDirection.
    /// </summary>
    public void OnButtonUp(string inputName, InputType input)
    {

    }

    public void OnButtonDown(string inputName, InputType input)
    {

    }
}
