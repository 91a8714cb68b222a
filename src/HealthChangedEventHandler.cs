/// <summary>
/// Raised when a health value changes, with the new health points.
/// </summary>
public delegate void HealthChangedEventHandler(ref int newHealthPoints);
