/*
 * Keeps one scene HUD reachable through static members, so game code can refresh the two player
 * info panels, reach the queue cards and play named sound cues without holding a reference. Awake
 * registers the instance, Start hides the info panels until Init shows them for a game, and Update
 * refreshes both panels every frame once both players exist.
 */
using UnityEngine;

/// <summary>
/// The in-game overlay: both player info panels, the piece queue cards and the game's sound cues.
/// The panels follow both players every frame while a game has players.
/// </summary>
public class HUD : MonoBehaviour
{
    public PlayerInfoPanel Player1Panel;
    public PlayerInfoPanel Player2Panel;
    public GamePieceQueueGui QueueGui;

    /// <summary>
    /// Set in Awake; every static member reads through it, so they need a HUD that has woken in the
    /// scene.
    /// </summary>
    private static HUD _instance;

    public static PlayerInfoPanel Player1Info { get { return _instance.Player1Panel; } }
    public static PlayerInfoPanel Player2Info { get { return _instance.Player2Panel; } }
    public static GamePieceQueueGui GamePieceQueue { get { return _instance.QueueGui; } }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        HideElements();
    }

    void OnDestroy()
    {
        // Clears only when this is the registered HUD, so destroying a second HUD leaves the live
        // one in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Update()
    {
        // Both slots must be filled, since UpdatePlayerInfo reads each player's Slot.
        if (GameBoard.Player1 != null && GameBoard.Player2 != null)
        {
            UpdatePlayerInfo(GameBoard.Player1);
            UpdatePlayerInfo(GameBoard.Player2);
        }
    }

    /// <summary>
    /// Any slot other than Player1 goes to Player2's panel.
    /// </summary>
    public static void UpdatePlayerInfo(PlayerSlot player)
    {
        (player.Slot == PlayerSlotType.Player1 ? Player1Info : Player2Info).Show(player);
    }

    /// <summary>
    /// Shows the info panels at the start of a game.
    /// </summary>
    public static void Init()
    {
        SetElementsVisible(true);
    }

    public static void HideElements()
    {
        SetElementsVisible(false);
    }

    /// <summary>
    /// Only the two info panels are toggled; the queue cards keep their state.
    /// </summary>
    static void SetElementsVisible(bool visible)
    {
        Player1Info.gameObject.SetActive(visible);
        Player2Info.gameObject.SetActive(visible);
    }

    public static void PlayTurnChanged(PlayerSlotType player)
    {
        Play(player == PlayerSlotType.Player1 ? "Player1Turn" : "Player2Turn");
    }

    public static void PlayDealCardsSound()
    {
        Play("DealCards");
    }

    public static void PlayPoofSound()
    {
        Play("Poof");
    }

    public static void PlayGroundRumblingSound()
    {
        Play("GroundRumbling");
    }

    public static void PlayHealthBuffSound()
    {
        Play("HealthBuff");
    }

    public static void PlayDefenseBuffSound()
    {
        Play("DefenseBuff");
    }

    public static void PlayAttackBuffSound()
    {
        Play("AttackBuff");
    }

    public static void PlayExplosionSound()
    {
        Play("Explosion");
    }

    public static void PlayBaseHitSound()
    {
        Play("BaseHit");
    }

    public static void PlayGun01Sound()
    {
        Play("Gun01");
    }

    public static void PlayGun02Sound()
    {
        Play("Gun02");
    }

    public static void PlayRebelSpawn()
    {
        Play("RebelSpawn");
    }

    /// <summary>
    /// Every cue goes through here and plays at the HUD object's position.
    /// </summary>
    static void Play(string clipName)
    {
        ProAudio.PlaySoundClip(clipName, _instance.transform.position);
    }
}
