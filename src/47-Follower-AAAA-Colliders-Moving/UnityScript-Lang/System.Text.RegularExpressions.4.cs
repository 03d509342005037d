/*
 * Credits scroll that puts studentName in place of the [Student] placeholder and drifts upward. It
 * loads the next level after time seconds, or on any key once the first second has passed, and
 * wraps to level 0 after the last level.
 */
using UnityEngine;

[System.Serializable]
public class Credits : UnityEngine.MonoBehaviour
{
	public string studentName;

	public float time = 40;

	public virtual void Start()
	{
		Invoke("LoadNextLevel",time);
		guiText.text = guiText.text.Replace("[Student]",studentName);
	}

	public virtual void Update()
	{
		transform.position = new Vector3(transform.position.x,transform.position.y + Time.deltaTime * 0.1f,transform.position.z);

		if ( Time.timeSinceLevelLoad > 1 && Input.anyKey )
		{
			LoadNextLevel();
		}
	}

	public virtual void LoadNextLevel()
	{
		Application.LoadLevel((Application.loadedLevel + 1) % Application.levelCount);
	}
}
