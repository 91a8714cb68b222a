using System.Collections.Generic;

/// <summary>
/// One side of the board: who controls it, its base's health, its acorns, its queue of pieces and
/// the augmentations bought for the current turn.
/// </summary>
public class PlayerSlot
{
    // Bastille's damage bands (375/250/125) are quarters of this full health.
    public const int BaseHealth = 500;

    public PlayerSlot(PlayerSlotType slot, InputType controller, IArtificialIntelligence ai = null)
    {
        Slot = slot;
        Controller = controller;
        ArtificialIntelligence = ai;
        Name = slot == PlayerSlotType.Player1 ? "Monarchy" : "Rebels";
        GamePieceQueue = new GamePieceQueue();
        Health = new Health(BaseHealth);
        Health.HealthChanged += Health_HealthChanged;
        PowerPoints = new PowerPoints();
        Augmentations = new List<AugmentationInfo>();
    }

    public PlayerSlotType Slot { get; private set; }
    public InputType Controller { get; private set; }
    public string Name { get; set; }
    public bool IsAI { get { return Controller == InputType.Computer; } }
    public IArtificialIntelligence ArtificialIntelligence { get; private set; }
    public GamePieceQueue GamePieceQueue { get; private set; }
    public Health Health { get; private set; }
    public PowerPoints PowerPoints { get; private set; }
    public List<AugmentationInfo> Augmentations { get; private set; }

    // Keeps the augmentations of this turn; None is left out.
    public void SetAugmentations(List<AugmentationType> augmentations)
    {
        Augmentations.Clear();
        foreach (AugmentationType type in augmentations)
        {
            if (type != AugmentationType.None) Augmentations.Add(AugmentationLibrary.GetAugmentation(type));
        }
    }

    public void SetAugmentation(AugmentationInfo augmentation)
    {
        Augmentations.Clear();
        if (augmentation.Type != AugmentationType.None) Augmentations.Add(augmentation);
    }

    // Empties the queue and augmentations and drops the base's health listeners.
    public void Clean()
    {
        GamePieceQueue.Clear();
        Augmentations.Clear();
        Health.Detach();
    }

    // A destroyed base loses the game.
    private void Health_HealthChanged(ref int newHealthPoints)
    {
        if (newHealthPoints <= 0 && !GameBoard.Instance.GameEnded) GameBoard.Instance.SetGameOver(Slot);
    }
}
