/*
 * On start, deletes every saved PlayerPrefs key, resetting stored game state.
 */
using UnityEngine;

[System.Serializable]
public class ClearGameStates : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
		PlayerPrefs.DeleteAll();
	}
}
