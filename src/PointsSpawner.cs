/*
 * Runs a repeating countdown from delay and raises spawnPoint whenever spawnDelay drops below
 * zero; the next Update clears it again.
 */
using UnityEngine;
using HeavyDutyInspector;

public class PointsSpawner : MonoBehaviour{

	[SerializeField,HideInInspector]
	private float spawnDelay;

    [SerializeField,HideInInspector]
	private Camera cam;
	
	public float delay = 3f;
	
	
	private bool spawnPoint = true;
	
	
	void Start(){
		spawnDelay = delay;
	}
	
	void Update(){
		if(spawnPoint){
			spawnPoint = false;
		}
		
		if(!spawnPoint){
			spawnDelay -= Time.deltaTime;
			if(spawnDelay<0){
				spawnDelay = delay;
				spawnPoint = true;
			}
		}
	}
}
