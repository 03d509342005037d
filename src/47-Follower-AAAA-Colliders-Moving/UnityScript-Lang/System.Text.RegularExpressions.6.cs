/*
 * Enemy that chases the player while it can see them and for three seconds after losing sight,
 * then idles. It hurts the player on contact and smashes itself if dieOnTouch is set. Smash marks
 * it dead, disables its collider, destroys it and spills presents; the dead flag stops repeats and
 * halts FixedUpdate. Start needs Player.instance when lookAtPlayerOnStart is set.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Follower : Smashable
{
	public float sightRadius = 5;

	public float sightAngle = 180;

	public float speed = 4;

	public float damage = 0.2f;

	public bool dieOnTouch = true;

	public bool lookAtPlayerOnStart = true;

	private Player player;

	private bool dead;

	private float forgetTime;

	public override void Start()
	{
		player = Player.instance;

		if ( lookAtPlayerOnStart )
		{
			Vector3 direction = player.transform.position - transform.position;
			direction.y = 0;
			rigidbody.MoveRotation(Quaternion.LookRotation(direction));
		}

		animation["idle"].layer = 0;
		animation["run"].layer = 5;
		animation["run"].speed = 2;
	}

	public override void FixedUpdate()
	{
		if ( !player || dead )
			return;

		Vector3 direction = player.transform.position - transform.position;

		RaycastHit hit = new RaycastHit();

		// Sight needs an unblocked ray to the player within sightRadius, with the player less than
		// half of sightAngle from forward. The default 180 gives 90 degrees to each side, which is
		// the front half-space.
		if ( Physics.Raycast(transform.position + (Vector3)UnityRuntimeServices.GetProperty(collider, "center"),
			direction, out hit, sightRadius) && hit.transform == player.transform && !( Vector3.Angle(transform.forward, direction) >= sightAngle * 0.5f ) )
		{
			forgetTime = 3;
		}

		if ( forgetTime > 0 )
		{
			forgetTime -= Time.deltaTime;
			direction.y = 0;
			animation.CrossFade("run");
			// Zeroing y keeps turning and movement in the horizontal plane. The turn slerps toward
			// the player at ten times deltaTime.
			rigidbody.MoveRotation(Quaternion.Slerp(rigidbody.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 10));
			rigidbody.MovePosition(transform.position + direction.normalized * speed * Time.deltaTime);
		}
		else
		{
			animation.CrossFade("idle");
		}

		if ( !dead && player )
			if ( player.transform.position.y - transform.position.y < 0.2f )
			{
				if ( Vector3.Distance(player.transform.position, transform.position) <= collider.bounds.size.x + 0.1f )
				{
					player.Hurt(damage);

					if ( dieOnTouch )
					{
						Smash();
					}
				}
			}
	}

	public override void Smash()
	{
		if ( dead )
			return;

		dead = true;
		collider.enabled = false;
		Destroy(gameObject);
		SpillPresents();
	}

	public override void OnDrawGizmos()
	{
		Gizmos.color = new Color(0,0,1,0.3f);
		float angle = sightAngle * 0.5f * Mathf.Deg2Rad;
		// Draws the two edges of the sight cone and the forward ray, each sightRadius long, from
		// the collider center.
		Gizmos.DrawRay(transform.position + (Vector3)UnityRuntimeServices.GetProperty(collider, "center"), transform.TransformDirection(new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * sightRadius));
		Gizmos.DrawRay(transform.position + (Vector3)UnityRuntimeServices.GetProperty(collider, "center"), transform.TransformDirection(new Vector3(-Mathf.Sin(angle), 0, Mathf.Cos(angle)) * sightRadius));
		Gizmos.DrawRay(transform.position + (Vector3)UnityRuntimeServices.GetProperty(collider, "center"), transform.forward * sightRadius);
	}
}
