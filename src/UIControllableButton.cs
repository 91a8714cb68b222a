/*
 * Lets code drive a UI button's hover, click and back actions by sending Unity messages to every
 * component on its game object.
 */
using UnityEngine;
using BELRETOR.Input;

public class UIControllableButton : MonoBehaviour
{
    public int MyIndex = 0;

    public UIControllableButton() : base() { }
    public void SetButtonActive()
    {
        gameObject.SendMessage("OnHover", true);
    }

    public void SetButtonPressed()
    {
        gameObject.SendMessage("OnClick");
    }

    public void SetButtonInactive()
    {
        gameObject.SendMessage("OnHover", false);
    }

    public void SetButtonBack()
    {
        gameObject.SendMessage("OnBack");
    }

    /// <summary>
    /// Gives the OnHover message a receiver on this object, since SendMessage logs an error when no
    /// receiver exists.
    /// </summary>
    private void OnHover(bool over)
    {
    }
}
