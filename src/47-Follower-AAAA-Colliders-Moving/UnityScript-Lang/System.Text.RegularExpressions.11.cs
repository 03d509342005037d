/*
 * When this component's object is destroyed, any assigned actor is sent the Act message.
 */
using UnityEngine;

[System.Serializable]
public class ActivatorOnDestroy : ActivatorBase
{
	public virtual void OnDestroy()
	{
		if ( actor )
		{
			actor.SendMessage("Act");
		}
	}
}
