using System;

/// <summary>
/// The health of a base or a piece. Damage returns what this health could not absorb, so a shot
/// carries the rest on; HealthChanged is raised on every change.
/// </summary>
public class Health
{
    private int _points;
    private Func<int> _defense;

    // defense gives the percentage by which incoming damage is lowered (a piece's owner's augmentations).
    public Health(int defaultHealth, Func<int> defense = null)
    {
        DefaultHealth = defaultHealth;
        _points = defaultHealth;
        _defense = defense;
    }

    public event HealthChangedEventHandler HealthChanged;

    public int DefaultHealth { get; private set; }
    public int HealthPoints { get { return _points; } }
    public float HealthRatio { get { return (float)_points / DefaultHealth; } }

    /// <summary>
    /// Takes the damage lowered by the defense percentage and returns the damage left over at full
    /// strength: 100 into 30 points behind 20% defense takes 80 and leaves 100 - 30 * 100 / 80 = 63.
    /// </summary>
    public int Damage(int amount)
    {
        int percent = 100 - (_defense == null ? 0 : _defense());
        int taken = amount * percent / 100;
        int before = _points;
        SetPoints(Math.Max(0, _points - taken));
        return taken > before ? amount - before * 100 / percent : 0;
    }

    // With capAtDefault the points never rise above DefaultHealth.
    public void Heal(int amount, bool capAtDefault)
    {
        SetPoints(capAtDefault ? Math.Min(DefaultHealth, _points + amount) : _points + amount);
    }

    // Drops every HealthChanged handler.
    public void Detach()
    {
        HealthChanged = null;
    }

    private void SetPoints(int points)
    {
        if (points == _points) return;
        _points = points;
        if (HealthChanged != null) HealthChanged(ref _points);
    }
}
