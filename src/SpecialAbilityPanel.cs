/*
 * Runs a shop panel where the active player buys augmentations. When it gains focus it slides onto
 * the screen and hands its buttons to UIButtonManager as a grid. Keyboard names or the first
 * controller's left stick then move the highlight. After each input, the highlighted index is
 * turned into an AugmentationInfo and its name, description and cost are written to the labels. A
 * purchase spends the active player's power points and, only if that succeeds, passes the item's
 * type to PlayerTimer. Losing focus slides the panel to its off-screen pivot and releases the
 * grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialAbilityPanel : MonoBehaviour, IControllableObject
{
    /// <summary>
    /// Column count passed with the buttons to UIButtonManager.LoadButtons on every focus.
    /// </summary>
    public int columns = 4;

    public UILabel augmentationName, itemCost, description;

    public Transform offScreenPivot, onScreenPivot;

    /// <summary>
    /// ActiveItem turns the manager's index into an item, so this list's order has to follow the
    /// augmentation library's layout.
    /// </summary>
    public List<UIControllableButton> buttons = new List<UIControllableButton>();

    private enum MoveDirection
    {
        DOWN,
        UP
    }

    /// <summary>
    /// Latch for the left stick: it is set once a push acts and cleared only when the stick comes
    /// back inside the noise radius, so holding a direction moves exactly one step.
    /// </summary>
    private bool didMove = false;
    private Transform trans;
    /// <summary>
    /// Dead zone for the stick: axis values between -0.3 and 0.3 are ignored, and a magnitude of
    /// 0.3 or less re-arms the latch.
    /// </summary>
    private float noise = 0.3f;


    void Start()
    {
        // Both slide coroutines read this every frame, and it stays null until Start has run.
        trans = transform;
    }

    #region Screen movement

    /// <summary>
    /// Slides linearly from the current position, not from a pivot, so a slide interrupted halfway
    /// continues from where it stopped.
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

            // Progress is elapsed time over MoveSpeed: with MoveSpeed 0.5 at 60 frames a second,
            // each frame adds about 0.033, so the slide takes about 30 frames whatever the frame
            // rate.
            percentage += Time.deltaTime / MainMenu.MoveSpeed;
            yield return new WaitForEndOfFrame();             //for each frame do the above
        }
        trans.localPosition = endLocation; //in the unlikely event that the above loop
        yield break;                                //skips over the final position
    }

    /// <summary>
    /// Same interpolation as MoveOnScreen, aimed at offScreenPivot.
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

    private void SnapToButton(MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.UP:
                break;
            case MoveDirection.DOWN:
                break;
            default:
                break;
        }
    }

    #endregion

    #region IControllableObject implementation

    public void OnAxisChange(string inputName, float value, InputType input)
    {
        
    }

    /// <summary>
    /// The four tests are not exclusive, so a diagonal push such as (-0.5, -0.5) calls both
    /// MoveNext and MoveLeft in one call. Example: (0, -0.8) moves next, holding it does nothing,
    /// and easing back to (0, 0.1), magnitude 0.1, re-arms the latch.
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
                        UIButtonManager.MoveLeft();
                        didMove = true;
                    }
                    if (direction.x > noise)
                    {
                        UIButtonManager.MoveRight();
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
        // The labels are rewritten on every first-controller axis event, whether or not the
        // highlight moved.
        ItemSelected(ActiveItem());
    }

    /// <summary>
    /// The input type is not checked, so any device that sends these names drives the grid, clicks,
    /// goes back or quits.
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
                UIButtonManager.MoveRight();
                break;
            case "KEYBOARD_LEFT":
                UIButtonManager.MoveLeft();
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
            case "KEYBOARD_A":
            case "A":
                UIButtonManager.GoBack();
                break;
            default:
                break;
        }
        // Runs even for names that match no case.
        ItemSelected(ActiveItem());
    }

    public void OnFocus()
    {
        // Stopping both named slides first keeps two coroutines from writing localPosition in the
        // same frame. Stopping by name works because they are started by name.
        StopCoroutine("MoveOnScreen");
        StopCoroutine("MoveOffScreen");
        StartCoroutine("MoveOnScreen");
        // The grid is loaded before ActiveItem reads the manager's index.
        UIButtonManager.LoadButtons(buttons, columns);
        ItemSelected(ActiveItem());
        // The healing tip appears only when both an active player and a second player exist and
        // the active player's health ratio is below 0.75.
        if (GameBoard.ActivePlayer != null && GameBoard.Player2 != null)
            if(GameBoard.ActivePlayer.Health.HealthRatio < .75f)
                TipsRandomizer.Instance.ShowTip(TipsRandomizer.TipKeyHealBase);
    }

    public void OffFocus()
    {
        StopCoroutine("MoveOnScreen");
        StopCoroutine("MoveOffScreen");
        StartCoroutine("MoveOffScreen");
        UIButtonManager.LooseFocus();
    }

    /// <summary>
    /// Given an item with cost 5, the cost label reads "Cost - 5".
    /// </summary>
    public void ItemSelected(AugmentationInfo aug)
    {
        augmentationName.text = aug.Name;
        description.text = aug.Description;
        itemCost.text = string.Format("Cost - {0}", aug.Cost);
    }
    #endregion

    /// <summary>
    /// The highlighted button's item: each column is a tier, its rows attack, defense and health.
    /// </summary>
    private AugmentationInfo ActiveItem()
    {
        int i = UIButtonManager.activeIndex;
        // Index 7 gives category ATTACK + 1 (7 % 3) and the item at position 2 (7 / 3) of that
        // list. Indices 0, 1 and 2 each take position 0 of a different category.
        return AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.ATTACK + i % 3)[i / 3];
    }

    /// <summary>
    /// Click target of the twelve buttons: buys the highlighted item if the active player can pay;
    /// the timer keeps it for the turn's end.
    /// </summary>
    public void OnBuy()
    {
        AugmentationInfo aug = ActiveItem();
        // Spend's result decides the purchase: when it returns false nothing is added, so the
        // timer only receives items that were paid for.
        if (GameBoard.ActivePlayer.PowerPoints.Spend(aug.Cost))
            PlayerTimer.Instance.AddAugmentation(aug.Type);
    }

    /// <summary>
    /// Left empty: this panel acts on OnButtonPress and OnAxisDirection instead.
    /// </summary>
    public void OnButtonUp(string inputName, InputType input)
    {

    }

    public void OnButtonDown(string inputName, InputType input)
    {

    }
}
