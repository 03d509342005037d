/*
 * Plays a level-name intro. Reset shows an opaque background and the loaded level's name at x =
 * 1.5, then hides both after five seconds. From half a second after load, Update slides the name
 * left and fades the background. Awake stores itself in the static field and starts Reset.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelIntro : MonoBehaviour {
	public Transform guiLevelName;
	
	public GUITexture guiBackground;
	
	public static LevelIntro instance;
	private float speed;
	
	public void Awake () {
		instance = this;
		StartCoroutine(Reset());
	}
	
	public IEnumerator Reset () { // To be reused when reload level
		guiBackground.gameObject.SetActive(true);
		guiLevelName.gameObject.SetActive(true);
		Color bgColor = guiBackground.color;
		bgColor.a = 1;
		guiBackground.color = bgColor;
		Vector3 namePos = guiLevelName.position;
		namePos.x = 1.5f;
		guiLevelName.position = namePos;
		guiLevelName.guiText.text = Application.loadedLevelName;
		yield return new WaitForSeconds(5);
		guiBackground.gameObject.SetActive(false);
		guiLevelName.gameObject.SetActive(false);
	}
	
	public void Update () {
		if (Time.timeSinceLevelLoad > 0.5f) {
			// The name moves fast at 4 units per second, slows to 0.05 between x 0.6 and 0.5 so it
			// lingers mid-screen, then speeds up again.
			if (guiLevelName.position.x > 0.6f) speed = 4;
			else if (guiLevelName.position.x > 0.5f) speed = 0.05f;
			else speed = 4;
			Vector3 namePos = guiLevelName.position;
			namePos.x -= Time.deltaTime * speed;
			guiLevelName.position = namePos;
			Color bgColor = guiBackground.color;
			// Alpha eases toward the name's x position, so the background dims as the name moves
			// left.
			bgColor.a = Mathf.Lerp(bgColor.a, guiLevelName.position.x, Time.deltaTime * 4);
			guiBackground.color = bgColor;
		}
	}
}
