/*
 * Fall-out volume: anything leaving its trigger is handled by tag, so the player is hurt,
 * breakables are smashed and objects tagged Return go back to their starting pose.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Void : MonoBehaviour
{
	public AudioClip clipFall;

	/// <summary>
	/// Maps each Return-tagged object to an array holding its start position and rotation.
	/// </summary>
	private Hashtable returners;

	public Void()
	{
		returners = new Hashtable();
	}

	public virtual void Awake()
	{
		// The collider is forced to a trigger so OnTriggerExit fires instead of blocking.
		collider.isTrigger = true;
		foreach (GameObject returner in GameObject.FindGameObjectsWithTag("Return"))
		{
			// Only objects tagged Return at Awake are recorded; later ones are never restored.
			returners.Add(returner, new object[2] { returner.transform.position, returner.transform.rotation });
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		Kill(col);
	}

	public virtual void Kill(Collider col)
	{
		if (clipFall)
		{
			AudioSource.PlayClipAtPoint(clipFall, col.transform.position);
		}
		GameObject go = col.gameObject;
		if (go.tag == "Player")
		{
			// A damage of 1 bypasses the player's immunity and, with life at most 1, always kills.
			go.SendMessage("Hurt", 1, SendMessageOptions.DontRequireReceiver);
		}
		else if (go.tag == "Smashable" || go.tag == "Enemy")
		{
			go.SendMessage("Smash", SendMessageOptions.DontRequireReceiver);
		}
		else if (go.tag == "Return" && returners.Contains(go))
		{
			StartCoroutine(RestoreObj(go));
		}
	}

	public virtual IEnumerator RestoreObj(GameObject _go)
	{
		if (_go.rigidbody)
		{
			object[] pose = (object[])returners[_go];
			Rigidbody rigidbody = _go.rigidbody;
			rigidbody.MovePosition((Vector3)pose[0]);
			rigidbody.MoveRotation((Quaternion)pose[1]);
			// Sleeping for one fixed step drops the old velocity before physics resumes.
			rigidbody.Sleep();
			yield return new WaitForSeconds(Time.fixedDeltaTime);
			rigidbody.WakeUp();
		}
		else
		{
			object[] pose = (object[])returners[_go];
			_go.transform.position = (Vector3)pose[0];
			_go.transform.rotation = (Quaternion)pose[1];
		}
	}
}
