/*
 * Moves a kinematic gate between its closed and open rotation and position over duration seconds
 * after each Act, with status choosing the direction and an optional sound on start.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class ActorGate : ActorBase {
	public float duration = 2;
	public Vector3 openRot;
	public Vector3 openPos;
	public Vector3 closedRot;
	public Vector3 closedPos;
	public AudioClip clipGate;
	
	private float t;
	private bool moving;
	
	public override void Awake () { 
		if (!rigidbody.isKinematic) rigidbody.isKinematic = true;
	}
		
	public override void Update () {
		if (!moving) return;
		if (status) {
			// The factor (t - Time.time)/duration falls from 1 right after Act to 0 at the end, so
			// Lerp starts at the closed pose and ends at the open one; with duration 2, one second
			// in gives 0.5, halfway. After the end the factor goes negative and Lerp clamps it to
			// 0.
			rigidbody.MoveRotation(Quaternion.Lerp(Quaternion.Euler(openRot), Quaternion.Euler(closedRot), (t - Time.time) / duration));
			rigidbody.MovePosition(Vector3.Lerp(openPos, closedPos, (t - Time.time) / duration));
		}
		else {
			rigidbody.MoveRotation(Quaternion.Lerp(Quaternion.Euler(closedRot), Quaternion.Euler(openRot), (t - Time.time) / duration));
			rigidbody.MovePosition(Vector3.Lerp(closedPos, openPos, (t - Time.time) / duration));
		}
		// The clamped frame has already placed the gate exactly at its end pose before moving
		// turns off.
		if (Time.time > t) moving = false; 
	}
		
	public override void Act () {
		base.Act();
		t = Time.time + duration;
		moving = true;
		if (clipGate) AudioSource.PlayClipAtPoint(clipGate, transform.position);
	}		
	public override void Main () {}
}
