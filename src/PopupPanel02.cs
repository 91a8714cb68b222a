/*
 * Second popup panel, paired with PopupPanel. While focused it loads its own buttons into
 * UIButtonManager. Keyboard up/down or the Controller1 left stick move the selection, and Return
 * or "O" clicks. Left or LB hands input back to popupPanel.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupPanel02 : MonoBehaviour, IControllableObject{
	public PopupPanel popupPanel;
	public List<UIControllableButton> buttons;
	/// <summary>
	/// Smaller dead zone than PopupPanel's. A component counts as pushed beyond ±0.3, and the stick
	/// counts as released at magnitude 0.3 or less.
	/// </summary>
	private float noise = .3f;

    /// <summary>
    /// Set after one stick step so that holding the stick does not repeat the move until it is
    /// released.
    /// </summary>
    bool didMove;
    
	
	void Start () {
	}

	void Update () {}
	
	#region IControllableObject implementation
	public void OnAxisChange(string inputName, float value, InputType input){}

	public void OnButtonPress(string inputName, InputType input){
		switch(inputName){
			case "KEYBOARD_LEFT":
				InputManager.SetActiveListener(popupPanel);
				break;
			case "KEYBOARD_DOWN":
				UIButtonManager.MoveNext();
				break;
			case "KEYBOARD_UP":
				UIButtonManager.MovePrevious();
				break;
			case "KEYBOARD_RETURN":
				UIButtonManager.Click();
				break;
			case "O":
				UIButtonManager.Click();
				break;
			case "LB":
				InputManager.SetActiveListener(popupPanel);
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
					// Down moves next and up moves previous. For example, y = 0.35 is above 0.3,
					// so MovePrevious runs. Horizontal pushes only set the latch.
					if(direction.y < -noise ){
						UIButtonManager.MoveNext();
						didMove = true;
					}
                    if (direction.x < -noise){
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
					// Clears the latch once the stick is near center. For example, (0.2, 0.2) has
					// a magnitude of about 0.28, which is at most 0.3.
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
