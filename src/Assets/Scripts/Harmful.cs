using UnityEngine;

[System.Serializable]
public class Harmful : MonoBehaviour {
	
	public float damage = 0.2f;
	
	public void OnTriggerEnter (Collider col) {
		GameObject go = col.gameObject;
		if (go.tag == "Player") {
			go.SendMessage("Hurt", damage, SendMessageOptions.DontRequireReceiver);
		}
		// HACK - Reutilizando Harmful para hacer que los enemigos que caen a coger impulso, puedan aplastar elementos
		else if (go.tag == "Smashable" || go.tag == "Enemy") go.SendMessage("Smash", SendMessageOptions.DontRequireReceiver);
	}
}
