/*
 * Shows a floating number label wherever a player gains power points. Start preloads five labels
 * into a pool and registers as a game observer. Each new game subscribes to both players'
 * AfterAddingPoints events, and GameOver removes those subscriptions. The handler takes a pooled
 * label and starts it at the reported location, with the amount as its text.
 */
using UnityEngine;

public class PopupLabelLibrary : MonoBehaviour, IGameObserver
{
    public PopupLabel label;
    public Camera perpectiveCamera;
    public Camera uiCamera;
    public static PopupLabelLibrary _instance;

    /// <summary>
    /// Has no parent transform, and grows past five labels when more are needed at once.
    /// </summary>
    private PrefabCache<PopupLabel> Cache = new PrefabCache<PopupLabel>();

    /// <summary>
    /// These read through _instance, so they need a live library.
    /// </summary>
    public static Camera PerspectiveCamera { get { return _instance.perpectiveCamera; } }
    public static Camera UICamera { get { return _instance.uiCamera; } }

    private void Start()
    {
        _instance = this;
        Cache.Load(label, 5);
        GameBoard.GameObservers.Register(this);
    }

    private void PowerPoints_AfterAddingPoints(PlayerSlotType player, int amount, Vector3 location)
    {
        Vector3 start = location;
        // The label's end point is one world unit above its start.
        Vector3 end = new Vector3(start.x, start.y + 1, start.z);
        Cache.GetItem().Init(start, end, amount.ToString());
    }

    private void OnDestroy()
    {
        _instance = null;
        GameBoard.GameObservers.Unregister(this);
    }

    /// <summary>
    /// The handlers are added on every new game and removed when it ends.
    /// </summary>
    public void NewGame()
    {
        GameBoard.Player1.PowerPoints.AfterAddingPoints += new PointsAddedEventHandler(PowerPoints_AfterAddingPoints);
        GameBoard.Player2.PowerPoints.AfterAddingPoints += new PointsAddedEventHandler(PowerPoints_AfterAddingPoints);
    }

    public void GameOver()
    {
        // Removing a newly created delegate works because delegates compare equal by target and
        // method.
        GameBoard.Player1.PowerPoints.AfterAddingPoints -= new PointsAddedEventHandler(PowerPoints_AfterAddingPoints);
        GameBoard.Player2.PowerPoints.AfterAddingPoints -= new PointsAddedEventHandler(PowerPoints_AfterAddingPoints);
    }

    public void TurnChanged()
    {
    }
}
