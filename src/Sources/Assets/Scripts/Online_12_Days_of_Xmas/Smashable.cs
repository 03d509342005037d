using System;
using UnityEngine;

[Serializable]
public class Smashable : MonoBehaviour
{
	public bool canSmash = true;

	public GameObject[] presents;

	private bool spilled = false;

	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void OnDrawGizmos()
	{
	}

	public virtual void Smash()
	{
		if (canSmash)
		{
			SpillPresents();
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void SpillPresents()
	{
		if (spilled)
		{
			return;
		}
		spilled = true;
		GameObject[] array = presents;
		int num = array.Length;
		for (int i = 0; i < num; i++)
		{
			GameObject gameObject = array[i];
			if (!gameObject)
			{
				continue;
			}
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, base.transform.position, base.transform.rotation);
			if ((bool)gameObject2)
			{
				gameObject2.name = gameObject.name;
				gameObject2.transform.localScale = base.transform.localScale;
				Component[] componentsInChildren = gameObject2.GetComponentsInChildren(typeof(Rigidbody));
				int i2 = 0;
				Component[] array2 = componentsInChildren;
				int num2 = array2.Length;
				while (i2 < num2)
				{
					((Rigidbody)array2[i2]).AddForce(UnityEngine.Random.insideUnitSphere + Vector3.up * 5f, ForceMode.VelocityChange);
					i2++;
				}
			}
		}
	}
}
