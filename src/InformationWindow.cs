using UnityEngine;
using System.Collections;

/// <summary>
/// A single window that slides in with a message, stays 5 s, then slides out to its off-screen
/// pivot.
/// </summary>
public class InformationWindow : MonoBehaviour {
	public Transform offScreenPivot;
	public Transform onScreenPivot;

	private Transform trans;

	public static InformationWindow Instance { get; private set; }

	public UILabel tipText;
   
	/// <summary>
	/// Each call stops an earlier slide that is still running and starts a new one.
	/// </summary>
	public void Show(string message) {
		tipText.text = message;
		StopCoroutine("MoveOnScreen");
		StartCoroutine("MoveOnScreen");
	}
	
	// Use this for initialization
	void Start () {
		trans = transform;
	}

	void Awake() {
		Instance = this;
	}
	
	void OnDestroy() {
		Instance = null;
	}

	IEnumerator MoveOnScreen() {
		Vector3 startLocation = trans.localPosition;
		Vector3 endLocation = onScreenPivot.localPosition;
		Vector3 locationDelta = endLocation - startLocation;
		
		
		float percentage = 0f;
		while(percentage < 1f) {
			trans.localPosition = new Vector3(locationDelta.x * percentage + startLocation.x,
			                                  locationDelta.y * percentage + startLocation.y, 
			                                  locationDelta.z * percentage + startLocation.z);
			// Each slide lasts MainMenu.MoveSpeed seconds. The last write in the loop falls short
			// of the end, so the line after the loop lands the window on the pivot.
			percentage += Time.deltaTime / MainMenu.MoveSpeed;
			yield return new WaitForEndOfFrame();
		}
		trans.localPosition = endLocation;
		
		yield return new WaitForSeconds(1f * 5);
		
		//Move Off Screen
		startLocation = trans.localPosition;
		endLocation = offScreenPivot.localPosition;
		locationDelta = endLocation - startLocation;

		percentage = 0f;
		while(percentage < 1f) {
			trans.localPosition = new Vector3(locationDelta.x * percentage + startLocation.x,
			                                  locationDelta.y * percentage + startLocation.y, 
			                                  locationDelta.z * percentage + startLocation.z);
			percentage += Time.deltaTime / MainMenu.MoveSpeed;
			yield return new WaitForEndOfFrame();
		}
		trans.localPosition = endLocation;
	}
}
