using UnityEngine;

/// <summary>
/// One player's HUD panel: name, base health and power points, and a marker while it is that
/// player's turn.
/// </summary>
public class PlayerInfoPanel : MonoBehaviour
{
    public PlayerSlotType Player;
    public UILabel NameLabel;
    public UILabel HealthLabel;
    public UILabel PointsLabel;
    public GameObject TurnMarker;

    public void SetActivePlayer(PlayerSlotType slot)
    {
        TurnMarker.SetActive(slot == Player);
    }

    public void Show(PlayerSlot player)
    {
        NameLabel.text = player.Name;
        HealthLabel.text = player.Health.HealthPoints + "/" + player.Health.DefaultHealth;
        PointsLabel.text = player.PowerPoints.Points.ToString();
    }
}
