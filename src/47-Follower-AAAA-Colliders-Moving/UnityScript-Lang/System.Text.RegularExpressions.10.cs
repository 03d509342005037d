/*
 * Keyhole trigger that fires only once the bag holds requiredItem. On success it disables itself,
 * plays its sound and animation, and hands over to the base class's delayed action.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ActivatorKeyHole : ActivatorBase
{
	public string requiredItem = string.Empty;

	public AudioClip clip;

	public override void Start()
	{
		base.Start();
	}

	public override IEnumerator DoAction()
	{
		if ( enabled && Bag.instance && Bag.instance.GetItem(requiredItem) )
		{
			enabled = false;

			if ( clip )
			{
				AudioSource.PlayClipAtPoint(clip,transform.position);
			}

			if ( animation && animation["activate"] )
			{
				animation.Play("activate");
			}

			// The base coroutine runs on its own. This method returns an empty enumerator, or null
			// when the check fails.
			StartCoroutine_Auto(base.DoAction());
			return UnityRuntimeServices.EmptyEnumerator;
		}
		else
		{
			return null;
		}
	}
}
