/*
 * Destroys its own game object ten seconds after DestroyMe is called.
 */
using UnityEngine;

public class AnimationDestroyer : MonoBehaviour {
	
	public AnimationDestroyer () : 
		base() {
			
	}
	
	
	public void DestroyMe()
	{
		Destroy(this.gameObject, 10);
	}
	
}
