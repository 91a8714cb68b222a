/*
 * Quits the application on Escape; a separate cheat method grants Player1 1000 power points.
 */
using UnityEngine;

public class CheatsAndCodes : MonoBehaviour
{
	public int powerPointsStart = 200;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	// Cheats
	
	void Cheats_Show_Me_The_Money()
	{
		GameBoard.ActivePlayer.PowerPoints.Add(PlayerSlotType.Player1, 1000, transform.position);
	}
}
