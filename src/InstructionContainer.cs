using UnityEngine;

public class InstructionContainer : MonoBehaviour {
	public GameObject backButton;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The instructions hide for good once the mouse becomes active. Nothing here shows them
		// again.
		if(GameBoard.Instance.MouseActive)
		{
			gameObject.SetActive(false);
		}
	}
}
