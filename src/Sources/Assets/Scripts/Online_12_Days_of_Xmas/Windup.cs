/*
 * Spins the object about its local X axis at speed degrees per second, starting from its rotation
 * at Awake.
 */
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
		// Using Time.time from the stored rotation gives an angle that does not build up error.
		t.localRotation = q * Quaternion.Euler(speed * Time.time, 0f, 0f);
	}
}
