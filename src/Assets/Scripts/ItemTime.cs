/*
 * Pickup adding recover seconds to the level timer, which the Manager caps at 999.
 */
using UnityEngine;

[System.Serializable]
public class ItemTime : Item {
	
	public int recover = 60;
		
	public override void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			Manager.instance.GiveTime(recover);
			Destroy(gameObject);
		}
	}
}
