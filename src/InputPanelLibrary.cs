/*
 * Exposes the scene's menu and input panel components through static properties, so other code can
 * reach a panel without holding a scene reference. The panels are assigned on the component. Start
 * stores the component in a static field, and OnDestroy clears that field. Each property reads
 * straight through the field.
 */
using UnityEngine;

public class InputPanelLibrary : MonoBehaviour
{
    public MainMenu MainMenuPanel;
    public GameBoardInput GameBoardInputObject;
    public MultiPlayerMenu MultiPlayerPanel;
    public OptionsMenu OptionsPanel;
    public HelpMenu HelpPanel;
    public SpecialAbilityPanel SpecialAbilityMenu;
    public GameReviewPanel GameReviewMenu;
    public PauseMenu PausePanel;
    public EndTurnChoice EndChoicePanel;
    public SinglePlayerOptions SinglePlayerOptionsPanel;
    public PurchaseGameMenu PurchaseGamePanel;
    public CreditsPanel CreditsInputPanel;
    public WaitingForPlayersPanel WaitingForPlayersMenu;
    public WaitingForEndTurn WaitingForEndTurnMenu;

    /// <summary>
    /// This is null before Start and after OnDestroy. The properties below do not check it, so
    /// reading one at those times throws a NullReferenceException.
    /// </summary>
    private static InputPanelLibrary instance;

    private void Start()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Some property names differ from the fields they return. For example, Augmentation returns
    /// SpecialAbilityMenu and EndTurn returns EndChoicePanel.
    /// </summary>
    public static WaitingForEndTurn WaitingForEndTurnPanel { get { return instance.WaitingForEndTurnMenu; } }
    public static WaitingForPlayersPanel WaitingForPlayers { get { return instance.WaitingForPlayersMenu; } }
    public static MainMenu MainMenu { get { return instance.MainMenuPanel; } }
    public static GameBoardInput GameBoardInput { get { return instance.GameBoardInputObject; } }
    public static MultiPlayerMenu MultiPlayer { get { return instance.MultiPlayerPanel; } }
    public static OptionsMenu Options { get { return instance.OptionsPanel; } }
    public static HelpMenu Help { get { return instance.HelpPanel; } }
    public static CreditsPanel Credits { get { return instance.CreditsInputPanel; } }
    public static SpecialAbilityPanel Augmentation { get { return instance.SpecialAbilityMenu; } }
    public static GameReviewPanel GameReview { get { return instance.GameReviewMenu; } }
    public static PauseMenu Pause { get { return instance.PausePanel; } }
    public static EndTurnChoice EndTurn { get { return instance.EndChoicePanel; } }
    public static SinglePlayerOptions SinglePlayerOptionsMenu { get { return instance.SinglePlayerOptionsPanel; } }
    public static PurchaseGameMenu PurchaseGame { get { return instance.PurchaseGamePanel; } }
}
