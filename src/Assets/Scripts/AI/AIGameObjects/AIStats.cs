using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.AI.AIGameObjects
{
    /// <summary>
    /// One option the AI weighs: the tiles it drops its queue on, what it buys, and the Score that
    /// Evaluate gives the result.
    /// </summary>
    public class AIStats
    {
        private int _startPoints;

        public int TotalPowerPoints;
        public Queue<int> PossibleDrops = new Queue<int>();
        public List<AugmentationType> Augmentations = new List<AugmentationType>();
        public float Score { get; private set; }

        public AIStats(int powerPoints)
        {
            _startPoints = TotalPowerPoints = powerPoints;
        }

        public AIStats(AIStats other)
        {
            _startPoints = other._startPoints;
            TotalPowerPoints = other.TotalPowerPoints;
            PossibleDrops = new Queue<int>(other.PossibleDrops);
            Augmentations = new List<AugmentationType>(other.Augmentations);
        }

        /// <summary>
        /// Scores the board after the drops by the coming exchange of fire, row by row: our shots
        /// (raised by attack augmentations) go first and may destroy pieces before they fire back,
        /// then the opponent's shots come at our pieces (defense augmentations lower what they
        /// take). Damage to a base counts fully, to a piece half, and a destroyed piece its worth.
        /// Health augmentations count what they repair, acorns (earned by merges or spent) a quarter
        /// and each open tile, room for later pieces, 5.
        /// </summary>
        public void Evaluate(ref List<AIGameBoardTile> tiles, ref List<AIGameBoardTile> oppSpaces)
        {
            float attack = 0, defense = 0, heal = 0, cost = 0;
            foreach (AugmentationType type in Augmentations)
            {
                AugmentationInfo info = AugmentationLibrary.GetAugmentation(type);
                attack += info.AttackBonus;
                defense += info.DefenseBonus;
                heal += info.HealthBonus;
                cost += info.Cost;
            }

            float score = (TotalPowerPoints - _startPoints - cost) / 4 + 5 * tiles.Count(t => t.GamePieceType == GamePieceType.None);
            for (int r = 0; r < GameBoard.Tiles.RowCount; r++)
            {
                List<AIGameBoardTile> opponents = Row(oppSpaces, r);
                score += Fire(Row(tiles, r).Sum(Damage) * (100 + attack) / 100, opponents, 100);
                score -= Fire(opponents.Sum(Damage), Row(tiles, r), 100 - defense);
            }
            Health health = GameBoard.ActivePlayer.Health;
            Score = score + System.Math.Min(heal * health.DefaultHealth / 100, health.DefaultHealth - health.HealthPoints);
        }

        // The row's pieces, front (centre line) first.
        private static List<AIGameBoardTile> Row(List<AIGameBoardTile> tiles, int row)
        {
            return tiles.Where(t => t.Row == row && t.GamePieceType != GamePieceType.None)
                .OrderBy(t => System.Math.Abs(t.Column * 2 + 1 - GameBoard.Tiles.ColumnCount)).ToList();
        }

        /// <summary>
        /// Fires damage through the pieces front first (each taking percentTaken of it) and returns
        /// what that is worth; destroyed pieces leave the list.
        /// </summary>
        private static float Fire(float damage, List<AIGameBoardTile> pieces, float percentTaken)
        {
            float worth = 0;
            foreach (AIGameBoardTile t in pieces.ToList())
            {
                float soak = t.Health * 100 / percentTaken;
                if (damage < soak)
                    return worth + damage / 2;
                GamePiece piece = AIGameBoardTile.Prefab(t.GamePieceType);
                worth += soak / 2 + piece.MaxHealth + 3 * Damage(t);
                damage -= soak;
                pieces.Remove(t);
            }
            return worth + damage;
        }

        // Mean shot damage of the piece on the tile.
        private static float Damage(AIGameBoardTile tile)
        {
            GamePiece piece = AIGameBoardTile.Prefab(tile.GamePieceType);
            return (piece.AttackDamageLow + piece.AttackDamageHigh) / 2f;
        }
    }
}
