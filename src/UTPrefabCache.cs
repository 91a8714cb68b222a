/*
 * Test harness for PrefabCache<GamePiece>: _cache2 is loaded once at Start and driven through
 * on-screen Get and Retire buttons, while number keys each replace _cache with a new instance and
 * run a fixed Load/GetItem sequence on it.
 */
using UnityEngine;

public class UTPrefabCache : MonoBehaviour {
	public GamePiece Prefab;

	PrefabCache<GamePiece> _cache = new PrefabCache<GamePiece> (null);
	PrefabCache<GamePiece> _cache2 = new PrefabCache<GamePiece> (null);

	// Use this for initialization
	void Start () {
		// Start runs before the first OnGUI, so the buttons already work with the prefab and count
		// 3.
		_cache2.Load(Prefab,3);
	}

	void OnGUI() {
		GUILayout.BeginVertical();
		if (GUILayout.Button ("Get")) {
			var piece = _cache2.GetItem();
			piece.transform.position = Vector3.zero;
		}
		_cache2.ToList().ForEach(c => {
			GUILayout.BeginHorizontal();
				GUILayout.Label(c.Item.name);
				// Retire is offered only for entries in the InAction state.
				if(c.State == PrefabCache<GamePiece>.CacheState.InAction && GUILayout.Button("Retire")) {
	                _cache2.Retire(c.Item);
				}
            GUILayout.EndHorizontal();
		});
		GUILayout.EndVertical();
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			// Each key builds a new cache, so no scenario reuses state left by an earlier key
			// press.
			_cache = new PrefabCache<GamePiece>(null);
			_cache.GetItem();
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			_cache = new PrefabCache<GamePiece>(null);
			_cache.Load(null,1);
			_cache.GetItem();
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			_cache = new PrefabCache<GamePiece>(null);
			_cache.Load(Prefab,1);
			_cache.GetItem();
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			_cache = new PrefabCache<GamePiece>(null);
			_cache.Load(Prefab,1);
			_cache.GetItem();
			_cache.GetItem();
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha5)) {
			_cache = new PrefabCache<GamePiece>(null);
			_cache.Load(Prefab,1);
			_cache.GetItem();
			_cache.GetItem();
		}
	}
}
