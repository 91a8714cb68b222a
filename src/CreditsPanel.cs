/*
 * Slides a credits panel between two pivot transforms and drives its button list from the keyboard
 * and the first controller. OnFocus and OffFocus each stop both slide coroutines before starting
 * one, so a reversal mid-slide continues from where the panel stands. OnFocus also hands Buttons
 * to UIButtonManager and hides the HUD. The input callbacks move or click the current button, and
 * OnBack gives input to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreditsPanel : MonoBehaviour, IControllableObject 
{
	public Transform offScreenPivot;
	public Transform onScreenPivot;
	public List<UIControllableButton> Buttons = new List<UIControllableButton>();

	/// <summary>
	/// Seconds per slide. At 60 fps each step adds about 0.0167 / 0.2 ≈ 0.083, so a slide takes
	/// about 12 frames.
	/// </summary>
	public static float MoveSpeed = 0.2f;
	
	/// <summary>
	/// Latch that lets one stick push move the selection only once, until the stick comes back near
	/// the centre.
	/// </summary>
	private bool didMove = false;
	private Transform trans;

	/// <summary>
	/// Dead zone for each stick component and for the release check.
	/// </summary>
	private float noise = 0.4f;

	// Use this for initialization
	void Start () {
		trans = transform;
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
			percentage += Time.deltaTime / MoveSpeed;
			yield return new WaitForEndOfFrame();
		}
		// percentage rarely lands exactly on 1, so this final write places the panel on the pivot.
		trans.localPosition = endLocation;
	}
	
	IEnumerator MoveOffScreen() {
		Vector3 startLocation = trans.localPosition;
		Vector3 endLocation = offScreenPivot.localPosition;
		Vector3 locationDelta = endLocation - startLocation;
		
		
		float percentage = 0f;
		while(percentage < 1f) {
			trans.localPosition = new Vector3(locationDelta.x * percentage + startLocation.x,
			                                  locationDelta.y * percentage + startLocation.y, 
			                                  locationDelta.z * percentage + startLocation.z);
			percentage += Time.deltaTime / MoveSpeed;
			yield return new WaitForEndOfFrame();
		}
		trans.localPosition = endLocation;
	}
	
	public void OnAxisChange(string inputName, float value, InputType input) {
		
	}

	public void OnButtonPress(string inputName, InputType input) {
		switch(inputName) {
		case "KEYBOARD_DOWN":
			UIButtonManager.MoveNext();
			break;
		case "KEYBOARD_UP":
			UIButtonManager.MovePrevious();
			break;
		case "KEYBOARD_RETURN":
			UIButtonManager.Click();
			break;
		case "KEYBOARD_ESC":
			Application.Quit();
			break;
		case "O":
			UIButtonManager.Click();
			break;
		}
	}

	public void OnFocus() {
		// The slides are started by name so these by-name stops can end them; without the stops,
		// two slides could both write the position each frame.
		StopCoroutine("MoveOnScreen");
		StopCoroutine("MoveOffScreen");
		StartCoroutine("MoveOnScreen");
		UIButtonManager.LoadButtons(Buttons);
		HUD.HideElements();
	}

	public void OffFocus() {
		StopCoroutine("MoveOnScreen");
		StopCoroutine("MoveOffScreen");
		StartCoroutine("MoveOffScreen");
		UIButtonManager.LooseFocus();
	}
	
	public void OnAxisDirection(string inputName, Vector2 direction, InputType input) {
		if(input != InputType.Controller1) {
			return;
		}

		switch(inputName) {
		case "LEFT_AXIS":
			if(!didMove) {
				// Stick down (negative y) goes to the next button and up goes to the previous one,
				// while a sideways push only sets the latch. For example, (0.1, -0.9) calls
				// MoveNext once, and the latch clears when the magnitude drops to 0.4 or less, as
				// at (0.1, -0.3) ≈ 0.32.
				if(direction.y < -noise) {
					UIButtonManager.MoveNext();
					didMove = true;
				}
				if(direction.x < -noise) {
					didMove = true;
				}
				if(direction.x > noise) {
					didMove = true;
				}
				if(direction.y > noise) {
					UIButtonManager.MovePrevious();
					didMove = true;
				}
			}
			else if(direction.magnitude <= noise) {
				didMove = false;
			}
			break;	
		}
	}

	public void OnBack() {
		InputManager.SetActiveListener(InputPanelLibrary.MainMenu);
	}

	public void OnButtonUp(string inputName, InputType input) {
		
	}

	public void OnButtonDown(string inputName, InputType input) {
		
	}
}
