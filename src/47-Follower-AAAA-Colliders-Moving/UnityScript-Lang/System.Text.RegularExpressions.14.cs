using UnityEngine;

[System.Serializable]
public class ActorBase : UnityEngine.MonoBehaviour
{
	public bool status = false;

	public virtual void OnDrawGizmos()
	{
		
	}

	public virtual void Act()
	{
		status = !status;
	}
}
