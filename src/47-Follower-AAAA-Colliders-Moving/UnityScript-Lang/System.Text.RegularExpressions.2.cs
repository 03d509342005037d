/*
 * Follow camera that trails the player, or a temporary target for three seconds. Each physics step
 * it eases toward a point ahead of the target and behind itself, with an optional shake and a yaw
 * eased toward angle. Awake publishes the instance for activators. Start reads Player.instance,
 * which must already exist, and snaps into place through Reset.
 */
using UnityEngine;

[System.Serializable]
public class Cam : UnityEngine.MonoBehaviour
{
	public float speed = 2;

	public float height = 2;

	public float distance = 8;

	public float advance = 2;

	public float angle;

	private Player player;

	private UnityEngine.Transform target;

	private UnityEngine.Transform tempTarget;

	private float shakingForce;

	[System.NonSerialized]
	public static Cam instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		player = Player.instance;

		if ( player )
		{
			target = player.transform;
		}

		Reset();
	}

	public virtual void Reset()
	{
		transform.position = target.position + new Vector3(0,height,-distance);
	}

	public virtual void FixedUpdate()
	{
		// The shake offsets x and z by sine waves scaled by shakingForce. That force decays by one
		// per second, so the 0.5 set by Shake dies out after half a second.
		transform.position = new Vector3(transform.position.x + Mathf.Sin(Time.time * 60f) * shakingForce,transform.position.y,transform.position.z + Mathf.Sin(Time.time * 80f) * shakingForce);
		shakingForce = Mathf.Max(0,shakingForce - Time.fixedDeltaTime);

		UnityEngine.Transform currentTarget = !tempTarget ? target : tempTarget;

		if ( !currentTarget )
			return;

		transform.eulerAngles = new Vector3(transform.eulerAngles.x,Mathf.Lerp(transform.eulerAngles.y,angle,Time.fixedDeltaTime * speed),transform.eulerAngles.z);
		float y = transform.position.y;
		Vector3 average = currentTarget.position + currentTarget.transform.forward * advance - transform.forward * distance;
		transform.position = Vector3.Lerp(transform.position,average,Time.fixedDeltaTime * speed);

		// Height follows the target only when the player is grounded, when the vertical gap
		// exceeds twice height, or while a temporary target is set. Otherwise y is kept, so jumps
		// don't bob the view.
		if ( player && player.IsGrounded() || Mathf.Abs(transform.position.y - currentTarget.position.y) > height * 2 || tempTarget )
		{
			transform.position = new Vector3(transform.position.x,Mathf.Lerp(y,currentTarget.position.y + height,Time.fixedDeltaTime * speed),transform.position.z);
		}
		else
		{
			transform.position = new Vector3(transform.position.x,y,transform.position.z);
		}
	}

	public virtual void SetTempTarget( UnityEngine.Transform t )
	{
		tempTarget = t;
		// This cancels every pending Invoke on this component, so a new target restarts the
		// three-second window.
		CancelInvoke();
		Invoke("RestoreTarget",3);
	}

	public virtual void RestoreTarget()
	{
		tempTarget = null;
	}

	public virtual void SetAngle( float a )
	{
		angle = a % 360;
	}

	public virtual void Shake()
	{
		shakingForce = 0.5f;
	}
}
