/*
 * Pickup granting one extra life through the Manager, which caps lives at 99.
 */
using UnityEngine;

[System.Serializable]
public class ItemExtraLife : Item {
	
	public override void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			Manager.instance.GiveExtraLife();
			Destroy(gameObject);
		}
	}
}
