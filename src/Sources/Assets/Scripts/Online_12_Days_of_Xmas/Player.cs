/*
 * Moves and animates the player character through a CharacterController and handles damage and
 * healing. Update reads the Jump button and blinks the renderer while immunity lasts. FixedUpdate
 * eases the input into a horizontal direction, picks the idle, run or jump animation, updates the
 * vertical speed and calls Move. That Move fires OnControllerColliderHit, which pushes
 * rigidbodies, smashes Smashables landed on, records checkpoints and remembers a moving platform
 * for the next step. Start caches Manager.instance and Cam.instance, so those must already be set.
 */
using System;
using UnityEngine;

[Serializable]
public class Player : MonoBehaviour
{
	public bool hasInput = true;

	public AudioClip clipHurt;

	public AudioClip clipJump;

	public AudioClip clipDeath;

	public AudioClip clipCure;

	public float life = 1f;

	public float speed;

	public float jumpForce;

	public GameObject prefabDeathStars;

	/// <summary>
	/// Time.time until which hurts below 1 damage are ignored and the renderer blinks; the
	/// constructor value of 2 gives about two seconds of blinking at level start.
	/// </summary>
	private float immunity;

	private Manager mgr = null;

	private Cam cam = null;

	private CharacterController controller = null;

	private Renderer rend = null;

	private Vector3 mov = Vector3.zero;

	/// <summary>
	/// Vertical speed in units per second; it is added to the horizontal motion on each physics
	/// step.
	/// </summary>
	private float vy;

	/// <summary>
	/// Set by pressing Jump or by a smash bounce, and cleared on release or once the player starts
	/// falling.
	/// </summary>
	private bool jump = false;

	/// <summary>
	/// True after a smash made with Jump held; the following jump gets 1.25 times the force, so the
	/// default 10 becomes 12.5.
	/// </summary>
	private bool smashed = false;

	private Vector3 motion = Vector3.zero;

	private ActorMoving movingGround = null;

	[NonSerialized]
	public static Player instance;

	public Player()
	{
		speed = 6f;
		jumpForce = 10f;
		vy = -1f;
		immunity = 2f;
	}

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		mgr = Manager.instance;
		cam = Cam.instance;
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		rend = (Renderer)GetComponentInChildren(typeof(Renderer));
		base.animation["idle"].layer = 0;
		base.animation["run"].layer = 0;
		base.animation["jump"].layer = 5;
	}

	public virtual void Reset()
	{
		life = 1f;
		hasInput = true;
	}

	public virtual void Update()
	{
		if (!(life <= 0f))
		{
			if (hasInput && Input.GetButtonDown("Jump"))
			{
				jump = true;
			}
			else if (hasInput && Input.GetButtonUp("Jump"))
			{
				jump = false;
			}
			if (immunity > Time.time)
			{
				rend.enabled = !rend.enabled;
			}
			else
			{
				rend.enabled = true;
			}
		}
	}

	public virtual void FixedUpdate()
	{
		if (!(life <= 0f))
		{
			if (hasInput)
			{
				Vector3 input = new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical")).normalized;
				// The blend rate is 10 per second on the ground and 1 in the air, so with a 0.02 s
				// step it closes 20% of the gap per step grounded but only 2% airborne.
				mov = Vector3.Lerp(mov, input, Time.fixedDeltaTime * (controller.isGrounded ? 10 : 1));
			}
			else
			{
				mov = Vector3.zero;
			}
			if (controller.isGrounded)
			{
				if (mov.magnitude > 0.1f)
				{
					base.animation.CrossFade("run", 0.1f);
					base.animation["run"].speed = mov.magnitude * 2f;
					base.transform.rotation = Quaternion.Lerp(base.transform.rotation, Quaternion.LookRotation(mov), Time.fixedDeltaTime * 20f);
				}
				else
				{
					base.animation.CrossFade("idle", 0.1f);
				}
				if (jump)
				{
					AudioSource.PlayClipAtPoint(clipJump, base.transform.position);
					vy = jumpForce * ((!smashed) ? 1f : 1.25f);
				}
				else
				{
					base.animation.Stop("jump");
					// A steady downward speed keeps the controller touching the ground so
					// isGrounded stays true on the next Move.
					vy = -5f;
				}
			}
			else
			{
				base.animation.CrossFade("jump", 0.1f);
				// Hitting a ceiling while rising cancels the upward speed.
				if (vy > 0f && (controller.collisionFlags & CollisionFlags.Above) != 0)
				{
					vy = 0f;
				}
				if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
				{
					// Touching a wall in the air halves the horizontal motion on each step of
					// contact.
					mov *= 0.5f;
				}
				vy += Physics.gravity.y * Time.fixedDeltaTime;
				if (vy < 0f)
				{
					jump = false;
					smashed = false;
				}
				// Without jump held, upward speed is capped at 5, so letting go of Jump early cuts
				// the jump short.
				if (!jump)
				{
					vy = Mathf.Min(vy, 5f);
				}
				// Airborne means no platform to ride until a later hit sets one again.
				movingGround = null;
			}
			if (movingGround)
			{
				base.transform.position = base.transform.position + movingGround.GetPosDiff() * Time.deltaTime;
			}
			// Max keeps a negative speed from reversing the controls.
			motion = mov * Mathf.Max(0f, speed) + Vector3.up * vy;
			controller.Move(motion * Time.fixedDeltaTime);
		}
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.rigidbody)
		{
			float a = motion.magnitude;
			// Pushes along the inverted surface normal, 15 times harder sideways than vertically,
			// scaled by the current motion.
			hit.rigidbody.AddForce(Vector3.Scale(hit.normal, new Vector3(-a * 15f, -a, -a * 15f)));
		}
		hit.gameObject.SendMessage("DoAction", this, SendMessageOptions.DontRequireReceiver);
		// Everything below applies only while falling and when the last Move touched something
		// underneath.
		if (!(vy < 0f) || (controller.collisionFlags & CollisionFlags.Below) == 0)
		{
			return;
		}
		// A dot above 0.75 means the surface faces within about 41 degrees of straight up.
		if (Vector3.Dot(hit.normal, Vector3.up) > 0.75f)
		{
			Smashable smashable = (Smashable)hit.gameObject.GetComponent(typeof(Smashable));
			if (smashable && smashable.canSmash)
			{
				smashable.Smash();
				jump = true;
				if (Input.GetButton("Jump"))
				{
					smashed = true;
				}
			}
		}
		if (hit.gameObject.CompareTag("CheckPoint"))
		{
			Bounds bounds = hit.gameObject.renderer.bounds;
			// The checkpoint sits half the object's height above its top, since center plus full
			// height is used.
			Manager.instance.SetCheckPoint(bounds.center + new Vector3(0f, bounds.size.y, 0f));
		}
		// GetComponent gives null when there is no ActorMoving, so landing on plain ground stops
		// platform riding.
		movingGround = (ActorMoving)hit.gameObject.GetComponent(typeof(ActorMoving));
	}

	public virtual void Hurt(float dmg)
	{
		// Damage of 1 or more bypasses immunity, so a lethal hit always lands.
		if (!(immunity > Time.time) || dmg >= 1f)
		{
			if (base.gameObject.activeSelf)
			{
				immunity = Time.time + 1f;
				cam.Shake();
				AudioSource.PlayClipAtPoint(clipHurt, base.transform.position);
				life = Mathf.Max(life - dmg, 0f);
				if (life <= 0f)
				{
					hasInput = false;
					AudioSource.PlayClipAtPoint(clipDeath, base.transform.position);
					if (prefabDeathStars)
					{
						Instantiate(prefabDeathStars, base.collider.bounds.center, Quaternion.identity);
					}
					base.gameObject.SetActive(false);
				}
			}
		}
	}

	public virtual void Cure(float recover)
	{
		// Life is capped at 1, so a cure of 0.5 at life 0.8 gives 1.
		life = Mathf.Min(1f, life + recover);
		AudioSource.PlayClipAtPoint(clipCure, base.transform.position);
	}

	public virtual bool IsJumping()
	{
		return jump;
	}

	public virtual bool IsGrounded()
	{
		return controller.isGrounded;
	}
}
