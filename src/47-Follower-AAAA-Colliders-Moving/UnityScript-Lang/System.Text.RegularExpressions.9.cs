/*
 * A pressure plate where non-trigger colliders inside it lower the button and hold it pressed, and
 * Update starts the action whenever the pressed state changes, on press and on release.
 */
using UnityEngine;

[System.Serializable]
public class ActivatorButton : ActivatorBase
{
	public Transform button;

	private bool isPressed;

	private bool wasPressed;

	private float timeUnpress;

	public virtual void Update()
	{
		if ( isPressed != wasPressed )
		{
			StartCoroutine_Auto( DoAction() );
		}

		wasPressed = isPressed;

		// Releases and raises the button once 0.1 seconds pass without contact.
		if ( Time.time > timeUnpress )
		{
			isPressed = false;
			Vector3 localPosition = button.localPosition;
			localPosition.y = 0.3f;
			button.localPosition = localPosition;
		}
	}

	public virtual void OnTriggerStay( Collider _c )
	{
		if ( !_c.isTrigger )
		{
			Vector3 localPosition = button.localPosition;
			localPosition.y = 0.1f;
			button.localPosition = localPosition;
			isPressed = true;
			timeUnpress = Time.time + 0.1f;
		}
	}
}
