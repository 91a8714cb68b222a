/*
 * Gates play behind one purchase. A free player gets GamesTillLocked games, counted in SaveState,
 * and after that the game reports itself locked until the product whose id is OUYA_PURCHASABLE is
 * owned. Awake registers this component for OuyaSDK callbacks. Start publishes it as the static
 * instance and asks for receipts so an earlier purchase is restored, and OnDestroy undoes both.
 * The static members read instance, so Start must have run before they are called.
 */
using UnityEngine;

public class LockingMechanic : MonoBehaviour, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener, OuyaSDK.IFetchGamerInfoListener, OuyaSDK.IPurchaseListener, OuyaSDK.IGetProductsListener, OuyaSDK.IGetReceiptsListener {

    public int GamesTillLocked = 3;

    public bool DebugMode = false;

    public string OUYA_PURCHASABLE = "001";

    private const string GAMES_TILL_LOCKED_KEY = "GamesTillLocked";
    private const string GAME_OWNED = "GameOwned";
    private const string TIMES_PLAYED = "TimesPlayed";

    public UILabel RemainingPlaysLabel;

    public PurchaseGame purchaseGame;

    void Awake() {
        OuyaSDK.registerMenuButtonUpListener(this);
        OuyaSDK.registerMenuAppearingListener(this);
        OuyaSDK.registerPauseListener(this);
        OuyaSDK.registerResumeListener(this);
        OuyaSDK.registerGetProductsListener(this);
        OuyaSDK.registerPurchaseListener(this);
        OuyaSDK.registerGetReceiptsListener(this);
        OuyaSDK.registerFetchGamerInfoListener(this);
    }

	// Use this for initialization
	void Start () 
    {
	    // Set before UpdateLockLabel, which reads the static instance.
	    instance = this;
        UpdateLockLabel();
        GA.API.Design.NewEvent("Times_Played", SaveState.Stats.GamesPlayed);
        // Receipts come back through OuyaGetReceiptsOnSuccess, which marks the game owned if any
        // receipt matches OUYA_PURCHASABLE.
        OuyaSDK.requestReceiptList();
        OuyaSDK.fetchGamerInfo();
	}

    /// <summary>
    /// Run from the Inspector context menu; it clears every PlayerPrefs key, not only the keys this
    /// component uses.
    /// </summary>
    [ContextMenu("Reset Player Prefs")]
    private void ResetPlayerPrefs() {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
    #region Calbacks
    /// <summary>
    /// Unregisters each listener added in Awake, so callbacks stop reaching a destroyed object.
    /// </summary>
    void OnDestroy() {
        OuyaSDK.unregisterMenuButtonUpListener(this);
        OuyaSDK.unregisterMenuAppearingListener(this);
        OuyaSDK.unregisterPauseListener(this);
        OuyaSDK.unregisterResumeListener(this);
        OuyaSDK.unregisterGetProductsListener(this);
        OuyaSDK.unregisterPurchaseListener(this);
        OuyaSDK.unregisterGetReceiptsListener(this);
        OuyaSDK.unregisterFetchGamerInfoListener(this);
        instance = null;
    }
    #endregion
    #region Static Bindings
    /// <summary>
    /// Owning the game always unlocks it. Otherwise it is locked once GamesPlayed reaches
    /// GamesTillLocked, e.g. with 3 allowed, 2 played is unlocked and 3 played is locked.
    /// </summary>
    public static bool IsGameLocked() {
        Debug.Log("Purchased? " + SaveState.Store.HasPurchasedGame);
        Debug.Log("Games Played " + SaveState.Stats.GamesPlayed);
        if (SaveState.Store.HasPurchasedGame) {
            return false;
        }
        return SaveState.Stats.GamesPlayed > (instance.GamesTillLocked - 1);
    }

    public static bool IsGameOwned {
        get { return SaveState.Store.HasPurchasedGame; }
        
    }

    /// <summary>
    /// Goes below zero once more games are played than allowed; UpdateLockLabel treats zero and
    /// negative values alike.
    /// </summary>
    public static int GamesRemaining
    {
        get
        {
            return (instance.GamesTillLocked - SaveState.Stats.GamesPlayed);
        }
    }

    /// <summary>
    /// Reads and then writes the stored count, and refreshes the label so the remaining plays shown
    /// stay current.
    /// </summary>
    public static void IncrementGamesPlayed()
    {
        int gamesPlayed = SaveState.Stats.GamesPlayed;
        SaveState.Stats.GamesPlayed = gamesPlayed + 1;
        UpdateLockLabel();
    }

    /// <summary>
    /// Hides the label for owners. Otherwise it shows the plural text, the singular text or the
    /// purchase prompt, e.g. 3 allowed and 1 played gives "2 Plays Remaining". It also refreshes
    /// purchaseGame's label.
    /// </summary>
    public static void UpdateLockLabel()
    {
        if(IsGameOwned)
        {
            instance.RemainingPlaysLabel.gameObject.SetActive(false);
        }
        else
        {
            instance.RemainingPlaysLabel.gameObject.SetActive(true);
            int gamesRemaining = GamesRemaining;
            if(gamesRemaining > 1)
            {
                instance.RemainingPlaysLabel.text = string.Format("Free Mode - {0} Plays Remaining", gamesRemaining);
            }
            else if(gamesRemaining == 1)
            {
                instance.RemainingPlaysLabel.text = string.Format("Free Mode - {0} Play Remaining", gamesRemaining);
            }
            else
            {
                instance.RemainingPlaysLabel.text = "No more games. Purchase to continue.";
            }
        }
        instance.purchaseGame.UpdateLabel();
    }

    /// <summary>
    /// Only sends the request; the outcome arrives in the OuyaPurchaseOn callbacks below.
    /// </summary>
    public static void PurchaseGame()
    {
        OuyaSDK.Purchasable p = new OuyaSDK.Purchasable();
        p.productId = instance.OUYA_PURCHASABLE;
        OuyaSDK.requestPurchase(p);
        //Purchase Request
    }
    #endregion
    #region OUYA Callbacks
    /// <summary>
    /// Marks ownership only when the bought product id matches; input returns to the main menu in
    /// either case.
    /// </summary>
    public void OuyaPurchaseOnSuccess(OuyaSDK.Product product) {
        if (product.identifier.Equals(OUYA_PURCHASABLE)) {
            SaveState.Store.HasPurchasedGame = true;
            UpdateLockLabel();
        }
        InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
    }

    public void OuyaPurchaseOnFailure(int errorCode, string errorMessage) {
        GA.API.Design.NewEvent("Purchase_Failed", 1.0f);
    }

    public void OuyaPurchaseOnCancel() {
        GA.API.Design.NewEvent("Purchase_Cancel", 1.0f);
        InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
    }

    public void OuyaOnPause() {
        
    }

    public void OuyaOnResume() {
        
    }

    /// <summary>
    /// One matching receipt is enough to mark the game owned.
    /// </summary>
    public void OuyaGetReceiptsOnSuccess(System.Collections.Generic.List<OuyaSDK.Receipt> receipts) {
        GA.API.Business.NewEvent("Acorn Assault Ouya - Unlock", "US", 5);
        foreach(OuyaSDK.Receipt r in receipts) {
            if (OUYA_PURCHASABLE.Equals(r.identifier)) {
                SaveState.Store.HasPurchasedGame = true;
                UpdateLockLabel();
            }
        }
        InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
    }

    public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage) {
    }

    public void OuyaGetReceiptsOnCancel() {
    }

    public void OuyaGetProductsOnSuccess(System.Collections.Generic.List<OuyaSDK.Product> products) {
    }

    public void OuyaGetProductsOnFailure(int errorCode, string errorMessage) {
    }

    public void OuyaGetProductsOnCancel() {
    }
    #endregion

    /// <summary>
    /// The menu button opens the pause panel by switching the active input listener.
    /// </summary>
    public void OuyaMenuButtonUp() {
        InputManager.SetActiveListener(InputPanelLibrary.Pause);
    }

    public void OuyaMenuAppearing() {
    }
    public static LockingMechanic instance;

    /// <summary>
    /// Stores the gamer's username on the GameBoard singleton; the uuid is not kept.
    /// </summary>
    public void OuyaFetchGamerInfoOnSuccess(string uuid, string username) {
        GameBoard.Instance.UserName = username;
    }

    public void OuyaFetchGamerInfoOnFailure(int errorCode, string errorMessage) {
        
    }

    public void OuyaFetchGamerInfoOnCancel() {
    }
}
