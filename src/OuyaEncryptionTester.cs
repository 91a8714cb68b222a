using UnityEngine;

// Ridiculously simple attempt to make sure encryption works on Android/Ouya
public class OuyaEncryptionTester : MonoBehaviour {
	public UILabel label;
	// Use this for initialization
	void Start () {
		PlayerData.SetInt("TEST", 5);
		int pref = PlayerData.GetInt("TEST", 0) + 1;
		PlayerData.SetInt("TEST", pref);
		// Shows 6 when PlayerData stores 5 and then the incremented value correctly.
		label.text = PlayerData.GetInt("TEST", 0).ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
