/*
 * Pooled stats badge for a game piece. UpdateStats fills the health and attack labels and the
 * health slider, shows the panel and plays its animation. HideStats, or a return to the pool,
 * turns it off again.
 */
using UnityEngine;

public class GamePieceStats : MonoBehaviour, ICacheable {
	public UILabel healthLabel;
	public UILabel attackLabel;
	public GameObject swords;
	public Animation playerStats;

	public UISlider HealthSlider;
	public bool ActivateLookAtCam = false;
	
	private PrefabCache<GamePieceStats> _cache;
	// Use this for initialization
	void Start () {
		// The UIPanel sits on this same object, so the badge starts hidden until UpdateStats shows
		// it.
		gameObject.GetComponent<UIPanel>().gameObject.SetActive(false);
	}

	public void UpdateStats(GamePiece piece, bool lookAtCam) {
		FaceObject faceObject = gameObject.GetComponent<FaceObject>();
		faceObject.enabled = lookAtCam;
		Health health = piece.Health;
		healthLabel.text = health.HealthPoints.ToString();
		// Pieces with no attack damage hide the swords icon and the attack label.
		if(piece.AttackDamageHigh == 0) {
			swords.SetActive(false);
			attackLabel.gameObject.SetActive(false);
		}
		else {
			swords.SetActive(true);
			attackLabel.gameObject.SetActive(true);
			attackLabel.text = piece.AttackDamageHigh.ToString();
		}
		// Slider value from HealthPoints, given the source range 0 to DefaultHealth and the target
		// range 0 to 1.
		HealthSlider.sliderValue =  Scaling.ConvertRange( 0f, health.DefaultHealth, 0f, 1f, health.HealthPoints);
		gameObject.GetComponent<UIPanel>().gameObject.SetActive(true);
		playerStats.Play();
	}

	public void UpdateStats(GamePiece piece) {
		UpdateStats(piece, false);
	}
	
	public void HideStats() {
		FaceObject faceObject = gameObject.GetComponent<FaceObject>();
		faceObject.enabled = false;
		playerStats.Stop();
		gameObject.GetComponent<UIPanel>().gameObject.SetActive(false);
	}

	#region Cache Items
	public void LoadedIntoCache<T>(PrefabCache<T> cache) where T : MonoBehaviour, ICacheable {
		_cache = cache as PrefabCache<GamePieceStats>;
	}

	public void PulledFromCache() {
	}

	public void ReturnedToCache() {
		// Keeps a pooled badge hidden until it is filled again.
		HideStats();
	}
	
	public int ID {get;set;}
	#endregion
}
