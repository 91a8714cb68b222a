/*
 * Slides a tip panel in, holds it four seconds and slides it out, for two kinds of tip. Keyed tips
 * come through ShowTip and are shown once per save, with a flag stored through PlayerData.
 * Numbered tips come from tipArr in order, one each time UpdateTip runs, and UpdateTip reschedules
 * itself every 60 seconds. Both kinds set tipText and start MoveOnScreen through ShowTips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsRandomizer : MonoBehaviour {
	public static string TipKeyPlaceInFront = "PlaceInFront";
	public static string TipKeyMergeThree = "MergeThree";
	public static string TipKeyShowStats = "ShowStats";
	public static string TipKeyMergeForAcorns = "MergeForAcorns";
	public static string TipKeyHealBase = "HealBase";
		
	public Transform offScreenPivot;
	public Transform onScreenPivot;

	public UILabel tipText;

	private string TIPS_KEY = "TIPS";
	/// <summary>
	/// Numbered tips, in the order they are shown.
	/// </summary>
	private string[] tipArr = new string[] {
		"Try placing defensive pieces in the front",
		"Place 3 like units adjacent to each other to merge into one stronger unit",
		"Holding left and right bumpers shows unit stats",
		"Merging pieces rewards acorns",
		"Don’t forget to heal your base when health is low"
	};
	
	/// <summary>
	/// Cleared once tipArr is used up, which ends the numbered tips for the rest of this object's
	/// life.
	/// </summary>
	private bool canPlayTips = true;

	public static TipsRandomizer Instance { get; private set; }
	
	private Dictionary<string, string> tips = new Dictionary<string, string>();
	
	/// <summary>
	/// Defaults to false, so the numbered tips stay off until something sets it.
	/// </summary>
	public bool CanShowTips { get; set; }
	
	void Awake()
	{
		tips.Add(TipKeyPlaceInFront, "Place defensive pieces in front of your squirrels.");
		tips.Add(TipKeyMergeThree, "Place 3 like pieces next to eachother to make a stronger piece.");
		tips.Add(TipKeyShowStats, "Holding the bumpers will show the stats of each piece.");
		tips.Add(TipKeyMergeForAcorns, "Merging pieces will reward you with acorns.");
		tips.Add(TipKeyHealBase, "Your health is low. Consider healing your base.");
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	public void ShowTip(string key) {
		Debug.Log("Showing " + key);
		Debug.Log(string.Format("CanShowTips: {0}, tips.ContainsKey: {1}, !GameBoard.Instance.GameEnded: {2}", CanShowTips, tips.ContainsKey(key), !GameBoard.Instance.GameEnded));
		if(tips.ContainsKey(key) && !GameBoard.Instance.GameEnded) {
			 // Each keyed tip is shown at most once per save. The flag "yes" is stored before the
			 // tip is displayed. CanShowTips gates only the rotating tips: the heal tip comes in the
			 // shop, after the placed queue turned them off.
			 string tipVal = PlayerData.GetString("ShownTip_" + key, string.Empty);
			Debug.Log("TipVal: " + tipVal);
			if(tipVal != "yes") {
				PlayerData.SetString("ShownTip_" + key, "yes");

				tipText.text = tips[key];
				ShowTips();
			}
		}
	}
	
	private bool didMove = false;
	private Transform trans;
	private int tipNumber;
	private int maxTips;
	
	private float noise = 0.4f;
	
	// Use this for initialization
	void Start () {
		trans = transform;
		maxTips = tipArr.Length;
	}
	
	public void UpdateTip(float delayStart)
	{
		// Schedules the first parameterless run after delayStart seconds.
		Invoke("UpdateTip", delayStart);
	}
	
	public void UpdateTip (){
		if(canPlayTips && this.CanShowTips && !GameBoard.Instance.GameEnded)
		{
			// With five tips, runs 1 to 5 show tipArr[0] to tipArr[4], and the sixth raises
			// tipNumber to 6 and clears canPlayTips. The count is also stored under TIPS_KEY.
			tipNumber++;
			PlayerData.SetInt(TIPS_KEY, tipNumber);
			if(tipNumber <= maxTips)
			{
				this.tipText.text = tipArr[tipNumber - 1];
				ShowTips();
			}
			else {
				canPlayTips = false;
			}
		}
		// Reschedules even when nothing was shown, so the gates are checked again a minute later.
		Invoke("UpdateTip", 60);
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
			percentage += Time.deltaTime / MainMenu.MoveSpeed;
			yield return new WaitForEndOfFrame();
		}
		trans.localPosition = endLocation;
		
		// Time held on screen before sliding out.
		yield return new WaitForSeconds(1 * 4);
		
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
	
	public void ShowTips () {
		// Started by name, without stopping a slide already in progress.
		StartCoroutine("MoveOnScreen");
	}
}
