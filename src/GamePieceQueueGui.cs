/*
 * Shows the current player's piece queue as up to five pooled cards in front of the world camera
 * and animates the front card onto a board tile. InitQueue deals one card per queue entry through
 * InitQueueAsync, each rising into its slot. activeCards keeps the cards in queue order so
 * DropPiece can take index 0. PlacePieceAsync then flies that card to the tile, returns it to its
 * pool, puts the piece on the tile and closes the gap in the row. Once the active player's queue
 * is empty it moves toward the turn's end, and GameBoard.Instance.CanDropPiece is cleared by
 * DropPiece and set again at the end of PlacePieceAsync.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePieceQueueGui : MonoBehaviour {

	public Camera WorldCamera;
	public Camera ScreenCamera;
	public ParticleSystemCacheItem SmokeParticle;
	public CardCache Offense1;
	public CardCache Offense2;
	public CardCache Offense3;
	public CardCache Offense4;
	public CardCache Defense1;
	public CardCache Defense2;
	public CardCache Defense3;
	public CardCache Defense4;

	/// <summary>
	/// Created with no parent transform, unlike the card pools.
	/// </summary>
	private PrefabCache<ParticleSystemCacheItem> smokeParticleCache = new PrefabCache<ParticleSystemCacheItem>(null);
	
	/// <summary>
	/// One pool per piece type, parented in Start to the world camera so the card slot vectors are
	/// relative to the camera.
	/// </summary>
	private PrefabCache<CardCache> offense1Cache;
	private PrefabCache<CardCache> offense2Cache;
	private PrefabCache<CardCache> offense3Cache;
	private PrefabCache<CardCache> offense4Cache;
	private PrefabCache<CardCache> defense1Cache;
	private PrefabCache<CardCache> defense2Cache;
	private PrefabCache<CardCache> defense3Cache;
	private PrefabCache<CardCache> defense4Cache;

	/// <summary>
	/// Cards on display, with index 0 at the front of the queue.
	/// </summary>
	private List<CardCache> activeCards = new List<CardCache>();
	/// <summary>
	/// Set while a placement animates; a PlacePieceAsync started meanwhile skips the animation and
	/// the tile update.
	/// </summary>
	private bool _animatingPiece;

	// Use this for initialization
	void Start () {

		//Smoke Particles
		smokeParticleCache.Load(SmokeParticle, 6);

		//Card Pools
		offense1Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		offense2Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		offense3Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		offense4Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		defense1Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		defense2Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		defense3Cache = new PrefabCache<CardCache>(WorldCamera.transform);
		defense4Cache = new PrefabCache<CardCache>(WorldCamera.transform);

		//Card Pools
		offense1Cache.Load(Offense1, 5);
		// Pool sizes shrink with the piece level: 5, 3, 2 and 1 of each side.
		offense2Cache.Load(Offense2, 3);
		offense3Cache.Load(Offense3, 2);
		offense4Cache.Load(Offense4, 1);
		defense1Cache.Load(Defense1, 5);
		defense2Cache.Load(Defense2, 3);
		defense3Cache.Load(Defense3, 2);
		defense4Cache.Load(Defense4, 1);
	}

	Vector3 GetCardVector(int pos) {
		Vector3 vector = Vector3.zero;
		
		// Slots 1 to 5 step 0.06 along x from -0.06 at a fixed height and depth, so slot 3 gives
		// (0.06, -0.21, 0.46). Any other slot yields Vector3.zero.
		switch(pos) {
		case 1:
			vector = new Vector3(-0.06f, -0.21f, 0.46f);
			break; 
		case 2:
			vector = new Vector3(0f, -0.21f, 0.46f);
			break; 
		case 3:
			vector = new Vector3(0.06f, -0.21f, 0.46f);
			break; 
		case 4:
			vector = new Vector3(0.12f, -0.21f, 0.46f);
			break; 
		case 5:
			vector = new Vector3(0.18f, -0.21f, 0.46f);
			break; 
		}
		return vector;
	}
	
	//Creates And Positions A Card
	void CreateCard(PrefabCache<CardCache> cardCache, int pos) {
		Vector3 vector = GetCardVector(pos);
		CardCache cache = cardCache.GetItem();

		UISprite sp = cache.GetComponent<UISprite>();
		if(sp) {
			// The front card is white and larger (0.07 against 0.06), and depth -pos gives slot 1
			// the highest depth, -1.
			sp.color = (pos == 1) ? Color.white : Color.gray;
			sp.depth = -pos;
		}

		cache.transform.localScale = (pos == 1) ? new Vector3(0.07f, 0.07f, 0.07f) : new Vector3(0.06f, 0.06f, 0.06f);
		cache.transform.localRotation = Quaternion.Euler(Vector3.zero);
	
		StartCoroutine(SpawnCardAsync(cache, vector, 0.4f));
		// Added in deal order, so the list mirrors the queue.
		activeCards.Add(cache);
	}

	IEnumerator InitQueueAsync(GamePieceType[] queue) {
		// pos advances for every entry, so an entry of an unmatched type leaves its slot empty.
		int pos = 1;
		foreach(GamePieceType piece in queue) {
			switch(piece) {
			case GamePieceType.Offense1:
				CreateCard(offense1Cache, pos);
				break;
			case GamePieceType.Offense2:
				CreateCard(offense2Cache, pos);
				break;
			case GamePieceType.Offense3:
				CreateCard(offense3Cache, pos);
				break;
			case GamePieceType.Offense4:
				CreateCard(offense4Cache, pos);
				break;
			case GamePieceType.Defense1:
				CreateCard(defense1Cache, pos);
				break;
			case GamePieceType.Defense2:
				CreateCard(defense2Cache, pos);
				break;
			case GamePieceType.Defense3:
				CreateCard(defense3Cache, pos);
				break;
			case GamePieceType.Defense4:
				CreateCard(defense4Cache, pos);
				break;
			}
			pos++;
			// Cards are dealt 0.2 seconds apart, and each rises over 0.4 seconds.
			yield return new WaitForSeconds(0.2f);
		}
	}

	IEnumerator SpawnCardAsync(CardCache cc, Vector3 endPos, float time) {
		float t = 0f;
		// Starts 0.2 below the slot; Lerp clamps t at 1, so the last frame lands on endPos.
		Vector3 startPos = new Vector3(endPos.x, endPos.y - 0.2f, endPos.z);
		HUD.PlayDealCardsSound();
		while(t < 1f) {
			t += Time.deltaTime / time;
			cc.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator PlacePieceAsync(PrefabCache<CardCache> cardCache, CardCache activeObject, GameBoardTile tile, GamePieceType pieceType, float time) {
		// Board input stays blocked until the row shift below finishes.
		InputPanelLibrary.GameBoardInput.BlockInput = true;
		
		Vector3 pointA = activeObject.transform.position;
		Vector3 pointC = tile.gameObject.transform.position;
		// Waypoint one unit above the tile: the card flies there, then drops straight down.
		Vector3 pointB = new Vector3(pointC.x, pointC.y + 1, pointC.z);

		Vector3 startEuler = activeObject.transform.localEulerAngles;

		if(!_animatingPiece) {
			_animatingPiece = true;
			float t = 0f;
			float pitch = 0f;
			float startScale = activeObject.transform.localScale.x;
			float scale = 0f;
			while(t < 1f) {
				t += Time.deltaTime / time;
				activeObject.transform.position = Vector3.Lerp(pointA, pointB, t);
				
				// Tilts the card toward 90 degrees minus the camera's pitch while it grows to
				// scale 1.
				pitch = Mathf.Lerp(startEuler.x, 90f - WorldCamera.transform.localEulerAngles.x, t);
				scale = Mathf.Lerp(startScale, 1f, t);
				activeObject.transform.localEulerAngles = new Vector3(pitch, 0f, 0f);
				activeObject.transform.localScale = new Vector3(scale, scale);
				
				yield return new WaitForEndOfFrame();
			}

			
			t = 0f;
			while(t < 1f) {
				// Dividing by 0.2 makes the drop five times faster: with time 0.5 the lift takes
				// 0.5 s and the drop 0.1 s.
				t += Time.deltaTime / time / 0.2f;
				activeObject.transform.position = Vector3.Lerp(pointB, pointC, t);
				yield return new WaitForEndOfFrame();
			}
			
			// The flown card goes back to its pool before the tile receives the piece.
			cardCache.Retire(activeObject);
			
			ParticleSystemCacheItem psc = smokeParticleCache.GetItem();
			psc.transform.localPosition = pointC;
			psc.Play();
			CameraController.Shake();
			HUD.PlayPoofSound();
			tile.SetGamePiece(pieceType, null, 0);
		
		
			t = 0f;
			while(t < 1f) {
				t += Time.deltaTime / time;
				int pos = 1;
				foreach(CardCache cc in activeCards) {
					UISprite ccSprite = cc.GetComponent<UISprite>();
					
					// Each frame lerps from the card's current position with a growing t, so the
					// cards ease into their new slots. The card that sat in slot 2 is now at index
					// 0 and heads for slot 1.
					cc.transform.localPosition = Vector3.Lerp(cc.transform.localPosition, GetCardVector(pos), t);
					if(pos == 1) {
						if(ccSprite) {
							ccSprite.color = Color.white;
						}
						cc.transform.localScale = Vector3.Lerp(cc.transform.localScale, new Vector3(0.07f, 0.07f, 0.07f), t);
					}
					else {
						if(ccSprite) {
							ccSprite.color = Color.gray;
						}
						cc.transform.localScale = new Vector3(0.06f, 0.06f, 0.06f);
					}
					
					pos++;
				}
				
				yield return new WaitForEndOfFrame();
			}
			
			_animatingPiece = false;
			InputPanelLibrary.GameBoardInput.BlockInput = false;
			
			// The turn moves on only when the active player has nothing left to place. An AI ends
			// it at once with its chosen augmentation, and a human gets the EndTurn panel as the
			// input listener.
			if(GameBoard.ActivePlayer.GamePieceQueue.Count == 0) {
				PlayerSlot ps = GameBoard.ActivePlayer;
				if(ps.IsAI) {
					GameBoard.Instance.EndTurn(GameBoard.ActivePlayerType, ps.ArtificialIntelligence.GetAugmentation());

					InputManager.SetActiveListener(InputPanelLibrary.GameBoardInput);	
				}
				else {
					if(GameBoard.Multiplayer.State == NetworkState.Connected) {
						//Give them a few seconds if the 'Place Piece' animations are running so the player can see them.
						if(GameBoard.Multiplayer.State == NetworkState.Connected && GameBoard.ActivePlayer.Controller != InputType.Network) {
							// Only a locally controlled active player waits; a network-controlled
							// one skips this second.
							yield return new WaitForSeconds(1f);
						}
						GameBoard.Instance.photonView.RPC("RPC_ShowEndTurnWaitingPanel", PhotonTargets.Others);
					}
					GameBoard.Instance.Tips.CanShowTips = false;
					InputManager.SetActiveListener(InputPanelLibrary.EndTurn);
				}
			}
		}
		// Reached even when the guard above skipped the animation.
		GameBoard.Instance.CanDropPiece = true;

		//Photon
		if(GameBoard.Multiplayer.State == NetworkState.Connected) {
			// Tells the other clients that this drop has been handled.
			GameBoard.Instance.photonView.RPC("RPC_RecievedDropPieceEvent", PhotonTargets.Others);
		}
	}

	public void InitQueue(GamePieceQueue gamePieceQueue) {
		GamePieceType[] arr = gamePieceQueue.ToArray();
		activeCards.Clear();
		// activeCards is emptied without returning its cards to their pools, which ClearQueue
		// does. Nothing is dealt once the game has ended.
		if(!GameBoard.Instance.GameEnded) {
			StartCoroutine(InitQueueAsync(arr));
		}
	}

	public void DropPiece(GamePieceQueue gamePieceQueue, GameBoardTile tile, GamePieceType pieceType) {
		//Prevent another from dropping simultanously
		GameBoard.Instance.CanDropPiece = false;

		if(activeCards.Count == 0) {
			return;
		}
		
		CardCache activeObject = activeCards[0];
		activeCards.RemoveAt(0);
			
		PrefabCache<CardCache> cardCache = null;
				
		// The pool comes from pieceType, so the caller must pass the type of the front card;
		// ClearQueue instead reads each card's own Type.
		switch(pieceType) {
		case GamePieceType.Offense1:
			cardCache = offense1Cache;
			break;
		case GamePieceType.Offense2:
			cardCache = offense2Cache;
			break;
		case GamePieceType.Offense3:
			cardCache = offense3Cache;
			break;
		case GamePieceType.Offense4:
			cardCache = offense4Cache;
			break;
		case GamePieceType.Defense1:
			cardCache = defense1Cache;
			break;
		case GamePieceType.Defense2:
			cardCache = defense2Cache;
			break;
		case GamePieceType.Defense3:
			cardCache = defense3Cache;
			break;
		case GamePieceType.Defense4:
			cardCache = defense4Cache;
			break;
		}
		
		// 0.5 seconds for the lift and again for the row shift.
		StartCoroutine(PlacePieceAsync(cardCache, activeObject, tile, pieceType, 0.5f));
	}
	
	public void UpdateQueue(GamePieceQueue gamePieceQueue) {
		string str = string.Empty;
		GamePieceType[] arr = gamePieceQueue.ToArray();
		for(int i = 0; i < arr.Length; i++) {
			str += arr[i] + ", ";
		}
	}

	public void ClearQueue() {
		// Each card goes back to the pool that matches its own Type, and then the list is emptied.
		foreach(CardCache cache in activeCards) {
			switch(cache.Type) {
			case GamePieceType.Offense1:
				offense1Cache.Retire(cache);
				break;
			case GamePieceType.Offense2:
				offense2Cache.Retire(cache);
				break;
			case GamePieceType.Offense3:
				offense3Cache.Retire(cache);
				break;
			case GamePieceType.Offense4:
				offense4Cache.Retire(cache);
				break;
			case GamePieceType.Defense1:
				defense1Cache.Retire(cache);
				break;
			case GamePieceType.Defense2:
				defense2Cache.Retire(cache);
				break;
			case GamePieceType.Defense3:
				defense3Cache.Retire(cache);
				break;
			case GamePieceType.Defense4:
				defense4Cache.Retire(cache);
				break;
			}
		}
		
		activeCards.Clear();
	}
}
