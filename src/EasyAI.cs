using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The easy computer player: drops its queue on random open tiles, front columns first, one piece
/// at a time, and buys nothing.
/// </summary>
public class EasyAI : IArtificialIntelligence
{
    private System.Random _random = new System.Random();

    // What was bought this turn, its cost already spent.
    protected List<AugmentationType> Bought = new List<AugmentationType>();

    public IEnumerator RunAsync()
    {
        PlayerSlotType slot = GameBoard.ActivePlayerType;
        PlayerSlot player = GameBoard.ActivePlayer;
        Bought = new List<AugmentationType>();
        PlanTurn(player);

        // The queue's cards are dealt 0.2 s apart; a drop needs its card on screen.
        yield return new WaitForSeconds(1f);

        while (!GameBoard.Instance.GameEnded && player.GamePieceQueue.Count > 0)
        {
            List<GameBoardTile> open = GameBoard.Tiles.GetPlayerTiles(slot, true);
            if (open.Count == 0)
            {
                // The half is full: the turn ends with the rest of the queue unplaced.
                GameBoard.Instance.EndTurn(slot, GetAugmentation());
                yield break;
            }

            GameBoard.PlaceNextInQueue(slot, ChooseTile(open));

            // Wait for the drop (and its merges) to finish; the last one ends the turn.
            do
            {
                yield return null;
            }
            while (!GameBoard.Instance.CanDropPiece && !GameBoard.Instance.GameEnded);
        }
    }

    public List<AugmentationType> GetAugmentation()
    {
        return Bought;
    }

    protected virtual void PlanTurn(PlayerSlot player)
    {
    }

    protected virtual int ChooseTile(List<GameBoardTile> open)
    {
        int front = open.ConvertAll(FrontRank).Max();
        List<GameBoardTile> tiles = open.FindAll(t => FrontRank(t) == front);
        return tiles[_random.Next(tiles.Count)].ID;
    }

    // Higher for columns nearer the centre line, on either half.
    protected static int FrontRank(GameBoardTile tile)
    {
        return tile.Owner == PlayerSlotType.Player1 ? tile.ColumnID : -tile.ColumnID;
    }
}
