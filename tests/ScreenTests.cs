/*
 * Drives the screen, sound and editor scripts through the Scene host and checks what they leave
 * behind: loaded levels, GUI text, played clips, angles, player prefs, destroyed objects and
 * recorded gizmo calls. Each test builds objects with Add, sets inputs or fields, then advances
 * time with Host.Frame or Host.Run before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title and credits screens, the sounds and ornaments, TestCrypt and the editor gizmos.
public class ScreenTests : Scene {
	[Fact]
	public void PressAnyKeyPlaysBlinksAndLoadsTheNextLevelOrQuitsOnEscape () {
		PressAnyKey title = Add("Title", 0, 0, typeof(GUIText), typeof(AudioSource)).AddComponent<PressAnyKey>();
		Input.SetKey(KeyCode.Space, true);
		Host.Frame();
		// A held key starts the audio on the first frame, and the text then toggles its enabled
		// state on each following frame.
		Assert.True(title.audio.isPlaying);
		bool shown = title.guiText.enabled;
		Host.Frame();
		Assert.NotEqual(shown, title.guiText.enabled);
		Host.Run(2);
		Assert.Equal("Level2", Application.loadedLevelName);
		// With timeOut set to 1, this title loads Credits one second after Escape sets
		// Application.quit.
		Add("Title", 0, 0, typeof(GUIText), typeof(PressAnyKey)).GetComponent<PressAnyKey>().timeOut = 1;
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Assert.True(Application.quit);
		Host.Run(1);
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsNameTheStudentRiseAndGoToTheFirstLevelOnAKeyOrInTime () {
		Application.builders["Credits"] = () => {
			Add("Credits", 0, 0, typeof(GUIText)).guiText.text = "Made by [Student]";
			Example.objects["Credits"].AddComponent<Credits>().studentName = "Ann";
		};
		Application.LoadLevel("Credits");
		Input.SetKey(KeyCode.Space, true);
		Host.Run(1);
		// After one second, [Student] in the text has become the studentName and the text has
		// risen to y = 0.1, yet the level is still Credits.
		Assert.Equal("Made by Ann", Example.objects["Credits"].guiText.text);
		Assert.Equal(0.1f, Example.objects["Credits"].transform.position.y, 3);
		Assert.Equal("Credits", Application.loadedLevelName);
		Host.Run(0.1f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Input.SetKey(KeyCode.Space, false);
		Application.LoadLevel("Credits");
		// With no key held, Credits still moves to Level1 once 40.1 s have passed.
		Host.Run(40.1f);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void ClearGameStatesEmptiesThePrefsAndAutoDestroyBlinksAndGoes () {
		PlayerPrefs.SetInt("level", 2);
		GameObject flash = Add("Flash", 0, 0, typeof(Renderer), typeof(ClearGameStates));
		Renderer child = Example.Child<Renderer>(flash, "Spark");
		flash.AddComponent<AutoDestroy>().time = 0.5f;
		Host.Frame();
		Assert.False(PlayerPrefs.HasKey("level"));
		// The first frame deletes the saved level and hides both the object's renderer and its
		// child's, and the second frame shows them again.
		Assert.False(flash.renderer.enabled || child.enabled);
		Host.Frame();
		Assert.True(flash.renderer.enabled && child.enabled);
		Host.Run(0.5f);
		// Destroyed Unity objects compare false, so both the object and its child are gone after
		// 0.5 s.
		Assert.False(flash || child);
	}

	[Fact]
	public void HitRepeatSoundAndWindupPlayAndTurn () {
		Level1();
		GameObject bell = Add("Bell", 0, 5, typeof(Hit), typeof(RepeatSound), typeof(Windup));
		AudioClip hit = bell.GetComponent<Hit>().clipHit = new AudioClip(), ring = bell.GetComponent<RepeatSound>().clip = new AudioClip();
		bell.GetComponent<Windup>().speed = 10;
		bell.transform.rotation = Quaternion.Euler(0, 90, 0);
		bell.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(3, 4, 0) });
		// A relative velocity of (3, 4, 0), so a speed of 5, plays the hit clip once at the bell's
		// position with volume 0.5.
		Assert.Equal((hit, new Vector3(0, 0, 5), 0.5f), AudioSource.played.Single());
		Host.Run(4.1f);
		// At speed 10 the windup's x angle is ten times the time up to the previous 0.02 s step,
		// and the y angle of 90 is kept.
		Assert.Equal(new Vector3(10 * (Time.time - 0.02f), 90, 0).ToString(), bell.transform.eulerAngles.ToString());
		Assert.InRange(Plays(ring), 1, 2);
		int rings = Plays(ring);
		P.transform.position = new Vector3(0, 0, -5.1f);
		// With the player just over 10 units from the bell, eight more seconds bring no further
		// ring.
		Host.Run(8);
		Assert.Equal(rings, Plays(ring));
	}

	[Fact]
	public void TestCryptXorsWithTheRepeatedKeyBothWays () {
		TestCrypt crypt = Add("Crypt", 0, 0).AddComponent<TestCrypt>();
		Host.Frame();
		// Each encrypted character is the original character XOR the key character at the same
		// index.
		Assert.Equal((char)('T' ^ 'l') + "" + (char)('e' ^ 'a'), crypt.encrypted.Substring(0, 2));
		Assert.Equal('\0', crypt.encrypted[20]);
		Assert.Equal(crypt.original, crypt.decrypted);
		Assert.Equal("hello", crypt.Decrypt(crypt.Encrypt("hello", "k3y"), "k3y"));
	}

	[Fact]
	public void TheEditorDrawsGizmosWhereTheyHaveWhatTheyShow () {
		Application.isPlaying = false;
		GameObject target = Add("Target", 10, 0);
		Add("Lever", 0, 0).AddComponent<ActivatorBase>().actor = target;
		Add("NoActor", 0, 0).AddComponent<ActivatorBase>();
		Add("Platform", 0, 2, typeof(BoxCollider)).AddComponent<ActorMoving>().dir = Vector3.right;
		Add("Sinking", 0, 4, typeof(BoxCollider), typeof(Sinking));
		Add("NoCollider", 0, 4, typeof(Sinking));
		Add("Tele", 0, 6).AddComponent<Teleporter>().destination = Add("Far", 5, 6, typeof(Teleporter)).GetComponent<Teleporter>();
		Add("Follower", 0, 8, typeof(BoxCollider)).AddComponent<Follower>().sightAngle = 90;
		Add("Exploder", 0, 10).AddComponent<Exploder>();
		Host.DrawGizmos();
		// Objects lacking an actor or a collider draw nothing, and a sight angle of 90 gives rays
		// of length 5 at 45 degrees to either side, which is 5 × 0.707 ≈ 3.5 on each axis.
		Assert.Equal(new[] {
			"Line (0.0, 0.0, 0.0) (10.0, 0.0, 0.0)",
			"Line (-1.0, 0.0, 2.0) (1.0, 0.0, 2.0)", "WireCube (-1.0, 0.0, 2.0) (1.0, 1.0, 1.0)", "WireCube (1.0, 0.0, 2.0) (1.0, 1.0, 1.0)",
			"Cube (0.0, 0.0, 4.0) (1.0, 1.0, 1.0)",
			"Line (0.0, 0.0, 6.0) (5.0, 0.0, 6.0)",
			"Ray (0.0, 0.0, 8.0) (3.5, 0.0, 3.5)", "Ray (0.0, 0.0, 8.0) (-3.5, 0.0, 3.5)", "Ray (0.0, 0.0, 8.0) (0.0, 0.0, 5.0)",
			"WireSphere (0.0, 0.0, 10.0) (5.0, 5.0, 5.0)" }, Gizmos.drawn.Select(d => d.what + " " + d.a + " " + d.b));
		Gizmos.drawn.Clear();
		Application.isPlaying = true;
		Example.objects["Platform"].GetComponent<ActorMoving>().OnDrawGizmos();
		Assert.Empty(Gizmos.drawn);
	}
}
