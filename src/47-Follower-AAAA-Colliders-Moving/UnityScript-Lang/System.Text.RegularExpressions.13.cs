/*
 * Starts the inherited action when the chosen object, or any collider if none is chosen, enters
 * the trigger, then may destroy this object.
 */
using System.Collections;

[System.Serializable]
public class ActivatorTrigger : ActivatorBase
{
	public UnityEngine.GameObject whoCanTrigger;

	public bool destroyOnUse = true;

	public virtual void OnTriggerEnter( UnityEngine.Collider col )
	{
		if ( !whoCanTrigger || whoCanTrigger == col.gameObject )
		{
			StartCoroutine_Auto(DoAction());
		}
	}

	public override IEnumerator DoAction()
	{
		base.StartCoroutine_Auto(base.DoAction());

		if ( destroyOnUse )
		{
			UnityEngine.Object.Destroy(gameObject);
		}

		// Nothing is yielded.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
}
