/*
 * Builds a fixed board setup one second after Start. It gives input to the game board and starts a
 * local multiplayer game. It then places offense pieces at (0,0) and (6,0) through (9,0) and
 * empties player 1's piece queue.
 */
using System.Collections;
using System.Collections.Generic;
using DentedPixel;
using UnityEngine;


public class UTDamageFallthrough : MonoBehaviour {
	void Start () {
		StartCoroutine(Play());
	}

	IEnumerator Play(){
		// The one-second wait runs before any of the setup calls below.
		yield return new WaitForSeconds(1f);
		InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);
		GameBoard.StartLocalMultiplayerGame();
		GameBoard.Tiles.GetTile(0, 0).SetGamePiece(GamePieceType.Offense3, null, 0);
		GameBoard.Tiles.GetTile(6, 0).SetGamePiece(GamePieceType.Offense1, null, 0);
		GameBoard.Tiles.GetTile(7, 0).SetGamePiece(GamePieceType.Offense2, null, 0);
		GameBoard.Tiles.GetTile(8, 0).SetGamePiece(GamePieceType.Offense3, null, 0);
		GameBoard.Tiles.GetTile(9, 0).SetGamePiece(GamePieceType.Offense4, null, 0);
		// Dequeues until the count reaches zero, leaving player 1 with no queued pieces.
		while(GameBoard.Player1.GamePieceQueue.Count > 0){GameBoard.Player1.GamePieceQueue.Dequeue();}
	}
}
