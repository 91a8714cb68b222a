using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The part every menu panel shares: it slides on screen with focus and off
/// without it, and its buttons are walked with the arrows or the first controller's stick and
/// clicked with Return or "O". "A" goes back.
/// </summary>
public class MenuPanel : MonoBehaviour, IControllableObject
{
    public Transform offScreenPivot, onScreenPivot;
    public List<UIControllableButton> Buttons = new List<UIControllableButton>();

    private bool didMove = false;
    private float noise = .4f;

    #region Screen movement

    protected IEnumerator MoveOnScreen()
    {
        return Slide(onScreenPivot);
    }

    protected IEnumerator MoveOffScreen()
    {
        return Slide(offScreenPivot);
    }

    /// <summary>
    /// Starts from where the panel is, so a reversal mid-slide carries on from there.
    /// </summary>
    private IEnumerator Slide(Transform pivot)
    {
        Transform trans = transform;
        Vector3 startLocation = trans.localPosition;
        Vector3 locationDelta = pivot.localPosition - startLocation;

        float percentage = 0;
        while (percentage < 1)
        {
            trans.localPosition = startLocation + locationDelta * percentage;
            percentage += Time.deltaTime / MainMenu.MoveSpeed;
            yield return new WaitForEndOfFrame();
        }
        trans.localPosition = pivot.localPosition;
    }

    /// <summary>
    /// Both slides are stopped first so two never fight over the position.
    /// </summary>
    private void Move(string slide)
    {
        StopCoroutine("MoveOnScreen");
        StopCoroutine("MoveOffScreen");
        StartCoroutine(slide);
    }

    #endregion

    /// <summary>
    /// Click target of a Back button and what "A" does: the main menu takes input again.
    /// </summary>
    public virtual void OnBack()
    {
        InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
    }

    #region IControllableObject implementation

    public void OnAxisChange(string inputName, float value, InputType input)
    {
    }

    /// <summary>
    /// One step per stick push, passed on as the arrow key of that way; the stick must come back
    /// inside the dead zone before the next.
    /// </summary>
    public void OnAxisDirection(string inputName, Vector2 direction, InputType input)
    {
        if (input != InputType.Controller1 || inputName != "LEFT_AXIS")
            return;

        if (didMove)
        {
            didMove = direction.magnitude > noise;
        }
        else if (Mathf.Abs(direction.x) > noise || Mathf.Abs(direction.y) > noise)
        {
            didMove = true;
            if (Mathf.Abs(direction.y) >= Mathf.Abs(direction.x))
                OnButtonPress(direction.y < 0 ? "KEYBOARD_DOWN" : "KEYBOARD_UP", input);
            else
                OnButtonPress(direction.x < 0 ? "KEYBOARD_LEFT" : "KEYBOARD_RIGHT", input);
        }
    }

    public virtual void OnButtonPress(string inputName, InputType input)
    {
        switch (inputName)
        {
            case "KEYBOARD_DOWN":
                UIButtonManager.MoveNext();
                break;
            case "KEYBOARD_UP":
                UIButtonManager.MovePrevious();
                break;
            case "KEYBOARD_RETURN":
            case "O":
                UIButtonManager.Click();
                break;
            case "A":
                OnBack();
                break;
        }
    }

    public void OnButtonUp(string inputName, InputType input)
    {
    }

    public void OnButtonDown(string inputName, InputType input)
    {
    }

    public virtual void OnFocus()
    {
        Move("MoveOnScreen");
        UIButtonManager.LoadButtons(Buttons);
    }

    public void OffFocus()
    {
        Move("MoveOffScreen");
        UIButtonManager.LooseFocus();
    }

    #endregion
}
