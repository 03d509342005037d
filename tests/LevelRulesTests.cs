/*
 * Tests for the level rules run through the Manager, the player, the Bag and the level intro: HUD
 * text, timer, music, warning, info messages, deaths, level loading and pick-ups. Each test starts
 * Level1, sometimes with an Application.builders entry that changes the build, then steps time and
 * reads the manager's GUI elements and fields. The Info and Plays helpers give the message shown
 * and a clip's play count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The level's rules: HUD and timer, death and respawn, the Bag and the pick-ups, the goal, info panels and the level intro.
public class LevelRulesTests : Scene {
	[Fact]
	public void HudShowsLivesLifeBobsAndWholeSecondsAndEscapePausesTheTimer () {
		Level1();
		// A new level shows 3 extra lives, 0 of 1 Bobs and 99 whole seconds.
		Assert.Equal("x3", Mgr.guiExtraLifes.text);
		Assert.Equal("0/1", Mgr.guiBobs.text);
		Assert.Equal("99", Mgr.guiTime.text);
		P.life = 0.5f;
		Host.Frame();
		// The life bar width follows life: 0.5 gives 100.
		Assert.Equal(100, Mgr.guiLife.pixelInset.width);
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, false);
		float time = Mgr.time;
		Host.Run(1);
		Assert.Equal(time, Mgr.time);
		Input.SetKey(KeyCode.Escape, true);
		Host.Run(1);
		// Escape works as a toggle. The first press pauses, and a second press, held for the whole
		// second, resumes once rather than toggling every frame, so the timer then drops by 1.
		Assert.Equal(time - 1, Mgr.time, 2);
	}

	[Fact]
	public void UnderThirtySecondsTheMusicSpeedsUpAndAtZeroThePlayerDies () {
		Level1();
		Mgr.time = 30.01f;
		Host.Frame();
		Assert.True(Mgr.audio.isPlaying);
		// Crossing under 30 seconds, the music plays at pitch 1.25.
		Assert.Equal(1.25f, Mgr.audio.pitch);
		Mgr.time = 0.01f;
		Host.Run(0.1f);
		// At zero the timer reads 0 and the player dies and is deactivated.
		Assert.Equal("0", Mgr.guiTime.text);
		Assert.Equal(0, P.life);
		Assert.False(P.gameObject.activeSelf);
	}

	[Fact]
	public void TheWarningBlinksWithItsClipOnlyWhileLifeIsUnderAQuarter () {
		Level1();
		GUITexture warning = Mgr.guiWarning = Example.Child<GUITexture>(Mgr.gameObject, "Warning");
		Mgr.clipWarning = new AudioClip();
		HashSet<bool> shown = new HashSet<bool>();
		foreach (float life in new[] { 1, 0.25f, 0 }) {
			P.life = life;
			for (int i = 0; i < 60; i++) {
				Host.Frame();
				shown.Add(warning.enabled);
			}
		}
		// At life 1, exactly 0.25 and 0, the warning never shows in 60 frames each.
		Assert.Equal(new[] { false }, shown);
		P.life = 0.2f;
		for (int i = 0; i < 60; i++) {
			Host.Frame();
			shown.Add(warning.enabled);
		}
		// At 0.2 it both shows and hides within 60 frames, and the clip plays twice.
		Assert.Equal(2, shown.Count);
		Assert.Equal(2, Plays(Mgr.clipWarning));
	}

	[Fact]
	public void InfoShowsForItsTimeAndLivesAndTimeAreGivenUpToTheirCaps () {
		Level1();
		Mgr.clipInfo = new AudioClip();
		Mgr.clipExtraLife = new AudioClip();
		Mgr.ShowInfo("Hello", 1);
		Mgr.ShowInfo("Hello", 1);
		// Repeating the same message does not replay the info clip. The message lasts its 1 s.
		Assert.Equal(1, Plays(Mgr.clipInfo));
		Host.Run(0.9f);
		Assert.Equal("Hello", Info);
		Host.Run(0.2f);
		Assert.Null(Info);
		Mgr.GiveExtraLife();
		Assert.Equal("x4", Mgr.guiExtraLifes.text);
		Assert.Equal(1, Plays(Mgr.clipExtraLife));
		Mgr.extraLifes = 99;
		Mgr.GiveExtraLife();
		Assert.Equal("x99", Mgr.guiExtraLifes.text);
		Mgr.time = 50;
		Mgr.GiveTime(60);
		// Time is capped at 999: 50 + 60 gives 110, and 110 + 2000 gives 999. Extra lives stop at
		// 99.
		Assert.Equal(110, Mgr.time);
		Mgr.GiveTime(2000);
		Assert.Equal(999, Mgr.time);
	}

	[Fact]
	public void HoloMaterialsPulseAndTheLogoIsDrawnAtHalfSizeInTheCorner () {
		Application.builders["Level1"] = () => {
			Example.BuildLevel1();
			Manager mgr = Example.objects["Manager"].GetComponent<Manager>();
			mgr.logo = new Texture { width = 200, height = 100 };
			mgr.holoMaterials = new[] { new Material() };
		};
		Level1();
		HashSet<float> alphas = new HashSet<float>();
		for (int i = 0; i < 10; i++, Host.Frame()) alphas.Add(Mgr.holoMaterials[0].GetColor("_TintColor").a);
		// The alpha differs on every one of 10 frames and stays within 0.3 to 0.5.
		Assert.Equal(10, alphas.Count);
		Assert.All(alphas, a => Assert.InRange(a, 0.3f, 0.5f));
		// Half of the 200 by 100 logo gives the 100 by 50 size checked.
		Assert.Equal(new Rect(924, 718, 100, 50), GUI.drawn[0].position);
		Assert.Same(Mgr.logo, GUI.drawn[0].image);
	}

	[Fact]
	public void DeathWithLivesLeftRespawnsAtTheCheckpointThreeSecondsLater () {
		Level1();
		Mgr.audio.Play();
		Vector3 start = P.transform.position;
		// Two deaths, one at the start point and one at a set checkpoint, take the lives from 3 to
		// 1.
		foreach (Vector3 checkPoint in new[] { start, new Vector3(3, 1, 0) }) {
			Mgr.SetCheckPoint(checkPoint);
			P.transform.position = new Vector3(5, 0, 5);
			P.Hurt(1);
			Host.Run(0.1f);
			Assert.Equal(0, Mgr.guiLife.pixelInset.width);
			Assert.False(Mgr.audio.isPlaying);
			// Three seconds after death the player is back at the checkpoint with full life and
			// input. The timer is about 100, the intro shows again, the camera sits 7 to 8 behind,
			// and the music plays at pitch 1.
			Host.Run(3);
			Assert.True(P.gameObject.activeSelf && P.hasInput && P.life == 1);
			Assert.Equal(checkPoint, P.transform.position);
			Assert.InRange(Mgr.time, 99.5f, 100);
			Assert.True(LevelIntro.instance.guiBackground.gameObject.activeSelf);
			Assert.InRange(LevelIntro.instance.guiLevelName.position.x, 1, 1.5f);
			Assert.InRange(Cam.instance.transform.position.z, checkPoint.z - 8, checkPoint.z - 7);
			Assert.True(Mgr.audio.isPlaying);
			Assert.Equal(1, Mgr.audio.pitch);
		}
		Assert.Equal("x1", Mgr.guiExtraLifes.text);
	}

	[Fact]
	public void DeathWithNoLivesLeftLoadsGameOverWhereTheManagerDestroysItself () {
		// GameOver is added to the level list so it can be loaded.
		Application.levels.Add("GameOver");
		Level1();
		Mgr.extraLifes = 0;
		P.Hurt(1);
		Host.Run(2.9f);
		Assert.Equal("Level1", Application.loadedLevelName);
		// With no lives left, GameOver loads between 2.9 s and 3.1 s after death, and the manager
		// is gone.
		Host.Run(0.2f);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Assert.False(Mgr);
	}

	[Fact]
	public void TheNextLevelsManagerTakesTheLivesAndCreditsEndsIt () {
		// Level2 is built like Level1, so the new manager's HUD can show the 5 lives it took over.
		Application.builders["Level2"] = Example.BuildLevel1;
		Level1();
		Manager old = Mgr;
		old.extraLifes = 5;
		Application.LoadLevel(1);
		Host.Frame();
		Assert.False(old);
		Assert.Equal("x5", Mgr.guiExtraLifes.text);
		Application.LoadLevel("Credits");
		Host.Frame();
		Assert.False(Mgr);
	}

	[Fact]
	public void AnItemWakesAsATriggerFloatsAndIsPickedUpIntoTheBag () {
		Level1();
		GameObject key = Example.objects["Key"];
		// The key starts with its collider off and enabled by 0.5 s.
		Assert.False(key.collider.enabled);
		Assert.True(key.rigidbody.isKinematic && key.collider.isTrigger);
		Host.Run(0.5f);
		Assert.True(key.collider.enabled);
		// It turns 180 degrees per second and bobs at 0.5 + 0.1·sin(4t).
		Assert.Equal(180 * (Time.time - 0.02f) % 360, key.transform.eulerAngles.y, 1);
		Assert.Equal(0.5f + Mathf.Sin((Time.time - 0.02f) * 4) * 0.1f, key.transform.position.y, 4);
		Item crate = Add("Crate", 0, 9, typeof(BoxCollider)).AddComponent<Item>();
		crate.floating = false;
		Host.Frame();
		// A non-floating item turns to face -z on its first frame.
		Assert.Equal(-1, crate.transform.forward.z, 4);
		Bag.instance.clipGet = new AudioClip();
		Example.Enter("Key");
		Host.Frame();
		Assert.False(key);
		Assert.Equal("Got item: Key", Info);
		Assert.Equal(1, Plays(Bag.instance.clipGet));
		crate.gameObject.SendMessage("OnTriggerEnter", Example.objects["Bob"].collider);
		Host.Frame();
		// A body that is not the player does not pick the item up.
		Assert.True(crate);
	}

	[Fact]
	public void ABobIsCountedNotKeptAndGetItemUsesOnlyWhatIsHeld () {
		Level1();
		Bag bag = Bag.instance;
		bag.clipGet = new AudioClip();
		bag.clipGetBob = new AudioClip();
		bag.clipUse = new AudioClip();
		Example.Enter("Bob");
		Assert.Equal("Bob rescued!", Info);
		Assert.Equal(0, Mgr.GetBobs());
		Assert.Equal(1, Plays(bag.clipGetBob));
		// A rescued Bob is not kept, so asking for it fails and names it.
		Assert.False(bag.GetItem("Bob"));
		Assert.Equal("Required item: Bob", Info);
		bag.AddItem("Key", true);
		bag.AddItem("Bob", true);
		Assert.Equal("Required item: Bob", Info);
		// Added with true, neither item changes the shown message, and the Bob adds no Bob clip
		// play, yet it still lowers GetBobs to -1.
		Assert.Equal(-1, Mgr.GetBobs());
		Assert.Equal(1, Plays(bag.clipGetBob));
		Assert.Equal(1, Plays(bag.clipGet));
		Assert.True(bag.GetItem("Key"));
		Assert.Equal("Used item: Key", Info);
		Assert.Equal(1, Plays(bag.clipUse));
		Mgr.HideInfo();
		// An empty name succeeds without a message.
		Assert.True(bag.GetItem(""));
		Assert.Null(Info);
	}

	[Fact]
	public void PickUpsGiveJumpAndSpeedALifeHealthAndTime () {
		Level1();
		foreach (System.Type type in new[] { typeof(ItemBoots), typeof(ItemExtraLife), typeof(ItemHealth), typeof(ItemTime) })
			Add(type.Name, 0, 9, typeof(BoxCollider), type);
		ItemBoots boots = Example.objects["ItemBoots"].GetComponent<ItemBoots>();
		boots.newJumpForce = 12;
		boots.newSpeed = 8;
		// Waits past 0.5 s, the time by which the key test finds an item's collider enabled.
		Host.Run(0.6f);
		P.life = 0.5f;
		float time = Mgr.time;
		foreach (string name in new[] { "ItemBoots", "ItemExtraLife", "ItemHealth", "ItemTime" }) Example.Enter(name);
		Host.Frame();
		Assert.Equal(new[] { 12f, 8 }, new[] { P.jumpForce, P.speed });
		Assert.Equal(4, Mgr.extraLifes);
		Assert.Equal(0.7f, P.life, 4);
		// Health adds 0.2 to the 0.5 life. Time adds 60, less the 0.02 s frame that has run since.
		Assert.Equal(time + 60 - 0.02f, Mgr.time, 3);
		Assert.False(Example.objects["ItemTime"]);
	}

	[Fact]
	public void ReachingTheGoalCongratulatesStopsTheLevelAndLoadsTheNextOnce () {
		// Removes the list's second and third entries.
		Application.levels.RemoveRange(1, 2);
		Level1();
		GameObject goal = Example.objects["Goal"];
		goal.AddComponent<AudioSource>();
		GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
		Mgr.NotifyBob();
		Mgr.audio.Play();
		Example.Touch("Goal");
		Host.Frame();
		Assert.Equal("Congratulations!", Info);
		Assert.Equal("Reached", goal.renderer.material.name);
		Assert.False(Mgr.audio.isPlaying);
		Assert.True(goal.audio.isPlaying);
		// Reaching the goal also destroys the object tagged Enemy.
		Assert.False(enemy);
		float time = Mgr.time;
		goal.renderer.material = null;
		Example.Touch("Goal");
		Host.Run(2.9f);
		Assert.Null(goal.renderer.material);
		// A second touch changes nothing: the material stays null and the paused timer stays put.
		Assert.Equal(time, Mgr.time);
		Host.Run(0.2f);
		Assert.False(goal);
		// After 3.1 s a new scene replaces the goal with a fresh Goal.
		Assert.True(Example.objects["Goal"]);
	}

	[Fact]
	public void AnInfoPanelTouchedShowsItsTextForTwoSeconds () {
		Level1();
		Add("Panel", 0, 3, typeof(BoxCollider), typeof(InfoPanel));
		Example.Touch("Panel");
		Host.Run(1.9f);
		// The panel's text shows between 1.9 s and 2.1 s.
		Assert.Equal("Information text", Info);
		Host.Run(0.2f);
		Assert.Null(Info);
	}

	[Fact]
	public void TheLevelIntroShowsTheLevelsNameSlidesItInAndHidesAfterFiveSeconds () {
		Level1();
		Transform name = LevelIntro.instance.guiLevelName;
		GUITexture background = LevelIntro.instance.guiBackground;
		Assert.Equal("Level1", name.guiText.text);
		Assert.Equal(1, background.color.a);
		Host.Run(0.5f);
		// The name waits at x 1.5 until 0.5 s, then slides toward 0.5 while the background fades.
		// Both are hidden by 5.1 s.
		Assert.Equal(1.5f, name.position.x);
		Host.Run(0.3f);
		Assert.InRange(name.position.x, 0.53f, 0.6f);
		Assert.InRange(background.color.a, 0.6f, 0.9f);
		Host.Run(0.5f);
		Assert.InRange(name.position.x, 0.5f, 0.53f);
		Host.Run(3.8f);
		Assert.False(background.gameObject.activeSelf || name.gameObject.activeSelf);
	}
}
