/*
 * Pickup that sets the player's jump force and speed to its own values instead of adding to the
 * Bag.
 */
using UnityEngine;

[System.Serializable]
public class ItemBoots : Item {
	public float newJumpForce = 10;
	public float newSpeed = 6;
		
	public override void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			Player.instance.jumpForce = newJumpForce;
			Player.instance.speed = newSpeed;
			Destroy(gameObject);
		}
	}
}
