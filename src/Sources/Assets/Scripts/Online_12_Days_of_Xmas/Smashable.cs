/*
 * Breakable object: Smash, called from Player, Void and others, destroys it and first spills
 * copies of its presents prefabs with an upward burst.
 */
using System;
using UnityEngine;

[Serializable]
public class Smashable : MonoBehaviour
{
	public bool canSmash = true;

	public GameObject[] presents;

	/// <summary>
	/// Guards SpillPresents so the presents spawn at most once per object.
	/// </summary>
	private bool spilled = false;

	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void OnDrawGizmos()
	{
	}

	public virtual void Smash()
	{
		if (canSmash)
		{
			SpillPresents();
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void SpillPresents()
	{
		if (spilled)
		{
			return;
		}
		spilled = true;
		foreach (GameObject present in presents)
		{
			// Empty slots in the presents array are skipped.
			if (!present)
			{
				continue;
			}
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(present, base.transform.position, base.transform.rotation);
			if (copy)
			{
				copy.name = present.name;
				// Copies take the breakable's scale so they match its size.
				copy.transform.localScale = base.transform.localScale;
				foreach (Rigidbody body in copy.GetComponentsInChildren(typeof(Rigidbody)))
				{
					// VelocityChange adds 5 units per second upward plus a random nudge of length
					// under 1, regardless of mass.
					body.AddForce(UnityEngine.Random.insideUnitSphere + Vector3.up * 5f, ForceMode.VelocityChange);
				}
			}
		}
	}
}
