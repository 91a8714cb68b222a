/*
 * Models one cell of the game board: it takes its grid position and owning player from Initialize,
 * holds at most one GamePiece, and finds its four orthogonal neighbors through GameBoard.Tiles.
 * Placing a piece flood-fills outward over connected tiles with the same piece type and owner; a
 * group of three or more recurses into placing the next tier on this same tile, carrying the
 * merged pieces along. Hover input goes through a Photon RPC while multiplayer is connected, and
 * straight to GameBoard otherwise. Start registers the tile as a game observer so that TurnChanged
 * can switch its FX between active and inactive.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class GameBoardTile : MonoBehaviour, IGameObserver
{
	private GameObject _gameObject;
	private Transform _transform;

	public GameBoardTile()
	{
	}

	public int ColumnID { get; private set; }
	public int RowID { get; private set; }
	public int ID { get; private set; }

	public PlayerSlotType Owner { get; private set; }

	public GamePiece GamePiece { get; private set; }
	public GameBoardTileFX FX { get; private set; }

	public bool Open
	{
		get { return GamePiece == null; }
	}

	public GameBoardTile NorthTile
	{
		get { return GameBoard.Tiles.GetTile(ColumnID, RowID + 1); }
	}
	public GameBoardTile SouthTile
	{
		get { return GameBoard.Tiles.GetTile(ColumnID, RowID - 1); }
	}
	public GameBoardTile EastTile
	{
		get { return GameBoard.Tiles.GetTile(ColumnID + 1, RowID); }
	}
	public GameBoardTile WestTile
	{
		get { return GameBoard.Tiles.GetTile(ColumnID - 1, RowID); }
	}

	public List<GameBoardTile> NeighboringTiles
	{
		get
		{
			List<GameBoardTile> tiles = new List<GameBoardTile>();

			// Each property is read twice, once for Unity's presence check and once to add it, so
			// neighbors that are not found are left out.
			if (NorthTile) tiles.Add(NorthTile);
			if (EastTile) tiles.Add(EastTile);
			if (SouthTile) tiles.Add(SouthTile);
			if (WestTile) tiles.Add(WestTile);

			return tiles;
		}
	}

	public GamePieceType GamePieceType
	{
		get
		{
			if (GamePiece) return GamePiece.Type;
			return GamePieceType.None;
		}
	}

	public List<GameBoardTile> GetMatchingNeighboringTiles(GamePieceType type)
	{
		List<GameBoardTile> tiles = new List<GameBoardTile>();

		// A match needs the same piece type and the same owner, so a group never spans both
		// players' halves of the board.
		if (NorthTile && NorthTile.GamePieceType == type && NorthTile.Owner == this.Owner) tiles.Add(NorthTile);
		if (EastTile && EastTile.GamePieceType == type && EastTile.Owner == this.Owner) tiles.Add(EastTile);
		if (SouthTile && SouthTile.GamePieceType == type && SouthTile.Owner == this.Owner) tiles.Add(SouthTile);
		if (WestTile && WestTile.GamePieceType == type && WestTile.Owner == this.Owner) tiles.Add(WestTile);

		return tiles;
	}
	
	public List<GameBoardTile> GetAllNeighboringTiles(GamePieceType type)
	{
		List<GameBoardTile> tiles = new List<GameBoardTile>();
		
		// Unlike NeighboringTiles, this adds all four lookups with no presence check, so the list
		// always has four entries.
		tiles.Add(NorthTile);
		tiles.Add(EastTile);
		tiles.Add(SouthTile);
		tiles.Add(WestTile);
		
		return tiles;
	}

	public class TileMatchHelper
	{
		public TileMatchHelper(GameBoardTile tile)
		{
			Tile = tile;
			State = TileMatchState.Unchecked;
		}

		private TileMatchState State { get; set; }
		private GameBoardTile Tile { get; set; }

		public enum TileMatchState
		{
			Unchecked,
			Failed,
			Passed
		}
	}

	public void Initialize(int columnID, int rowID)
	{
		ColumnID = columnID;
		RowID = rowID;
		ID = GameBoard.Tiles.GetTileIndex(ColumnID, RowID);

		// Example: with 8 columns, columns 0–3 go to Player1 and 4–7 to Player2; with 7 columns, 7
		// / 2 = 3, so Player1 gets only columns 0–2.
		Owner = ColumnID < GameBoard.Tiles.ColumnCount / 2 ?
			PlayerSlotType.Player1 : PlayerSlotType.Player2;

		_gameObject = gameObject;
		_transform = transform;

		// Example: ID 5 at column 1, row 3 is named "Tile 05 - 01, 03".
		_gameObject.name = string.Format("Tile {0} - {1}, {2}",
			ID.ToString("d2"), ColumnID.ToString("d2"), RowID.ToString("d2"));

		_transform.parent = GameBoard.Instance.TilesObject.transform;
	}

	public void ReleaseGamePiece()
	{
		// Only drops the reference; the piece is not retired to the cache here.
		GamePiece = null;
	}

	public void UpgradeGamePiece()
	{
		if (!GamePiece) return;

		GamePieceType type = GamePiece.GetNextType(GamePiece.Type);
		// None means there is no higher tier, so the current piece stays.
		if (type == GamePieceType.None) return;

		GamePiece.RetireToCache();
		GamePiece piece = GamePieceLibrary.GetGamePiece(type);
		piece.Initialize(this, 0, new GamePiece[] { });
		GamePiece = piece;
	}

	public void DowngradeGamePiece()
	{
		if (!GamePiece) return;

		// The replacement is fetched from the current type before that piece is retired, and it is
		// initialized with zero points and no merged pieces.
		GamePiece piece = GamePieceLibrary.GetPreviousPiece(GamePiece.Type);
		GamePiece.RetireToCache();
		piece.Initialize(this, 0, new GamePiece[] { });
		GamePiece = piece;
	}
	
	public void SetGamePiece(GamePieceType type,
		List<GamePiece> mergePiecesFromRecursion = null, int mergePoints = 0)
	{
		if (!Open)
		{
			Debug.LogError(string.Format(
				"Unable to set a game piece of type '{0}' on the tile {1}. The tile is already occupied.",
				type.ToString(), ID.ToString()));
			return;
		}
		if (type == GamePieceType.None)
		{
			Debug.LogError(string.Format(
				"Unable to set a game piece of type '{0}' on the tile {1}.",
				type.ToString(), ID.ToString()));
			return;
		}

		// Example: placing type A next to a connected pair of A tiles gives two merge pieces, so
		// the call recurses with A's next type; if that touches two more of its kind, it recurses
		// again, carrying all four pieces. The tile is still Open during recursion because
		// GamePiece is only assigned at the end.
		GamePieceType nextType = GamePiece.GetNextType(type);

		List<GameBoardTile> neighborTiles = GetMatchingNeighbors(type);

		List<GamePiece> mergePieces = new List<GamePiece>();
		neighborTiles.ForEach(t =>
		{
			mergePieces.Add(t.GamePiece);
		});

		// Fewer than two connected pieces, or a top-tier piece, means no merge. The placed piece plus
		// two matches makes the minimum group of three.
		if (mergePieces.Count < 2 || nextType == GamePieceType.None)
			mergePieces.Clear();
		
		// Any nonzero count here is at least two, since smaller groups were cleared above.
		if (nextType != GamePieceType.None && mergePieces.Count > 0)
		{
			// Each level passes its full list on, so the final piece receives every piece merged in
			// the cascade; their points are added up once, where that piece is placed.
			if (mergePiecesFromRecursion != null)
			{
				mergePieces.AddRange(mergePiecesFromRecursion);
			}

			SetGamePiece(nextType, mergePieces, mergePoints);
		}
		else
		{
			// On a direct call with no merge, the list is empty and the caller's mergePoints is
			// passed unchanged.
			GamePiece = GamePieceLibrary.GetGamePiece(type);

			if (mergePiecesFromRecursion != null)
			{
				mergePieces.AddRange(mergePiecesFromRecursion);
				foreach (GamePiece mergePiece in mergePieces)
				{
					// Example: starting from 0 with two merged pieces worth 10 each gives 20
					// points for the placed piece.
					mergePoints += mergePiece.MergePoints;
				}
			}

			GamePiece.Initialize(this, mergePoints, mergePieces.ToArray());
		}
	}
	
	public void OnHoverEnter()
	{
		if (GamePiece) GamePiece.OnHoverEnter();

		//only use neworkview if active player controller is not network input
		//if the player is under network control, the other peer sends RPC_SetActiveTile
		if (GameBoard.Multiplayer.State == NetworkState.Connected)
		{
			if (GameBoard.ActivePlayer.Controller != InputType.Network)
				GameBoard.Instance.photonView.RPC("RPC_SetActiveTile", PhotonTargets.All, ID);
		}
		else
		{
			// Offline, the active tile is set locally without a network round-trip.
			GameBoard.SetActiveTile(this);
		}
	}
	public void OnHoverLeave()
	{
		if (GamePiece) GamePiece.OnHoverLeave();
		// FX stays null until Start runs, or if the tile has no GameBoardTileFX component.
		if (FX) FX.SetHighlighted(false);
	}

	void Start()
	{
		FX = GetComponent<GameBoardTileFX>();

		// OnDestroy unregisters the tile again, so the observer list drops destroyed tiles.
		GameBoard.GameObservers.Register(this);
	}

	void OnDestroy()
	{
		GameBoard.GameObservers.Unregister(this);
	}

	/// <summary>
	/// Gets all neighboring tiles that can merge with this tile.
	/// </summary>
	/// <returns>The matching neighbors.</returns>
	public List<GameBoardTile> GetMatchingNeighbors(GamePieceType type)
	{
		// Open tiles report type None, so without this check they would never be counted as a
		// group.
		if (type == GamePieceType.None)
			return new List<GameBoardTile>();

		// Breadth-first search. When called from SetGamePiece, the starting tile is still open and
		// never matches the type, so it never ends up in the result.
		List<GameBoardTile> forSureList = new List<GameBoardTile>();
		Queue<GameBoardTile> checkNeigborList = new Queue<GameBoardTile>();
		List<GameBoardTile> tmpList = new List<GameBoardTile>();
		//get all matching neighbors
		{
			tmpList = GetMatchingNeighboringTiles(type);
			tmpList.ForEach(tile =>
			{
				forSureList.Add(tile);
				checkNeigborList.Enqueue(tile);
			});
		}

		while (checkNeigborList.Count > 0)
		{
			GameBoardTile tile = checkNeigborList.Dequeue();
			tmpList = tile.GetMatchingNeighboringTiles(type);
			tmpList.ForEach(innerTile =>
			{
				// The membership check stops tiles from being revisited; because Contains scans
				// the list, cost grows quadratically with group size.
				if (!forSureList.Contains(innerTile))
				{
					forSureList.Add(innerTile);
					checkNeigborList.Enqueue(innerTile);
				}
			});
		}

		return forSureList;
	}

	#region IGameObserver implementation

	public void NewGame()
	{
	}
	public void GameOver()
	{
	}
	public void TurnChanged()
	{
		if (FX)
		{
			FX.SetHighlighted(false);
			// Tiles on the active player's half are shown as Active, and all others as Inactive.
			FX.SetState(GameBoard.ActivePlayerType == this.Owner ?
				GameBoardTileFX.GameBoardTileFXState.Active :
				GameBoardTileFX.GameBoardTileFXState.Inactive);
		}
	}

	#endregion
}
