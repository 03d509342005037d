/*
 * Plays a clip at this object's position every interval seconds, with up to one second of random
 * jitter each way, but only while the player is within 10 units.
 */
using System;
using UnityEngine;

[Serializable]
public class RepeatSound : MonoBehaviour
{
	public float interval;

	public AudioClip clip;

	private Player player = null;

	public RepeatSound()
	{
		interval = 3f;
	}

	public virtual void Start()
	{
		player = (Player)FindObjectOfType(typeof(Player));
		Invoke("PlaySound", UnityEngine.Random.Range(interval - 1f, interval + 1f));
	}

	public virtual void PlaySound()
	{
		// Rescheduling first keeps the loop going even when the player is too far away to hear.
		Invoke("PlaySound", UnityEngine.Random.Range(interval - 1f, interval + 1f));
		if (player && !(Vector3.Distance(base.transform.position, player.transform.position) >= 10f))
		{
			AudioSource.PlayClipAtPoint(clip, base.transform.position);
		}
	}
}
