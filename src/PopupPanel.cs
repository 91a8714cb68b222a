/*
 * Popup panel that drives UIButtonManager while it is InputManager's active listener. Gaining
 * focus loads its buttons. Keyboard up/down or the Controller1 left stick move the selection, and
 * "O" clicks. Right or RB hands input to the paired PopupPanel02.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPanel : MonoBehaviour, IControllableObject{
	public List<UIControllableButton> buttons = new List<UIControllableButton>();
	/// <summary>
	/// Stick dead zone: a stick component counts as pushed only beyond ±0.4, and as released only
	/// when the whole vector's magnitude is at most 0.4.
	/// </summary>
	private float noise = .4f;

	public PopupPanel02 panel;

    /// <summary>
    /// Latch that limits a held stick to one step: it is set on any push past noise and cleared
    /// only after the stick returns near center.
    /// </summary>
    bool didMove;

	
	void Start () {
	}

	void Update () {}


	#region IControllableObject implementation
	public void OnTriggerDown(string inputName, InputType input){}

	public void OnAxisChange(string inputName, float value, InputType input){}

	public void OnButtonPress(string inputName, InputType input){
		switch(inputName){
			case "KEYBOARD_RIGHT":
				InputManager.SetActiveListener(panel);
				break;
			case "KEYBOARD_DOWN":
				UIButtonManager.MoveNext();
				break;
			case "KEYBOARD_UP":
				UIButtonManager.MovePrevious();
				break;
			case "RB":
				InputManager.SetActiveListener(panel);
				break;
			case "O":
				UIButtonManager.Click();
				break;
		}
	}
	
	public void OnFocus(){
		UIButtonManager.LoadButtons(buttons);
	}
	
	public void OffFocus(){}
	
	public void OnAxisDirection(string inputName, Vector2 direction, InputType input){
		if(input != InputType.Controller1){
			return;
		}
		switch(inputName){
			case "LEFT_AXIS":
				if(!didMove){
					// Pushing down moves to the next button. For example, y = -0.5 is below -0.4,
					// so MoveNext runs and the latch is set. A sideways push only sets the latch.
					if(direction.y < -noise ){
						UIButtonManager.MoveNext();
						didMove = true;
					}
                    if (direction.x < -noise)
                    {
                        didMove = true;
                    }
                    if (direction.x > noise)
                    {
                        didMove = true;
                    }
                    if (direction.y > noise)
                    {
                        UIButtonManager.MovePrevious();
                        didMove = true;
                    }
                }
                else{
					// Release check. For example, (0.3, 0.2) has a magnitude of about 0.36, which
					// is at most 0.4, so the next push can step again.
					if(direction.magnitude <= noise){
						didMove = false;
					}
				}
				break;
		}
	}

	public void OnButtonUp(string inputName, InputType input){}

	public void OnButtonDown(string inputName, InputType input){}
	#endregion
}
