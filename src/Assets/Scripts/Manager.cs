/*
 * Level manager kept as one instance that survives scene loads, passing extra lives from the old
 * copy to the new. Each frame it counts down the timer, refreshes the life bar, the blinking
 * low-life warning, the Bob counter and the time text, and toggles pause on Escape. When the
 * player object goes inactive it waits three seconds, then either respawns at the last checkpoint
 * at the cost of one life or loads GameOver. Other scripts call it to show info text, count
 * rescued Bobs, set checkpoints and grant lives or time.
 */
using UnityEngine;

[System.Serializable]
public class Manager : MonoBehaviour {

	public GUITexture guiLife;
	public GUITexture guiWarning;
	public GUIText guiExtraLifes;
	public GUIText guiTime;
	public GUIText guiBobs;
	public GUIText guiInfo;
	
	public int extraLifes = 3;
	public float time;
	public int bobs;
	
	public AudioClip clipInfo;
	public AudioClip clipWarning;
	public AudioClip clipExtraLife;
	
	public Texture logo;
	
	public Material[] holoMaterials;
	
	private Player player;
	
	private bool loading;
	private int lifeGuiSize;
	
	private Rect logoRect;
	private int bobsRescued;
	
	private Vector3 checkPointPos;
	
	private float iniTime;
	public static Manager instance;
	
	public void Awake () {
		// The newer Manager takes over: it copies extraLifes from the previous instance and
		// destroys that one, so lives carry across levels while the other fields come from the new
		// scene.
		if (instance) {
			extraLifes = instance.extraLifes; // Recover data 
			Destroy(instance.gameObject);
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void OnLevelWasLoaded () {
		// No Manager persists into these scenes, so the next one created starts from its own
		// extraLifes.
		if (Application.loadedLevelName == "GameOver" || Application.loadedLevelName == "Credits") Destroy(gameObject);
	}
	
	public void Start () {
		transform.position = Vector3.zero;
		player = FindObjectOfType(typeof(Player)) as Player;
		
		// The full bar width is recorded once; Update scales it by player.life.
		if (guiLife) lifeGuiSize = (int)guiLife.pixelInset.width;
		if (guiExtraLifes) guiExtraLifes.text = "x"+extraLifes;
		if (guiInfo) guiInfo.gameObject.SetActive(false);
		// The logo is drawn at half size in the bottom-right corner, since GUI coordinates start
		// at the top left.
		if (logo) logoRect = new Rect(Screen.width - logo.width * 0.5f, Screen.height - logo.height * 0.5f, logo.width * 0.5f, logo.height * 0.5f);
		
		// The player's start position is the first checkpoint, and iniTime is the timer value a
		// respawn restores.
		checkPointPos = player.transform.position;
		iniTime = time;
	}
	
	public void OnGUI () {
		if (logo) GUI.DrawTexture(logoRect, logo);
	}
	
	public void Update () {
		// timeScale flips between 1 and 0, pausing and resuming.
		if (Input.GetKeyDown(KeyCode.Escape)) Time.timeScale = 1 - Time.timeScale;
		if (!player.gameObject.activeSelf) {
			Rect inset = guiLife.pixelInset;
			inset.width = 0;
			guiLife.pixelInset = inset;
			// loading makes the respawn or Game Over get scheduled only once per death;
			// ReloadLevel clears it.
			if (!loading) {
				if (audio) audio.Stop();
				loading = true;
				if (extraLifes > 0) Invoke("ReloadLevel", 3);
				else Invoke("LoadGameOver", 3);
			}
		}
		else {
			if (guiLife) {
				Rect inset = guiLife.pixelInset;
				inset.width = lifeGuiSize * Mathf.Clamp01(player.life);
				guiLife.pixelInset = inset;
			}
			if (guiWarning) {
				if (player.life < 0.25f && player.life > 0) {
					// Round(Time.time*2)%2 flips every half second: at 1.1 s it gives 2, so the
					// warning is on, and at 1.4 s it gives 3, so the warning is off.
					bool warning = Mathf.Round(Time.time * 2) % 2 == 0;
					// The warning sound plays only when the icon switches from off to on.
					if (warning && !guiWarning.enabled) AudioSource.PlayClipAtPoint(clipWarning, Vector3.zero);
					guiWarning.enabled = warning;
				}
				else guiWarning.enabled = false;
			}
		}
		if (guiBobs) guiBobs.text = bobsRescued + "/" + bobs;
		time -= Time.deltaTime;
		guiTime.text = Mathf.Max(0, Mathf.Floor(time)).ToString();
		// A pitch of 1 marks normal play, so below 30 seconds the music restarts once at 1.25
		// pitch; ReloadLevel sets it back to 1.
		if (time < 30 && audio.pitch == 1) {
			audio.Play();
			audio.pitch = 1.25f;
		}
		// Once time is below zero, the player is hurt by 1 every frame.
		if (time < 0 && player) player.Hurt(1);
		
		foreach (Material material in holoMaterials) {
			Color color = material.GetColor("_TintColor");
			// Holo materials pulse their alpha between 0.3 and 0.5.
			color.a = 0.4f + Mathf.Sin(Time.time * 5) * 0.1f;
			material.SetColor("_TintColor", color);
		}
	}
	
	public void NotifyBob () {
		bobsRescued++;
	}
	
	public int GetBobs () {
		// The count of Bobs still to rescue.
		return bobs - bobsRescued;
	}
	
	/// <summary>
	/// Respawn: restores the timer, replays the intro and music, returns the player to the
	/// checkpoint, resets player and camera, and uses up one extra life.
	/// </summary>
	public void ReloadLevel () {
		time = iniTime;
		StartCoroutine(LevelIntro.instance.Reset());
		player.transform.position = checkPointPos;
		player.gameObject.SetActive(true);
		player.Reset();
		audio.Play();
		Cam.instance.Reset();
		extraLifes--;
		if (guiExtraLifes) guiExtraLifes.text = "x"+extraLifes;
		loading = false;
		audio.pitch = 1;
	}
	
	public void LoadGameOver () {
		Application.LoadLevel("GameOver");
	}
	
	public void ShowInfo (string text, float hideTime) {
		if (!guiInfo) return;
		// The sound plays only when the text changes, so repeated calls with the same text stay
		// silent.
		if (clipInfo && text != guiInfo.text) AudioSource.PlayClipAtPoint(clipInfo, transform.position);
		guiInfo.text = text;
		guiInfo.gameObject.SetActive(true);
		// CancelInvoke drops the pending HideInfo from earlier calls, so new text stays the full
		// hideTime.
		CancelInvoke();
		Invoke("HideInfo", hideTime);
	}
	
	public void HideInfo () {
		if (guiInfo) guiInfo.gameObject.SetActive(false);
	}
	
	public void SetCheckPoint (Vector3 _pos) {
		checkPointPos = _pos;
	}
	
	public Vector3 GetCheckPoint () {
		return checkPointPos;
	}
	
	public void GiveExtraLife () {
		AudioSource.PlayClipAtPoint(clipExtraLife, Vector3.zero);
		// Extra lives are capped at 99.
		extraLifes = Mathf.Min(extraLifes + 1, 99);
		if (guiExtraLifes) guiExtraLifes.text = "x"+extraLifes;
	}
	
	public void GiveTime (float _recover) {
		time = Mathf.Min(time + _recover, 999);
	}
}
