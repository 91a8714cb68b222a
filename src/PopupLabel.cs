/*
 * Pooled floating label: Init sets the text and a start and end point, and Update then moves the
 * label between them over half a second and returns it to its pool when the time is up.
 */
using UnityEngine;

public class PopupLabel : MonoBehaviour, ICacheable {
	public UILabel label;

	PrefabCache<PopupLabel> _cache;
	
	bool _isInitialized = false;
	Vector3 _startPosition;
	Vector3 _endPosition;
	float _startTime;
	/// <summary>
	/// Travel time in seconds.
	/// </summary>
	float _duration = .5f;

	public void Init(Vector3 startPosition, Vector3 endPosition, string text) {
		_startTime = Time.time;
		_startPosition = startPosition;
		_endPosition = endPosition;
		label.text = text;
		_isInitialized = true;
	}

	void Update() {
		if(_isInitialized) {
			// Lerp is clamped at t=1 in Unity, so a late frame leaves the label at its end
			// position.
			transform.position = Vector3.Lerp(_startPosition, _endPosition, (Time.time - _startTime) / _duration);
			if(Time.time - _startTime >= _duration) {
				// Relies on LoadedIntoCache having stored the pool.
				_cache.Retire(this);
			}
		}
	}

	#region Cache Stuff

	public void LoadedIntoCache<T>(PrefabCache<T> cache) where T : MonoBehaviour, ICacheable {
		_cache = cache as PrefabCache<PopupLabel>;
	}

	public void PulledFromCache() {
	}

	public void ReturnedToCache() {
	}

	public int ID {get;set;}

	#endregion
}
