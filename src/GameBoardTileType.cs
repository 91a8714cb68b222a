/// <summary>
/// Filters for GameBoard.Tiles.GetPlayerTiles.
/// </summary>
public enum GameBoardTileType
{
    ALL,
    OCCUPIED,
    NOT_OCCUPIED,
    OFFENSIVE_PIECES,
    DEFENSIVE_PIECES
}
