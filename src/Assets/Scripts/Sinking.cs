/*
 * Platform that shakes sideways for one second after DoAction, then sinks faster the deeper it
 * goes and is destroyed one second later; calls while it is shaking or sinking are ignored.
 */
using UnityEngine;

[System.Serializable]
public class Sinking : MonoBehaviour {

	private bool shaking = false;
	private bool sinking;
	private Vector3 origin;
	
	public void Start () { 
		origin = transform.position;
	}
		
	public void FixedUpdate () {
		if (shaking) transform.position = origin + Vector3.right * Mathf.Sin(Time.time*50) * 0.1f;
		else if (sinking) {
			Vector3 pos = transform.position;
			// Each step it drops 0.1 plus depth times deltaTime times 5: at depth 1 with a 0.02 s
			// step, that is 0.1 + 0.1 = 0.2.
			pos.y = transform.position.y - ( 0.1f + (origin.y - transform.position.y) * Time.deltaTime* 5);
			transform.position = pos;
		}
	}

	public void DoAction () {
		if (shaking || sinking) return;
		shaking = true;
		Invoke("Sink", 1);
	}

	public void Sink () {
		shaking = false;
		// It snaps back to origin so sinking starts without the last shake offset.
		transform.position = origin;
		sinking = true;
		Destroy(gameObject, 1);
	}

	public void OnDrawGizmos () {
		if (collider) {
			Gizmos.color = new Color(1, 1, 1, 0.75f);
			// center and size are read by reflection because the base Collider type does not
			// expose them; the editor draws a translucent cube of that box.
			Vector3 center = (Vector3)collider.GetType().GetProperty("center").GetValue(collider, null);
			Vector3 size = (Vector3)collider.GetType().GetProperty("size").GetValue(collider, null);
			Gizmos.DrawCube(transform.position + center, size);
		}
	}
}
