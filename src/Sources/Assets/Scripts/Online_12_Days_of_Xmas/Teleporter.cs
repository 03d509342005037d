/*
 * Paired teleport pads: when the player enters one, it is moved to the matching spot on the
 * destination pad and frozen for two seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Teleporter : MonoBehaviour
{
	public Teleporter destination;

	public virtual IEnumerator OnTriggerEnter(Collider col)
	{
		if (enabled && destination && col == Player.instance.collider)
		{
			if (audio)
			{
				audio.Play();
			}
			// Disabling the destination for 1.5 s stops the arrival from sending the player
			// straight back.
			StartCoroutine(destination.TempDisable());
			// Reads the collider's center property at run time so the offset is measured from the
			// collider's middle.
			Vector3 center = (Vector3)UnityRuntimeServices.GetProperty(col, "center");
			Vector3 localPos = transform.InverseTransformPoint(col.transform.position + center);
			// Keeps the player's position relative to this pad, carried over to the destination
			// pad.
			col.transform.position = destination.transform.TransformPoint(localPos) - center;
			Player.instance.enabled = false;
			Player.instance.animation.Stop();
			yield return new WaitForSeconds(2f);
			Player.instance.enabled = true;
			Player.instance.animation.Play();
		}
	}

	public virtual void OnDrawGizmos()
	{
		if (destination)
		{
			Gizmos.color = new Color(0f, 0.75f, 1f, 0.3f);
			Gizmos.DrawLine(base.transform.position, destination.transform.position);
		}
	}

	public virtual IEnumerator TempDisable()
	{
		enabled = false;
		yield return new WaitForSeconds(1.5f);
		enabled = true;
	}
}
