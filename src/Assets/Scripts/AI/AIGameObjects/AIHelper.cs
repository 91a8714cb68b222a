using System.Collections.Generic;

namespace Assets.Scripts.AI.AIGameObjects
{
    /// <summary>
    /// What the active computer player reads off the game: the opponent's half, its own queue and
    /// the purchases it can pay for.
    /// </summary>
    public static class AIHelper
    {
        public static List<AIGameBoardTile> GetAllOpponentSpaces()
        {
            PlayerSlotType opponent = GameBoard.GetOpponent(GameBoard.ActivePlayerType).Slot;
            return AIGameBoardTile.ToAIGameBoard(GameBoard.Tiles.GetPlayerTiles(opponent), opponent);
        }

        public static List<GamePieceType> GetAllQueuedPieces()
        {
            return new List<GamePieceType>(GameBoard.ActivePlayer.GamePieceQueue.ToArray());
        }

        /// <summary>
        /// Every attack, defense and health augmentation it can pay for, alone or paired with one of
        /// another category.
        /// </summary>
        public static List<List<AugmentationType>> GetAllAugmenationsICanAfford(int powerPoints)
        {
            List<AugmentationInfo> items = new List<AugmentationInfo>();
            items.AddRange(AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.ATTACK));
            items.AddRange(AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.DEFENSE));
            items.AddRange(AugmentationLibrary.GetAugmentationInfos(AugmentationCategory.HEALTH));

            List<List<AugmentationType>> result = new List<List<AugmentationType>>();
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Cost > powerPoints)
                    continue;
                result.Add(new List<AugmentationType> { items[i].Type });
                for (int j = i + 1; j < items.Count; j++)
                {
                    if (items[j].Category != items[i].Category && items[i].Cost + items[j].Cost <= powerPoints)
                        result.Add(new List<AugmentationType> { items[i].Type, items[j].Type });
                }
            }
            return result;
        }
    }
}
