/// <summary>
/// Destroys its object after time seconds and flips every child renderer's visibility each frame
/// until then, making it blink.
/// </summary>
[System.Serializable]
public class AutoDestroy : UnityEngine.MonoBehaviour
{
	public float time = 2;

	private UnityEngine.Component[] rends = null;

	public virtual void Start ()
	{
		rends = GetComponentsInChildren(typeof(UnityEngine.Renderer));
		UnityEngine.Object.Destroy(gameObject, time);
	}

	public virtual void Update ()
	{
		foreach ( UnityEngine.Renderer r in rends )
			r.enabled = !r.enabled;
	}
}
