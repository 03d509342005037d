/*
 * Swings a kinematic body back and forth along dir around its start point, amp units each way,
 * while status is true. Each physics step it also measures the body's real velocity, which other
 * code reads through GetPosDiff.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class ActorMoving : ActorBase {
	public Vector3 dir = Vector3.up;
	public float amp = 1;
	public float speed = 4;
	public float phase;
	
	private Vector3 origin;
	private float timeDiff;
	private Vector3 posDiff = Vector3.zero;
	private Vector3 posOld = Vector3.zero;
	
	private float t;
	
	public override void Awake () { 
		origin = transform.position;
		if (!rigidbody.isKinematic) rigidbody.isKinematic = true;
	}		
	public override void Act () {
		base.Act();
		timeDiff = Time.time;
		// t is 0 only until it first advances, so on the first Act it is set to -phase*pi and the
		// sine argument starts at 0. Later Acts keep t, so the motion resumes where it stopped.
		if (t == 0) t = -phase * Mathf.PI;
		posOld = transform.position;
	}
	public override void FixedUpdate () {
		if (status) {
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so t advances in physics time.
			t += Time.deltaTime;
			rigidbody.MovePosition( origin + (dir * Mathf.Sin((t + phase * Mathf.PI) * speed) * amp) );
		}
		// Velocity in units per second: moving 0.02 in a 0.02 s step gives 1. It is computed even
		// when status is false, giving zero for a still body.
		posDiff = (transform.position - posOld) / Time.deltaTime;
		posOld = transform.position;
	}
	public override Vector3 GetPosDiff () {
		return posDiff;
	}
	public override void OnDrawGizmos () {
		base.OnDrawGizmos();
		if (!Application.isPlaying) {
			Gizmos.color = new Color(1, 1, 1, 0.6f);
			// The editor gizmo shows the travel range, with a line from one end to the other.
			Gizmos.DrawLine(transform.position - (dir * amp), transform.position + (dir * amp));
			if (collider) {
				// center is read by reflection because the base Collider type does not expose it.
				Vector3 center = (Vector3)collider.GetType().GetProperty("center").GetValue(collider, null);
				Gizmos.DrawWireCube(transform.position + center - (dir * amp), collider.bounds.size);
				Gizmos.DrawWireCube(transform.position + center + (dir * amp), collider.bounds.size);
			}
		}
	}
}
