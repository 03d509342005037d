/*
 * Base component whose Act flips the status flag, while the other hooks are empty and GetPosDiff
 * returns zero, for subclasses to override.
 */
using UnityEngine;

[System.Serializable]
public class ActorBase : UnityEngine.MonoBehaviour
{
	public bool status = false;

	public virtual void Awake()
	{
		
	}

	public virtual void Update()
	{
		
	}

	public virtual void FixedUpdate()
	{
		
	}

	public virtual void OnDrawGizmos()
	{
		
	}

	public virtual void Act()
	{
		status = !status;
	}

	public virtual Vector3 GetPosDiff()
	{
		return Vector3.zero;
	}

	public virtual void Main()
	{
		
	}
}
