/*
 * Base class for triggers. DoAction sets activated, waits half of delay, points the camera at
 * actor if showChangeToPlayer is set, waits the other half, then sends Act to actor. Start must
 * run before DoAction so that cam is set.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ActivatorBase : UnityEngine.MonoBehaviour
{
	public GameObject actor;

	public float delay = 1;

	public bool showChangeToPlayer = true;

	private Cam cam;

	protected bool activated;

	public virtual void Start()
	{
		cam = Cam.instance;
	}

	public virtual void Reset()
	{
		activated = false;
	}

	public virtual void OnDrawGizmos()
	{
		if ( actor )
		{
			Gizmos.color = new Color(0,1,0,0.6f);
			Gizmos.DrawLine(transform.position,actor.transform.position);
		}
	}

	public virtual IEnumerator DoAction()
	{
		activated = true;
		yield return new WaitForSeconds(delay * 0.5f);

		if ( actor && showChangeToPlayer )
		{
			cam.SetTempTarget(actor.transform);
		}

		yield return new WaitForSeconds(delay * 0.5f);

		if ( actor )
		{
			actor.SendMessage("Act");
		}
	}
}
