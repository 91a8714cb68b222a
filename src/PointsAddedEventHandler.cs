using UnityEngine;

/// <summary>
/// Raised when a player gains power points, with where they were earned.
/// </summary>
public delegate void PointsAddedEventHandler(PlayerSlotType player, int amount, Vector3 location);
