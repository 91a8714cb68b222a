using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.AI.AIGameObjects;

/// <summary>
/// The hard computer player: at the start of its turn it tries one drop sequence per open tile,
/// scores them with the purchases it can afford through AIStrategy, buys the best one's
/// augmentations and follows its drops.
/// </summary>
public class Hal9000AI : EasyAI
{
    private Queue<int> _drops = new Queue<int>();

    protected override void PlanTurn(PlayerSlot player)
    {
        List<GameBoardTile> tiles = GameBoard.Tiles.GetPlayerTiles(player.Slot);
        List<GamePieceType> queue = AIHelper.GetAllQueuedPieces();
        List<AIGameBoardTile> opponent = AIHelper.GetAllOpponentSpaces();
        List<int[]> options = new List<int[]>();
        foreach (GameBoardTile start in tiles)
        {
            // AIStrategy skips tile 0.
            if (start.Open && start.ID != 0)
                options.Add(FillGreedily(tiles, player.Slot, start.ID, queue, opponent));
        }

        // No option holds the whole queue: the easy player's choice takes over.
        AIStats best = AIStrategy.GetAIStats(player.Slot, options, player.PowerPoints.Points)
            .OrderByDescending(s => s.Score).FirstOrDefault();
        _drops = best != null ? best.PossibleDrops : new Queue<int>();
        if (best == null)
            return;
        foreach (AugmentationType type in best.Augmentations)
        {
            if (player.PowerPoints.Spend(AugmentationLibrary.GetAugmentation(type).Cost))
                Bought.Add(type);
        }
    }

    protected override int ChooseTile(List<GameBoardTile> open)
    {
        int id = _drops.Count > 0 ? _drops.Dequeue() : -1;
        return open.Exists(t => t.ID == id) ? id : base.ChooseTile(open);
    }

    /// <summary>
    /// The first piece goes on the start tile; each next one where the board then scores best.
    /// Stops early when the half is full.
    /// </summary>
    private static int[] FillGreedily(List<GameBoardTile> tiles, PlayerSlotType slot, int startID, List<GamePieceType> queue, List<AIGameBoardTile> opponent)
    {
        List<AIGameBoardTile> board = AIGameBoardTile.ToAIGameBoard(tiles, slot);
        AIGameBoardTile.GetTileByID(startID, ref board).SetGamePiece(queue[0], ref board);
        List<int> drops = new List<int> { startID };
        foreach (GamePieceType type in queue.Skip(1))
        {
            AIGameBoardTile best = null;
            float bestScore = float.MinValue;
            foreach (AIGameBoardTile tile in board.FindAll(t => t.GamePieceType == GamePieceType.None && t.ID != 0))
            {
                // Try the drop, score it, then put the board back.
                List<GamePieceType> savedTypes = board.ConvertAll(t => t.GamePieceType);
                List<int> savedHealth = board.ConvertAll(t => t.Health);
                AIStats trial = new AIStats(0);
                trial.TotalPowerPoints += tile.SetGamePiece(type, ref board);
                trial.Evaluate(ref board, ref opponent);
                for (int i = 0; i < board.Count; i++)
                {
                    board[i].GamePieceType = savedTypes[i];
                    board[i].Health = savedHealth[i];
                }
                if (trial.Score > bestScore)
                {
                    bestScore = trial.Score;
                    best = tile;
                }
            }
            if (best == null)
                break;
            best.SetGamePiece(type, ref board);
            drops.Add(best.ID);
        }
        return drops.ToArray();
    }
}
