/*
 * Rotating beam that cycles on for onInterval seconds and off for offInterval seconds, with the
 * first switch-off after phase seconds. While on, it spins and sends Hurt and Smash to the first
 * thing its ray hits.
 */
using UnityEngine;

[System.Serializable]
public class Laser : UnityEngine.MonoBehaviour
{
	public float onInterval = 3;

	public float offInterval = 2;

	public float phase;

	public float dist = 10;

	private Transform beam;

	public virtual void Start()
	{
		beam = transform.Find("Beam");
		Invoke("TurnOff",phase);
	}

	public virtual void FixedUpdate()
	{
		if ( beam.gameObject.activeInHierarchy )
		{
			SetOccluder();
			Vector3 localEulerAngles = beam.localEulerAngles;
			// Time.time times 360, modulo 360, gives one full turn per second.
			localEulerAngles.y = Time.time * 360.0f % 360;
			beam.localEulerAngles = localEulerAngles;
		}
	}

	public virtual void TurnOn()
	{
		beam.gameObject.SetActive(true);
		Invoke("TurnOff", onInterval);
	}

	public virtual void TurnOff()
	{
		beam.gameObject.SetActive(false);
		Invoke("TurnOn", offInterval);
	}

	public virtual void SetOccluder()
	{
		RaycastHit hit = new RaycastHit();

		if ( Physics.Raycast(transform.position, transform.up, out hit, dist) )
		{
			hit.transform.gameObject.SendMessage("Hurt", 1, SendMessageOptions.DontRequireReceiver);
			hit.transform.gameObject.SendMessage("Smash", SendMessageOptions.DontRequireReceiver);
			Vector3 localScale = beam.localScale;
			// The beam is stretched to the hit distance, or to dist when nothing is hit, so its y
			// scale always matches its reach.
			localScale.y = hit.distance;
			beam.localScale = localScale;
		}
		else
		{
			Vector3 localScale = beam.localScale;
			localScale.y = dist;
			beam.localScale = localScale;
		}
	}
}
