/*
 * Pickup that spins and bobs in place when floating is set, becomes touchable half a second after
 * Start, and on player contact adds its name to the Bag and destroys itself; subclasses replace
 * that pickup effect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Item : MonoBehaviour {

	public bool floating = true;

	private Vector3 origin;
	private Bag bag;
	
	public void Awake () {
		// The collider stays off until the delay in Start ends, so the item cannot be picked up as
		// soon as it appears.
		collider.enabled = false;
		// A kinematic rigidbody lets trigger events fire and lets MovePosition and MoveRotation
		// drive the item.
		gameObject.AddComponent<Rigidbody>().isKinematic = true;
	}
	
	public IEnumerator Start () { 
		origin = transform.position;
		collider.isTrigger = true;
		if (!floating) transform.forward = -Vector3.forward;
		bag = Bag.instance;
		yield return new WaitForSeconds(0.5f);
		collider.enabled = true;
	}
		
	public void FixedUpdate () {
		if (floating) {
			// The item turns 180 degrees per second and moves up and down by 0.1.
			rigidbody.MoveRotation(Quaternion.Euler(0, 180 * Time.time, 0));
			rigidbody.MovePosition(origin + Vector3.up * Mathf.Sin(Time.time*4) * 0.1f);
		}
	}
	
	public virtual void OnTriggerEnter (Collider col) {
		if (bag && col.gameObject.tag == "Player") {
			bag.AddItem(name, false);
			Destroy(gameObject);
		}
	}
}
