/*
 * Moves a fired projectile tile by tile along a row of board tiles, damaging enemy pieces it
 * reaches and, if damage is left after the row, flying on to hit the opposing player's base.
 * FireProjectile sets damage, speed and effects from the piece type, queues the row's tiles and
 * starts a delay coroutine. Update then advances the projectile each frame while fire is set,
 * carrying leftover damage from tile to tile. Offense3 and Offense4 projectiles destroy themselves
 * when done, others just stop, and any projectile still alive is destroyed ten seconds after
 * firing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletMovement : MonoBehaviour
{

	public GameObject bulletParticleSystem;
	public GameObject lightBulletParticleSystem;
	public GameObject bomb;
	public GameObject bang;
	public GameObject magicStrike;
	public GameObject wallHitParticle;

	/// <summary>
	/// Gates all movement in Update; stays false until WaitBeforeFire's delay has passed.
	/// </summary>
	private bool fire = false;
	private int AttackDamage;
	private GameObject muzzleFlash;
	private GamePiece AttackingPiece;
	/// <summary>
	/// Remaining target tiles in row order; row[0] is never enqueued.
	/// </summary>
	private Queue<GameBoardTile> gameTileQueue = new Queue<GameBoardTile>();
	private Queue<Vector3> spawnLocations;

	private Vector3 destination;
	private GameBoardTile destinationTile;
	private Vector3 nextParticlePoint;
	private float speed = 1.0f;
	private bool attackHomeBase = false;

    void Update()
    {
        if(!this.fire)
        {
            return;
        }

        // Only x and z approach the target; y is kept so the projectile holds its height.
        transform.position  = Vector3.MoveTowards (transform.position, new Vector3(destination.x, transform.position.y, destination.z), Time.deltaTime * this.speed);

		// Arrival is judged on x alone; MoveTowards lands exactly on the target once it is within
		// one step, so exact equality is reached.
		if (transform.position.x == destination.x) 
		{
			// Damage is dealt only on opponent-owned tiles holding a piece, and only while damage
			// remains.
			if ((destinationTile.Owner != AttackingPiece.Tile.Owner
				&& destinationTile.GamePiece) && AttackDamage > 0)
			{
				switch (AttackingPiece.Type)
				{
					case GamePieceType.Offense3:
						HUD.PlayExplosionSound ();
						Instantiate (bang, this.gameObject.transform.position, Quaternion.identity);
						break;
					case GamePieceType.Offense4:
					Instantiate (magicStrike, this.gameObject.transform.position, Quaternion.identity);
						break;
				}

					// The returned value becomes the damage carried to the next tile, so each
					// piece hit can use up part of it.
					AttackDamage = destinationTile.GamePiece.Health.Damage (AttackDamage);

				if (AttackDamage <= 0) 
					{
						AttackDamage = 0;
						switch (AttackingPiece.Type) {
						case GamePieceType.Offense3:
						case GamePieceType.Offense4:
							Destroy (this.gameObject);
							break;
						default:
							this.fire = false;
							break;
						}
					}
				}

            // Tiles still queued: retarget to the next one and keep moving.
            if(gameTileQueue.Count > 0)
            {
                destinationTile = this.gameTileQueue.Dequeue();
                destination = destinationTile.transform.position;
            }
            else if(AttackDamage > 0)
			{
                // True only on the second arrival past the row's end, i.e. at the base hit point.
                if(attackHomeBase)
				{
					attackHomeBase = false;

					var opponent = GameBoard.GetOpponent(AttackingPiece.Tile.Owner);

					Instantiate (wallHitParticle, this.gameObject.transform.position, Quaternion.identity);

					opponent.Health.Damage (AttackDamage);

					HUD.PlayBaseHitSound ();
					switch (AttackingPiece.Type) {
					case GamePieceType.Offense3:
						HUD.PlayExplosionSound ();
						Instantiate (bang, this.gameObject.transform.position, Quaternion.identity);
						Destroy (this.gameObject);
						break;
					case GamePieceType.Offense4:
						Instantiate (magicStrike, this.gameObject.transform.position, Quaternion.identity);
						Destroy (this.gameObject);
						break;
					default:
						this.fire = false;
						break;
					}
                }
                else
                {
                    // Only x is changed to the opponent's hit location; y and z stay those of the
                    // last tile.
                    if(GameBoard.GetOpponent(AttackingPiece.Tile.Owner).Slot == PlayerSlotType.Player1)
                    {
                        destination = new Vector3(GameBoard.Instance.PlayerOneHitLocation.position.x, destination.y, destination.z);
                    }
                    else
                    {
                        destination = new Vector3(GameBoard.Instance.PlayerTwoHitLocation.position.x, destination.y, destination.z);
                    }
                    attackHomeBase = true;
                }
            }
            else
            {
				// No damage left at the end of the row, so nothing reaches the base.
				switch (AttackingPiece.Type) 
				{
				case GamePieceType.Offense3:
				case GamePieceType.Offense4:
					Destroy (this.gameObject);
					break;
				default:
					this.fire = false;
					break;
				}
            }
		}
    }

	void MuzzleFlash(GameObject muzzleFlash, Vector3 startPosition)
	{
		Instantiate (muzzleFlash, startPosition, Quaternion.identity);
	}

	/// <summary>
	/// Gives Offense3 a 1.2 s and Offense4 a 1.0 s wind-up before moving; Offense1 and Offense2
	/// start after 0 s.
	/// </summary>
	IEnumerator WaitBeforeFire(float seconds, bool activateBomb)
	{
		yield return new WaitForSeconds(seconds);
		if(activateBomb)
		{
			bomb.SetActive(true);
		}

		this.fire = true;
		yield return new WaitForSeconds (10.0f);
		Destroy (this.gameObject);
	}

	public void FireProjectile(GamePiece rootPiece, List<GameBoardTile> row, int damage, GamePieceType pieceType, GameObject muzzleFlash, Vector3 startPosition, PlayerSlot player)
	{
		this.AttackDamage = damage;
		this.AttackingPiece = rootPiece;

		float startingWaitTime = 0.0f;
		bool activateBomb = false;

		switch (pieceType) 
		{
		case GamePieceType.Offense1:
			this.speed = 15.0f;
			HUD.PlayGun02Sound ();
			MuzzleFlash (muzzleFlash, startPosition);
			this.lightBulletParticleSystem.SetActive (true);
			break;
		case GamePieceType.Offense2:
			this.speed = 15.0f;
			HUD.PlayGun01Sound ();
			MuzzleFlash (muzzleFlash, startPosition);
			this.bulletParticleSystem.SetActive (true);
			break;
		case GamePieceType.Offense3:
			startingWaitTime = 1.2f;
			this.speed = 4.0f;
			activateBomb = true;
			this.bulletParticleSystem.SetActive (false);
			break;
		case GamePieceType.Offense4:
			startingWaitTime = 1.0f;
			this.speed = 10.0f;
			HUD.PlayRebelSpawn ();
			this.bulletParticleSystem.SetActive (false);
			break;
	}

		// Starts at 1, so row needs at least two tiles or the Dequeue below throws
		// InvalidOperationException.
		for (int i = 1; i < row.Count; i++) 
		{
			gameTileQueue.Enqueue (row[i]);
		}

		this.destinationTile = gameTileQueue.Dequeue();
		this.destination = destinationTile.transform.position;

		if (player.Slot == PlayerSlotType.Player2)
		{
			// Player2 projectiles are turned 180 degrees about their own up axis to face the other
			// way.
			this.transform.rotation = this.transform.rotation * Quaternion.AngleAxis (180, this.transform.up);
		}

		StartCoroutine (WaitBeforeFire(startingWaitTime, activateBomb));
	}
}
