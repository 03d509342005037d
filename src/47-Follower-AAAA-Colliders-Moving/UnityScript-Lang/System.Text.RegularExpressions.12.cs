/*
 * Switch that fires its actor through the base action and swaps every child renderer to
 * disabledMat. When reactivate is nonzero, after that many seconds it restores the first
 * renderer's original material on all renderers, fires the actor again and resets.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ActivatorSwitch : ActivatorBase
{
	public float reactivate;

	public AudioClip clip;

	public Material disabledMat;

	private Renderer[] rends;

	private Material enabledMat;

	public override void Start()
	{
		base.Start();
		rends = GetComponentsInChildren<Renderer>();

		if ( rends != null && rends.Length > 0 && rends[0] )
		{
			enabledMat = rends[0].sharedMaterial;
		}
	}

	public override void Reset()
	{
		base.Reset();

		if ( ( animation && animation["return"] ) )
		{
			animation.Play("return");
		}
	}

	public override IEnumerator DoAction()
	{
		// The activated flag, set by the base coroutine, blocks repeated presses until Reset
		// clears it.
		if ( activated )
			return null;

		StartCoroutine_Auto(base.DoAction());

		if ( clip )
		{
			AudioSource.PlayClipAtPoint(clip,transform.position);
		}

		if ( animation && animation["switch"] )
		{
			animation.Play("switch");
		}

		if ( rends != null )
		{
			foreach ( Renderer r in rends )
				r.sharedMaterial = disabledMat;
		}

		// A reactivate of zero leaves the switch used for good.
		if ( reactivate != 0 )
			Invoke("Reactivate",reactivate);

		return UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual void Reactivate()
	{
		if ( rends != null && enabledMat )
		{
			foreach ( Renderer r in rends )
				r.sharedMaterial = enabledMat;
		}

		if ( actor )
		{
			actor.SendMessage("Act");
		}

		Reset();
	}
}
