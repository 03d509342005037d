/*
 * Pickup that cures the player by recover, 0.2 by default, then removes itself.
 */
using UnityEngine;

[System.Serializable]
public class ItemHealth : Item {
	
	public float recover = 0.2f;
		
	public override void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			Player.instance.Cure(recover);
			Destroy(gameObject);
		}
	}
}
