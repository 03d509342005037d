/*
 * On DoAction the platform shakes and plays a sound for vanishTime, then hides its collider and
 * renderer for returnTime and reappears at its origin. As an IEnumerator, DoAction does nothing
 * unless it runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VanishingPlatform : MonoBehaviour {

	public float vanishTime = 1;
	public float returnTime = 2;
	
	public AudioClip shakingClip;
	
	private bool shaking = false;
	private Vector3 origin;
	
	private ParticleSystem ps;
	
	public void Start () { 
		origin = transform.position;
		ps = GetComponentInChildren(typeof(ParticleSystem)) as ParticleSystem;
	}
		
	public void FixedUpdate () {
		// The shake offset is up to 0.1 each way, updated each physics step.
		if (shaking) transform.position = origin + Vector3.right * Mathf.Sin(Time.time*50) * 0.1f;
	}

	public IEnumerator DoAction () {
		if (shaking) yield break;
		shaking = true;
		if (shakingClip) AudioSource.PlayClipAtPoint(shakingClip, transform.position, 1);
		yield return new WaitForSeconds(vanishTime);		
		shaking = false;
		collider.enabled = false;
		renderer.enabled = false;
		yield return new WaitForSeconds(returnTime);
		// Position returns to origin because the shake stopped at some offset.
		transform.position = origin;
		collider.enabled = true;
		renderer.enabled = true;
	}
}
