using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Void : MonoBehaviour
{
	public AudioClip clipFall;

	private Hashtable returners;

	public Void()
	{
		returners = new Hashtable();
	}

	public virtual void Awake()
	{
		collider.isTrigger = true;
		GameObject[] array = GameObject.FindGameObjectsWithTag("Return");
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			GameObject gameObject = array[i];
			Vector3 position = array[i].transform.position;
			object value = gameObject;
			object[] item = new object[2] { position, array[i].transform.rotation };
			returners.Add(value, item);
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		Kill(col);
	}

	public virtual void Kill(Collider col)
	{
		if ((bool)clipFall)
		{
			AudioSource.PlayClipAtPoint(clipFall, col.transform.position);
		}
		GameObject gameObject = col.gameObject;
		if (gameObject.tag == "Player")
		{
			gameObject.SendMessage("Hurt", 1, SendMessageOptions.DontRequireReceiver);
		}
		else if (gameObject.tag == "Smashable" || gameObject.tag == "Enemy")
		{
			gameObject.SendMessage("Smash", SendMessageOptions.DontRequireReceiver);
		}
		else if (gameObject.tag == "Return" && returners.Contains(gameObject))
		{
			StartCoroutine(RestoreObj(gameObject));
		}
	}

	public virtual IEnumerator RestoreObj(GameObject _go)
	{
		if ((bool)_go.rigidbody)
		{
			object[] obj = (object[])returners[_go];
			Vector3 targetValue = (Vector3)obj[0];
			Quaternion targetValue2 = (Quaternion)obj[1];
			Rigidbody rigidbody = _go.rigidbody;
			rigidbody.MovePosition(targetValue);
			rigidbody.MoveRotation(targetValue2);
			rigidbody.Sleep();
			yield return new WaitForSeconds(Time.fixedDeltaTime);
			rigidbody.WakeUp();
		}
		else
		{
			object[] obj2 = (object[])returners[_go];
			_go.transform.position = (Vector3)obj2[0];
			_go.transform.rotation = (Quaternion)obj2[1];
		}
	}
}
