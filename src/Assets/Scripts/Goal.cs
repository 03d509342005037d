/*
 * Level exit: while Bobs remain it tells the player so; otherwise it congratulates once, swaps its
 * material, plays its own sound over the stopped music, removes all enemies, disables the Manager
 * and loads the next level three seconds later.
 */
using UnityEngine;

[System.Serializable]
public class Goal : MonoBehaviour {
	
	public string bobsLeftInfo = "There are Bobs to be rescued!";
	public string congratsInfo = "Congratulations!";
	public Material matReached;

	private bool reached;
	private Manager mgr;
	
	public void Start () { // Level manager instance
		mgr = Manager.instance;
	}
	
	public void DoAction () {
		// The else belongs to the inner if, and reached makes later calls do nothing.
		if (!reached)
			if (mgr && mgr.GetBobs() > 0) mgr.ShowInfo(bobsLeftInfo, 2);
			else {
				reached = true;
				mgr.ShowInfo(congratsInfo, 2);
				renderer.material = matReached;
				if (audio) {
					if (mgr && mgr.audio) mgr.audio.Stop();
					audio.Play();
				}
				GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
				foreach (GameObject enemy in enemies) Destroy(enemy);
				mgr.enabled = false;
				Invoke("LoadNextLevel", 3);
			}
	}
	
	public void DisableProta () {
		Player.instance.enabled = false;
	}

	public void LoadNextLevel () {
		// The modulo wraps past the last scene to scene 0: with 5 scenes and scene 4 loaded, it
		// loads scene 0.
		Application.LoadLevel( (Application.loadedLevel + 1) % Application.levelCount );
	}	
}
