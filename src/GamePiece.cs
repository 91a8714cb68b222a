using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A piece on the board, pooled per type by GamePieceLibrary. Offensive pieces fire along their row
/// toward the enemy side; the owner's augmentations raise their shots and lower what they take.
/// </summary>
public class GamePiece : MonoBehaviour, ICacheable
{
    // Prefab settings
    public GamePieceType Type;
    public int MaxHealth = 50;
    public int AttackDamageLow;
    public int AttackDamageHigh;
    public int MergePoints = 10;
    public float DelayBetweenAttack = 0.5f;
    public BulletMovement Bullet;
    public GameObject MuzzleFlash;
    public float StatsHeight = 1.5f;

    private PrefabCache<GamePiece> _cache;
    private GamePieceStats _stats;

    public int ID { get; set; }
    public GameBoardTile Tile { get; private set; }
    public Health Health { get; private set; }

    /// <summary>
    /// Puts the piece on the tile, takes the merged pieces off their tiles back to their pools and
    /// pays mergePoints to the owner ("Merging pieces rewards acorns").
    /// </summary>
    public void Initialize(GameBoardTile tile, int mergePoints, GamePiece[] mergedPieces)
    {
        Clear();
        Tile = tile;
        transform.position = tile.transform.position;
        foreach (GamePiece piece in mergedPieces)
        {
            piece.Tile.ReleaseGamePiece();
            piece.RetireToCache();
        }
        if (mergePoints > 0)
        {
            GameBoard.GetPlayer(tile.Owner).PowerPoints.Add(tile.Owner, mergePoints, transform.position);
        }
    }

    public void RetireToCache()
    {
        _cache.Retire(this);
    }

    // Back to full health.
    public void Clear()
    {
        Health = new Health(MaxHealth, () => OwnerBonus(a => a.DefenseBonus));
        Health.HealthChanged += Health_HealthChanged;
    }

    /// <summary>
    /// An offensive piece fires along its row, from its own tile outward to the enemy's base, with
    /// a damage drawn from the turn's seed (and its tile, so pieces differ) raised by the owner's
    /// attack augmentations.
    /// </summary>
    public void Attack(int seed)
    {
        if (IsDefensivePiece()) return;

        List<GameBoardTile> row = GameBoard.Tiles.GetRow(Tile.RowID);
        if (Tile.Owner == PlayerSlotType.Player1)
        {
            row = row.GetRange(Tile.ColumnID, row.Count - Tile.ColumnID);
        }
        else
        {
            row = row.GetRange(0, Tile.ColumnID + 1);
            row.Reverse();
        }
        int damage = new System.Random(seed + Tile.ID).Next(AttackDamageLow, AttackDamageHigh + 1);
        damage += damage * OwnerBonus(a => a.AttackBonus) / 100;

        BulletMovement bullet = (BulletMovement)Instantiate(Bullet, transform.position, Quaternion.identity);
        bullet.FireProjectile(this, row, damage, Type, MuzzleFlash, transform.position, GameBoard.GetPlayer(Tile.Owner));
    }

    public float GetDelayBetweenAttack()
    {
        return DelayBetweenAttack;
    }

    public bool IsDefensivePiece()
    {
        return GameBoard.Tiles.IsDefensivePiece(Type);
    }

    // Shows this piece's stats above it.
    public void OnHoverEnter()
    {
        if (!_stats) _stats = UnitStatisticsLibrary.GetUnitInformation();
        _stats.transform.position = transform.position + Vector3.up * StatsHeight;
        _stats.UpdateStats(this);
    }

    public void OnHoverLeave()
    {
        if (!_stats) return;
        UnitStatisticsLibrary.RetireItem(_stats);
        _stats = null;
    }

    // The next tier up; None after tier 4.
    public static GamePieceType GetNextType(GamePieceType type)
    {
        if (type == GamePieceType.None || type == GamePieceType.Offense4 || type == GamePieceType.Defense4)
        {
            return GamePieceType.None;
        }
        return type + 1;
    }

    private int OwnerBonus(Func<AugmentationInfo, int> bonus)
    {
        return GameBoard.GetPlayer(Tile.Owner).Augmentations.Sum(bonus);
    }

    // A destroyed piece leaves its tile.
    private void Health_HealthChanged(ref int newHealthPoints)
    {
        if (newHealthPoints > 0) return;
        Tile.ReleaseGamePiece();
        RetireToCache();
    }

    #region Cache Items
    public void LoadedIntoCache<T>(PrefabCache<T> cache) where T : MonoBehaviour, ICacheable
    {
        _cache = cache as PrefabCache<GamePiece>;
    }

    public void PulledFromCache()
    {
    }

    public void ReturnedToCache()
    {
        OnHoverLeave();
    }
    #endregion
}
