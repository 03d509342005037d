// Stand-in for the Unity 4 engine's physics (Unity is the host and is not rebuilt): colliders with
// axis-aligned bounds, rigidbodies whose forces change their velocity, a character controller that
// moves where it is told, and the ray and sphere queries. No simulation: the host sends the contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public enum ForceMode { Force, Impulse, VelocityChange }

public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

public class Collider : Component {
	public bool enabled = true, isTrigger;

	internal virtual Vector3 LocalCenter => Vector3.zero;
	internal virtual Vector3 LocalSize => Vector3.one;

	public Bounds bounds {
		get {
			Vector3 scale = transform.lossyScale;
			Vector3 size = Vector3.Scale(scale, LocalSize);
			return new Bounds(transform.position + Vector3.Scale(scale, LocalCenter), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
		}
	}

	public Rigidbody attachedRigidbody {
		get {
			for (Transform t = transform; t; t = t.parent)
				if (t.rigidbody) return t.rigidbody;
			return null;
		}
	}
}

public class BoxCollider : Collider {
	public Vector3 center { get; set; }
	public Vector3 size { get; set; } = Vector3.one;

	internal override Vector3 LocalCenter => center;
	internal override Vector3 LocalSize => size;
}

// isGrounded and collisionFlags are what the host says: no collision solving.
public class CharacterController : Collider {
	public Vector3 center { get; set; }
	public float radius = 0.5f, height = 2;
	public bool isGrounded;
	public CollisionFlags collisionFlags;

	internal override Vector3 LocalCenter => center;
	internal override Vector3 LocalSize => new Vector3(radius * 2, height, radius * 2);

	// The ground that the host says it stands on holds it.
	public CollisionFlags Move (Vector3 motion) {
		if (isGrounded && motion.y < 0) motion.y = 0;
		transform.position = transform.position + motion;
		return collisionFlags;
	}
}

public class Rigidbody : Component {
	public bool isKinematic;
	public float mass = 1;
	public Vector3 velocity;
	bool sleeping;

	public Quaternion rotation { get => transform.rotation; set { transform.rotation = value; } }

	public void MovePosition (Vector3 position) { transform.position = position; }
	public void MoveRotation (Quaternion rot) { transform.rotation = rot; }

	public void AddForce (Vector3 force) { AddForce(force, ForceMode.Force); }

	public void AddForce (Vector3 force, ForceMode mode) {
		velocity = velocity + (mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass);
	}

	// Away from the centre (lowered by upwardsModifier), weaker with distance, none past the radius.
	public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
		float distance = Vector3.Distance(transform.position, explosionPosition);
		if (distance > explosionRadius) return;
		Vector3 away = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
		AddForce(away * explosionForce * (1 - distance / explosionRadius));
	}

	public void Sleep () { velocity = Vector3.zero; sleeping = true; }
	public void WakeUp () { sleeping = false; }
	public bool IsSleeping () => sleeping;
}

// What the host hands to OnControllerColliderHit: the collider touched and the surface's normal.
public class ControllerColliderHit {
	public Collider collider;
	public Vector3 normal;

	public GameObject gameObject => collider.gameObject;
	public Rigidbody rigidbody => collider.attachedRigidbody;
}

public class Collision {
	public Vector3 relativeVelocity;
}

public struct RaycastHit {
	public Transform transform;
	public Collider collider;
	public float distance;
}

public static class Physics {
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);

	static IEnumerable<Collider> Colliders () => Host.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

	// The nearest collider whose bounds the ray crosses within maxDistance, skipping one that the ray starts inside.
	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = new RaycastHit();
		Vector3 d = direction.normalized;
		foreach (Collider c in Colliders()) {
			Bounds b = c.bounds;
			float near = 0, far = float.MaxValue;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				inside &= origin[i] >= b.min[i] && origin[i] <= b.max[i];
				if (Mathf.Abs(d[i]) < 1e-6f) {
					if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1;
					continue;
				}
				float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (!inside && near <= far && near <= maxDistance && (!hitInfo.collider || near < hitInfo.distance))
				hitInfo = new RaycastHit { transform = c.transform, collider = c, distance = near };
		}
		return hitInfo.collider;
	}

	// The colliders whose bounds come within radius of the position.
	public static Collider[] OverlapSphere (Vector3 position, float radius) => Colliders().Where(c => {
		Bounds b = c.bounds;
		Vector3 nearest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
		return Vector3.Distance(position, nearest) <= radius;
	}).ToArray();
}
}
