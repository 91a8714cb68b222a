using UnityEngine;

public class ClickTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// NGUI sends this message when the object's collider is clicked.
    /// </summary>
    void OnClick() {
        Debug.Log("Click Test - Start _pressed");
    }
}
