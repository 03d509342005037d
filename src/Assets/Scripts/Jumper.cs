/*
 * Gives its rigidbody an impulse along dir at random intervals of approxTiming plus or minus 1.5
 * seconds, with each Jump scheduling the next; the default 4.5 gives 3 to 6 s.
 */
using UnityEngine;

[System.Serializable]
public class Jumper : MonoBehaviour {

	public Vector3 dir = Vector3.up;
	public float force = 5;
	public float approxTiming = 4.5f;
	
	public void Start () {
		Invoke("Jump", Random.Range(approxTiming - 1.5f, approxTiming + 1.5f) );
	}
	
	public void Jump () {
		rigidbody.AddForce(dir.normalized * force, ForceMode.Impulse);
		Invoke("Jump", Random.Range(approxTiming - 1.5f, approxTiming + 1.5f));
	}
}
