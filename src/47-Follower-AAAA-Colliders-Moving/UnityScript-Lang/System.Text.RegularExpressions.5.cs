/*
 * Enemy that watches for the player within sightRadius. On the first clear line of sight it starts
 * a five-step countdown and then explodes, pushing rigidbodies, hurting the player and smashing
 * other objects in range before spilling presents. Smash can also arrive by message from other
 * exploders or lasers, and the exploded flag keeps it to a single run.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Exploder : Smashable
{
	public float sightRadius = 5;

	public ParticleEmitter explosion;

	public float damage = 0.3f;

	public AudioClip clipExplosion;

	public TextMesh counter;

	private Transform target;

	private Renderer[] rend;

	private bool aboutToExplode;

	private bool exploded;

	public override void Start()
	{
		explosion.gameObject.SetActive( false );
		rend = GetComponentsInChildren<Renderer>();
		animation["idle"].layer = 0;
		animation["run"].layer = 5;
		animation["run"].speed = 2;
		animation["explode"].layer = 1;
	}

	public override void FixedUpdate()
	{
		if ( !Player.instance )
			return;

		if ( !aboutToExplode )
		{
			Vector3 direction = Player.instance.transform.position - transform.position;
			RaycastHit hit = new RaycastHit();

			// The ray starts at the collider center, read through a dynamic property lookup, and
			// counts only when the first thing it hits is the player.
			if ( Physics.Raycast(transform.position + (Vector3)UnityRuntimeServices.GetProperty(collider, "center"),
				direction, out hit, sightRadius) && hit.transform == Player.instance.transform )
			{
				aboutToExplode = true;
				StartCoroutine_Auto( SetCounter() );
			}
		}
		else
		{
			if ( counter.gameObject.activeSelf )
			{
				counter.transform.localScale = counter.transform.localScale * (1 - Time.deltaTime * 0.5f);
				counter.transform.forward = Camera.main.transform.forward;
			}
		}
	}

	public override void OnDrawGizmos()
	{
		Gizmos.color = new Color(0.5f,0,0,0.3f);
		Gizmos.DrawWireSphere(transform.position,sightRadius);
	}

	public virtual IEnumerator SetCounter()
	{
		counter.gameObject.SetActive(true);
		animation.Play("explode");
		// Counts from 4 down to 0 at 0.75 s per step, so the blast comes about 3.75 s after
		// sighting. The label's scale rises from 0.2 at 4 to 0.4 at 0, while FixedUpdate shrinks
		// it between steps.
		int i = 4;

		while ( i >= 0 )
		{
			counter.transform.localScale = Vector3.one * ( 0.4f - i * 0.05f );
			counter.text = i.ToString();
			yield return new WaitForSeconds(0.75f);
			i--;
		}

		Smash();
	}

	public override void Smash()
	{
		if ( exploded )
			return;

		exploded = true;

		foreach ( Renderer renderer in rend )
			renderer.enabled = false;

		counter.gameObject.SetActive(false);
		explosion.gameObject.SetActive(true);
		explosion.Emit();

		if ( clipExplosion )
			AudioSource.PlayClipAtPoint(clipExplosion, transform.position);

		Collider[] colliders = Physics.OverlapSphere(transform.position, sightRadius);

		foreach ( Collider c in colliders )
		{
			if ( c.attachedRigidbody )
			{
				c.attachedRigidbody.AddExplosionForce(20f,transform.position,sightRadius,1.5f);
			}

			if ( Player.instance && c.gameObject == Player.instance.gameObject )
			{
				Player.instance.Hurt(damage);
			}

			// Skipping its own collider keeps Smash from being sent back to this object.
			if ( c != collider )
			{
				c.gameObject.SendMessage("Smash", SendMessageOptions.DontRequireReceiver);
			}
		}

		collider.enabled = false;
		// Destruction waits for explosion.maxEnergy so the particles can play out.
		Destroy(gameObject,explosion.maxEnergy);
		SpillPresents();
	}
}
