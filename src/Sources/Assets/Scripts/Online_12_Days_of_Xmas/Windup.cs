using System;
using UnityEngine;

[Serializable]
public class Windup : MonoBehaviour
{
	public float speed;

	private Transform t;

	private Quaternion q;

	public Windup()
	{
		speed = 1f;
	}

	public virtual void Awake()
	{
		t = transform;
		q = t.localRotation;
	}

	public virtual void LateUpdate()
	{
		Transform transform = t;
		float num = speed;
		float time = Time.time;
		float x = num * time;
		Quaternion rhs = Quaternion.Euler(x, 0f, 0f);
		transform.localRotation = q * rhs;
	}
}
