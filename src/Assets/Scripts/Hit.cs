/*
 * Plays clipHit where it is on each collision, louder for harder hits: a relative speed of 5 gives
 * volume 0.5.
 */
using UnityEngine;

[System.Serializable]
public class Hit : MonoBehaviour {
	
	public AudioClip clipHit;
	
	public void OnCollisionEnter (Collision col) {
		if (clipHit) AudioSource.PlayClipAtPoint(clipHit, transform.position, col.relativeVelocity.magnitude * 0.1f);
	}
}
