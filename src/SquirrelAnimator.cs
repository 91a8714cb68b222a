/*
 * Every frame, zeroes the local position of the transform cached in Start.
 */
using UnityEngine;
using HeavyDutyInspector;

public class SquirrelAnimator : MonoBehaviour{
	
	
	[SerializeField,HideInInspector]
	private Transform trans;
	
	
	void Start () {
		trans = transform;
	}
	
	
	void Update () {
		trans.localPosition = Vector3.zero;
	}
}
