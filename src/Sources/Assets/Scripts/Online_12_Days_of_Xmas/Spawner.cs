/*
 * Keeps up to maxCount live instances of a prefab, creating at most one per interval at this
 * position.
 */
using System;
using UnityEngine;

[Serializable]
public class Spawner : MonoBehaviour
{
	public GameObject prefab;

	public float interval;

	public int maxCount;

	private GameObject[] spawns;

	public Spawner()
	{
		maxCount = 1;
	}

	public virtual void Start()
	{
		spawns = new GameObject[maxCount];
		// The 0.1 s floor stops a zero interval from spawning every frame.
		interval = Mathf.Max(0.1f, interval);
		Invoke("Spawn", interval);
	}

	public virtual void Spawn()
	{
		for (int i = 0; i < spawns.Length; i++)
		{
			// A destroyed instance compares as false here, so its slot gets refilled.
			if (!spawns[i])
			{
				spawns[i] = (GameObject)UnityEngine.Object.Instantiate(prefab, base.transform.position, Quaternion.identity);
				break;
			}
		}
		Invoke("Spawn", interval);
	}
}
