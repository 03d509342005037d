/*
 * Title-screen script that loads another level either after timeOut seconds or two seconds after
 * any key is pressed, blinking its GUIText meanwhile; Escape quits instead.
 */
using System;
using UnityEngine;

[Serializable]
public class PressAnyKey : MonoBehaviour
{
	public string nextLevel = string.Empty;

	public float timeOut;

	private bool loading = false;

	public virtual void Start()
	{
		// A zero or negative timeOut disables the automatic load.
		if (!(timeOut <= 0f))
		{
			Invoke("LoadNextLevel", timeOut);
		}
	}

	public virtual void Update()
	{
		if (loading)
		{
			base.guiText.enabled = !base.guiText.enabled;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		else if (Input.anyKeyDown)
		{
			loading = true;
			Invoke("LoadNextLevel", 2f);
			if (audio)
			{
				audio.Play();
			}
		}
	}

	public virtual void LoadNextLevel()
	{
		if (nextLevel != string.Empty)
		{
			Application.LoadLevel(nextLevel);
		}
		else
		{
			// An empty nextLevel loads the following scene in build order.
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
