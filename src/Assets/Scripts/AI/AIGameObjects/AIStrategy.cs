/*
 * Builds candidate AI moves for a player by placing the queued pieces onto a board copy for each
 * proposed list of tile IDs. Only lists that seat every queued piece are kept. Each kept list is
 * scored once plain and once per affordable augmentation, and all results are returned together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.AI.AIGameObjects
{
    public static class AIStrategy
    {
        public static List<AIStats> GetAIStats(PlayerSlotType player, List<int[]> possibleDropList, int powerPoints)
        {
            var tiles = GameBoard.Tiles.GetPlayerTiles(player);
            var oppSpaces = AIHelper.GetAllOpponentSpaces();
            var queue = AIHelper.GetAllQueuedPieces();
            List<AIStats> aiStats = new List<AIStats>();
            foreach(var possibleDrop in possibleDropList)
            {
                // A new board copy for each drop list keeps one candidate's placements out of the
                // next.
                List<AIGameBoardTile> aiTiles = AIGameBoardTile.ToAIGameBoard(tiles, player);
                // Queue index, advanced only when a piece is actually placed.
                int i = 0;
                AIStats aiStat = new AIStats(powerPoints);
                foreach (var to in possibleDrop)
                {
                    AIGameBoardTile tile = AIGameBoardTile.GetTileByID(to, ref aiTiles);
                    if (tile == null)
                        continue;
                    // Tiles with ID 0 and occupied tiles are skipped.
                    if (tile.ID == 0 || tile.GamePieceType != GamePieceType.None)
                        continue;
                    aiStat.TotalPowerPoints += tile.SetGamePiece(queue[i], ref aiTiles);
                    aiStat.PossibleDrops.Enqueue(to);                
                    ++i;
                }
                // Example: three queued pieces but two placements means the list is dropped.
                if (aiStat.PossibleDrops.Count != queue.Count)
                    continue;

                var possibleAugList = AIHelper.GetAllAugmenationsICanAfford(powerPoints);

                if(possibleAugList.Count > 0)
                {
                    foreach (var possibleAug in possibleAugList)
                    {
                        // Each augmentation gets its own stats built from aiStat, so variants are
                        // scored separately.
                        AIStats aiStatAug = new AIStats(aiStat);
                        aiStatAug.Augmentations = possibleAug;
                        aiStatAug.Evaluate(ref aiTiles, ref oppSpaces);
                        aiStats.Add(aiStatAug);
                    }
                }

                aiStat.Evaluate(ref aiTiles, ref oppSpaces);               
                aiStats.Add(aiStat);

            }

            return aiStats;

        }
        


    }
}
