/*
 * Counts down a player's turn from Seconds and slides its label on and off screen. StartTimer
 * slides the label in and runs a Stopwatch. Update shows the remaining time and, when it reaches
 * zero on the local player's own turn, ends the turn with the augmentations collected through
 * AddAugmentation. StopTimer empties that list, slides the label out and resets the Stopwatch, so
 * the next start counts from the full interval.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

public class PlayerTimer : MonoBehaviour {
	public Transform offScreenPivot;
	public Transform onScreenPivot;

	private Transform trans;
	
	public UILabel TimerText;
	/// <summary>
	/// Turn length in seconds, read once in Awake.
	/// </summary>
	public int Seconds;
    
	private Stopwatch timer;
	private TimeSpan TimerStartInterval;
	private List<AugmentationType> augmentations = new List<AugmentationType>();
    
	public static PlayerTimer Instance { get; private set; }

	public bool IsTimerRunning()
	{
		return timer.IsRunning;
	}
	
	public void StartTimer() {
		StartCoroutine(MoveOnScreen());
		// Stopwatch.Start resumes from the elapsed time kept since the last Reset, and only
		// StopTimer resets it.
		timer.Start();
	}
	
	public void StopTimer() {
		ClearAugmentations();
		StartCoroutine(MoveOffScreen());
		timer.Stop();
		timer.Reset();
	}

	public void AddAugmentation(AugmentationType augType) {
		augmentations.Add(augType);
	}

	/// <summary>
	/// What was bought this turn; the turn's end takes it.
	/// </summary>
	public List<AugmentationType> Augmentations { get { return augmentations; } }

	/// <summary>
	/// A new list, so the one just handed to EndTurn (which stops the timer) stays whole.
	/// </summary>
	public void ClearAugmentations() {
		augmentations = new List<AugmentationType>();
	}

	// Use this for initialization
	void Start () {
		trans = transform;
	}
	
	// Update is called once per frame
	void Update() {
		if(timer.IsRunning) {
			// Remaining time: with Seconds = 90 and 30.4 s elapsed, ts is 59.6 s, so Minutes is 0,
			// Seconds is 59 and the label reads "00: 59".
			TimeSpan ts = TimerStartInterval.Subtract(timer.Elapsed);
			TimerText.text = string.Format("{0:00}: {1:00}", ts.Minutes, ts.Seconds);
			// Only the client whose own slot is active ends the turn; reaching zero on another
			// player's turn only updates the label.
			if(ts <= TimeSpan.Zero && GameBoard.ActivePlayer.Slot == GameBoard.Instance.MyPlayerSlotType) {
				if(!GameBoard.Instance.GameEnded) {
					GameBoard.Instance.EndTurn(GameBoard.ActivePlayerType, augmentations);
				}
				ClearAugmentations();
			}
		}
	}
	
	void Awake() {
		Instance = this;
		timer = new Stopwatch();
		// Built in Awake, so Seconds counts as it stands when the object wakes and later changes
		// are ignored.
		TimerStartInterval = new TimeSpan(0, 0, Seconds);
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
			// Each slide lasts MainMenu.MoveSpeed seconds, and the line after the loop snaps to
			// the pivot.
			percentage += Time.deltaTime / MainMenu.MoveSpeed;
			yield return new WaitForEndOfFrame();
		}
		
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
			percentage += Time.deltaTime / MainMenu.MoveSpeed;
			yield return new WaitForEndOfFrame();
		}

		trans.localPosition = endLocation;
	}
}
