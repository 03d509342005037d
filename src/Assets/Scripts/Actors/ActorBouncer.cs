/*
 * Bobs a kinematic body above its start point while status is true, rising from origin to origin
 * plus height and back like a bouncing ball.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class ActorBouncer : ActorBase {
	public float speed = 4;
	public float height = 2;
	public float phase;
	private Vector3 origin;
	
	public override void Awake () { 
		origin = transform.position;
		if (!rigidbody.isKinematic) rigidbody.isKinematic = true;
	}		
	public override void Update () {
		if (status) 
			rigidbody.MovePosition( origin + (Vector3.up * height * Mathf.Abs(Mathf.Sin(phase + Time.time * speed))) );
	}	
	public override void Main () {}
}
