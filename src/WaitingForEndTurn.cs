/*
 * Shows a waiting panel while PlayerTimer is running. On focus it slides onto the screen or, when
 * no timer is running, hands input straight to the game board's listener. The slide is the same
 * time-based interpolation used by the other panels. Stick handling uses the same latch, but only
 * vertical pushes move the UIButtonManager highlight. It loads no buttons of its own and ignores
 * button presses.
 */
using System.Collections;

using System.Collections.Generic;
using UnityEngine;

public class WaitingForEndTurn : MonoBehaviour, IControllableObject 
{
    public Transform offScreenPivot, onScreenPivot;

    /// <summary>
    /// Set when a stick push acts and cleared once the stick returns within the noise radius,
    /// giving one step per push.
    /// </summary>
    private bool didMove = false;
    private Transform trans;
    /// <summary>
    /// Dead zone of 0.4, wider than the shop panel's 0.3.
    /// </summary>
    private float noise = .4f;

    void Start()
    {
        // The slide coroutines read this, and it stays null until Start has run.
        trans = transform;
    }

    #region Screen movement

    /// <summary>
    /// Interpolates from the current position, so reversing direction mid-slide starts from where
    /// the panel is.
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

            // With MoveSpeed 1 at 30 frames a second, each frame adds about 0.033, so the slide
            // lasts about a second.
            percentage += Time.deltaTime / MainMenu.MoveSpeed;
            yield return new WaitForEndOfFrame();             //for each frame do the above
        }
        trans.localPosition = endLocation; //in the unlikely event that the above loop
        yield break;                                //skips over the final position
    }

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
    /// Ignored, so on this panel only the first controller's stick does anything.
    /// </summary>
    public void OnButtonPress(string inputName, InputType input)
    {
        
    }

    public void OnFocus()
    {
        // With no timer running there is nothing to wait for, so control passes to GameBoardInput
        // and the panel does not slide in.
        if (!PlayerTimer.Instance.IsTimerRunning())
        {
            InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);
        }
        else
        {
            // Both named slides are stopped first so only one coroutine moves the panel.
            StopCoroutine("MoveOnScreen");
            StopCoroutine("MoveOffScreen");
            StartCoroutine("MoveOnScreen");
        }
    }

    /// <summary>
    /// Only slides away; no buttons are released because none were loaded.
    /// </summary>
    public void OffFocus()
    {
        StopCoroutine("MoveOnScreen");
        StopCoroutine("MoveOffScreen");
        StartCoroutine("MoveOffScreen");
    }

    /// <summary>
    /// Sideways pushes set the latch without moving anything, so after one the stick must return
    /// inside 0.4 before a vertical push counts.
    /// </summary>
    public void OnAxisDirection(string inputName, Vector2 direction, InputType input)
    {
        if (input != InputType.Controller1)
            return;

        switch (inputName)
        {
            case "LEFT_AXIS":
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

    public void OnButtonUp(string inputName, InputType input)
    {

    }

    public void OnButtonDown(string inputName, InputType input)
    {

    }
}
