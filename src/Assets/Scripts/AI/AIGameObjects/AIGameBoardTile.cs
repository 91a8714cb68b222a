using System.Collections.Generic;

namespace Assets.Scripts.AI.AIGameObjects
{
    /// <summary>
    /// A copy of one board tile that the AI places pieces on while it tries out drops.
    /// </summary>
    public class AIGameBoardTile
    {
        public int ID;
        public int Column;
        public int Row;
        public PlayerSlotType Owner;
        public GamePieceType GamePieceType;
        public int Health;

        public static List<AIGameBoardTile> ToAIGameBoard(List<GameBoardTile> tiles, PlayerSlotType player)
        {
            return tiles.ConvertAll(t => new AIGameBoardTile { ID = t.ID, Column = t.ColumnID, Row = t.RowID, Owner = player, GamePieceType = t.GamePieceType,
                Health = t.GamePiece ? t.GamePiece.Health.HealthPoints : 0 });
        }

        public static AIGameBoardTile GetTileByID(int id, ref List<AIGameBoardTile> tiles)
        {
            return tiles.Find(t => t.ID == id);
        }

        /// <summary>
        /// Flood fill over the same-type, same-owner tiles joined to this one, as GameBoardTile does.
        /// </summary>
        public List<AIGameBoardTile> GetMatchingNeighbors(GamePieceType type, List<AIGameBoardTile> tiles)
        {
            List<AIGameBoardTile> found = new List<AIGameBoardTile>();
            Queue<AIGameBoardTile> check = new Queue<AIGameBoardTile>();
            check.Enqueue(this);
            while (check.Count > 0)
            {
                AIGameBoardTile tile = check.Dequeue();
                foreach (AIGameBoardTile t in tiles)
                {
                    if (t.GamePieceType == type && t.Owner == Owner && System.Math.Abs(t.Column - tile.Column) + System.Math.Abs(t.Row - tile.Row) == 1 && !found.Contains(t))
                    {
                        found.Add(t);
                        check.Enqueue(t);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Places a piece here by GameBoardTile.SetGamePiece's rule (2+ joined matches below the top
        /// tier merge into the next tier on this tile, cascading; the merged tiles empty) and returns
        /// the merge points it earns: the merged pieces' MergePoints.
        /// </summary>
        public int SetGamePiece(GamePieceType type, ref List<AIGameBoardTile> tiles)
        {
            return SetGamePiece(type, tiles, null);
        }

        private int SetGamePiece(GamePieceType type, List<AIGameBoardTile> tiles, List<AIGameBoardTile> mergedFromRecursion)
        {
            GamePieceType nextType = GamePiece.GetNextType(type);
            List<AIGameBoardTile> merged = GetMatchingNeighbors(type, tiles);
            bool upgrade = merged.Count >= 2 && nextType != GamePieceType.None;
            if (!upgrade)
                merged.Clear();
            if (mergedFromRecursion != null)
                merged.AddRange(mergedFromRecursion);
            if (upgrade)
                return SetGamePiece(nextType, tiles, merged);

            int mergePoints = 0;
            foreach (AIGameBoardTile t in merged)
            {
                mergePoints += Prefab(t.GamePieceType).MergePoints;
                t.GamePieceType = GamePieceType.None;
                t.Health = 0;
            }
            GamePieceType = type;
            Health = Prefab(type).MaxHealth;
            return mergePoints;
        }

        // The prefab of a type, which holds its merge points and damage.
        internal static GamePiece Prefab(GamePieceType type)
        {
            GamePiece prefab = null;
            switch (type)
            {
                case GamePieceType.Defense1: prefab = GamePieceLibrary.Defense1; break;
                case GamePieceType.Defense2: prefab = GamePieceLibrary.Defense2; break;
                case GamePieceType.Defense3: prefab = GamePieceLibrary.Defense3; break;
                case GamePieceType.Defense4: prefab = GamePieceLibrary.Defense4; break;
                case GamePieceType.Offense1: prefab = GamePieceLibrary.Offense1; break;
                case GamePieceType.Offense2: prefab = GamePieceLibrary.Offense2; break;
                case GamePieceType.Offense3: prefab = GamePieceLibrary.Offense3; break;
                case GamePieceType.Offense4:
                    prefab = GameBoard.ActivePlayerType == PlayerSlotType.Player1 ? GamePieceLibrary.Offense4UC : GamePieceLibrary.Offense4LC;
                    break;
            }
            return prefab;
        }
    }
}
