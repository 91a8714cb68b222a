/*
 * Wraps a pooled particle effect: Play restarts the ParticleSystem found in Start and, after its
 * duration plus half a second, hands this item back to the PrefabCache that registered it through
 * LoadedIntoCache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemCacheItem : MonoBehaviour, ICacheable
{
	private ParticleSystem particleSystem = new ParticleSystem();
	private PrefabCache<ParticleSystemCacheItem> prefabCache = new PrefabCache<ParticleSystemCacheItem>(null);
	
	public int ID{ get; set; }
	
	// Use this for initialization
	void Start ()
	{
		particleSystem = gameObject.GetComponent<ParticleSystem>();        
	}
    
	#region ICacheable implementation
	public void LoadedIntoCache<T>(PrefabCache<T> cache) where T : MonoBehaviour, ICacheable
	{
		prefabCache = cache as PrefabCache<ParticleSystemCacheItem>;
	} 
	
	public void PulledFromCache()
	{
		
	}
	
	public void ReturnedToCache()
	{
	}
	#endregion
	
	public void Play()
	{
		StartCoroutine(PlayAsync());
	}
	
	IEnumerator PlayAsync()
	{
		// Clear(true) also clears child systems, so a reused item starts empty.
		particleSystem.Clear(true);
		particleSystem.Play();
		
		// For a 2 s system this waits 2.5 s before retiring.
		yield return new WaitForSeconds(particleSystem.duration + .5f);
		
		prefabCache.Retire(this);
	}
}
