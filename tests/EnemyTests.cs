/*
 * Tests for enemies, hazards and platforms in a Level1 scene. Objects are added at given x and z,
 * time is stepped with Host.Frame and Host.Run, and the tests check positions, the player's life,
 * destroyed objects and clip plays. The Enemy helper gives each enemy a collider, rigidbody,
 * renderer, the idle, run and explode clips, and one Gift present. Gift is a tagged prefab, so
 * spilled presents can be counted by tag. Several tests first run 2 s of the level before adding
 * an enemy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The enemies, the hazards and the platforms.
public class EnemyTests : Scene {
	/// <summary>
	/// The Gift tag lets tests find spilled copies with FindGameObjectsWithTag.
	/// </summary>
	static GameObject Gift () => Host.Prefab(new GameObject("Gift") { tag = "Gift" });

	static T Enemy<T> (string name, float x, float z) where T : Smashable, new() {
		GameObject go = Add(name, x, z, typeof(BoxCollider), typeof(Rigidbody), typeof(Animation), typeof(Renderer));
		foreach (string clip in new[] { "idle", "run", "explode" }) go.animation.AddClip(clip);
		T enemy = go.AddComponent<T>();
		enemy.presents = new[] { Gift() };
		return enemy;
	}

	[Fact]
	public void ASmashableSpillsItsPresentsOnceAndIsDestroyed () {
		Level1();
		Smashable crate = Add("Crate", 2, 3).AddComponent<Smashable>();
		crate.presents = new[] { Gift() };
		crate.presents[0].AddComponent<Rigidbody>();
		crate.transform.localScale = Vector3.one * 2;
		crate.transform.rotation = Quaternion.Euler(0, 90, 0);
		crate.canSmash = false;
		// With canSmash false, Smash leaves the crate standing.
		crate.Smash();
		Host.Frame();
		Assert.True(crate);
		crate.canSmash = true;
		crate.Smash();
		// Smash and SpillPresents in the same frame must still leave a single gift.
		crate.SpillPresents();
		Host.Frame();
		Assert.False(crate);
		GameObject gift = GameObject.FindGameObjectsWithTag("Gift").Single();
		Assert.Equal("Gift", gift.name);
		// The gift takes the crate's position, its 90 degree turn and its scale of 2, and is
		// thrown up at 4 to 6.
		Assert.Equal(new Vector3(2, 0, 3), gift.transform.position);
		Assert.Equal(90, gift.transform.eulerAngles.y, 3);
		Assert.Equal(Vector3.one * 2, gift.transform.localScale);
		Assert.InRange(gift.rigidbody.velocity.y, 4, 6);
	}

	[Fact]
	public void AFollowerChasesThePlayerItSeesForThreeSecondsThenHurtsAndSmashesOnTouch () {
		Level1();
		Host.Run(2);
		Follower follower = Enemy<Follower>("Follower", 0, 4.5f);
		follower.speed = 1;
		Host.Frame();
		// On its first frame the follower turns to face the player, which lies toward -z.
		Assert.Equal(-1, follower.transform.forward.z, 3);
		Host.Run(0.5f);
		Assert.Equal(4, follower.transform.position.z, 1);
		Assert.True(follower.animation.IsPlaying("run"));
		P.transform.position = new Vector3(0, 0, -20);
		Host.Run(2.9f);
		// Trace at speed 1 from z 4.5: 0.5 s brings it to 4. It keeps running after the player
		// jumps to z -20, and 2.9 s more leaves it at 1.1. After another 0.2 s it has stopped, and
		// it then idles.
		Assert.Equal(1.1f, follower.transform.position.z, 1);
		Host.Run(0.2f);
		Vector3 idle = follower.transform.position;
		Host.Run(0.5f);
		Assert.Equal(idle, follower.transform.position);
		Assert.True(follower.animation.IsPlaying("idle"));
		P.transform.position = follower.transform.position + new Vector3(0, 0.2f, -1);
		Host.Frame();
		// At the same offset of 1 in z, a player 0.2 above is not hurt. A player 0.1 above loses
		// 0.2 life, and the follower is smashed into its one Gift.
		Assert.Equal(1, P.life);
		P.transform.position = follower.transform.position + new Vector3(0, 0.1f, -1);
		Host.Frame();
		Assert.Equal(0.8f, P.life, 4);
		Assert.False(follower);
		Assert.Single(GameObject.FindGameObjectsWithTag("Gift"));
	}

	[Fact]
	public void AFollowerDoesNotSeePastItsRadiusBehindItOrThroughAnotherCollider () {
		Level1();
		// Three followers that must not move. Far is out at (3, 8), Behind does not look at the
		// player on start, and Walled has a box collider between it and the player.
		Follower far = Enemy<Follower>("Far", 3, 8);
		Follower behind = Enemy<Follower>("Behind", -3, 3);
		behind.lookAtPlayerOnStart = false;
		Follower walled = Enemy<Follower>("Walled", 0, -3);
		Add("Wall", 0, -1.5f, typeof(BoxCollider));
		Host.Run(0.5f);
		Assert.Equal(new Vector3(3, 0, 8), far.transform.position);
		Assert.Equal(new Vector3(-3, 0, 3), behind.transform.position);
		Assert.Equal(new Vector3(0, 0, -3), walled.transform.position);
	}

	[Fact]
	public void AnExploderThatSeesThePlayerCountsDownExplodesOnceAndGoes () {
		Level1();
		Host.Run(2);
		Exploder exploder = Enemy<Exploder>("Exploder", 0, 3);
		exploder.clipExplosion = new AudioClip();
		exploder.explosion = Example.Child<ParticleEmitter>(exploder.gameObject, "Explosion");
		exploder.counter = Example.Child<TextMesh>(exploder.gameObject, "Counter");
		// The crate is 2 to the right, close enough to be pushed toward +x and smashed by the
		// blast.
		GameObject crate = Add("Crate", 2, 3, typeof(BoxCollider), typeof(Rigidbody), typeof(Smashable));
		Rigidbody body = crate.rigidbody;
		Host.Frame();
		Assert.False(exploder.explosion.gameObject.activeSelf);
		Host.Frame();
		// Each check runs before its Run, so the counter reads 4, 3, 2, 1 and 0 at 0.75 s steps.
		// The Run after 0 carries it into the explosion.
		for (int i = 4; i >= 0; i--, Host.Run(0.75f)) Assert.Equal(i.ToString(), exploder.counter.text);
		Assert.True(exploder.animation.IsPlaying("explode"));
		Assert.False(exploder.renderer.enabled || exploder.counter.gameObject.activeSelf || exploder.collider.enabled);
		Assert.True(exploder.explosion.gameObject.activeSelf);
		Assert.Equal(1, exploder.explosion.particleCount);
		// The blast takes 0.3 of the player's life.
		Assert.Equal(0.7f, P.life, 4);
		Assert.True(body.velocity.x > 0);
		Assert.False(crate);
		// A further Smash after the explosion adds no clip play and no second Gift.
		exploder.Smash();
		Assert.Equal(1, Plays(exploder.clipExplosion));
		Assert.Single(GameObject.FindGameObjectsWithTag("Gift"));
		Host.Run(2.9f);
		Assert.True(exploder);
		// The exploder is removed between 2.9 s and 3 s after exploding.
		Host.Run(0.1f);
		Assert.False(exploder);
	}

	[Fact]
	public void HarmfulHurtsThePlayerAndSmashesEnemies () {
		Level1();
		Host.Run(2);
		GameObject harmful = Add("Spikes", 0, 3, typeof(Harmful));
		GameObject enemy = Enemy<Smashable>("Enemy", 3, 3).gameObject;
		enemy.tag = "Enemy";
		harmful.SendMessage("OnTriggerEnter", P.collider);
		harmful.SendMessage("OnTriggerEnter", enemy.collider);
		Host.Frame();
		// The player loses 0.2, and the object tagged Enemy is destroyed.
		Assert.Equal(0.8f, P.life, 4);
		Assert.False(enemy);
	}

	[Fact]
	public void ALaserTurnsOffAtItsPhaseAndOnInTurnAndItsBeamStopsAtTheFirstCollider () {
		Level1();
		Laser laser = Add("Laser", 0, -3).AddComponent<Laser>();
		Transform beam = Example.Child<BoxCollider>(laser.gameObject, "Beam").transform;
		laser.phase = 0.5f;
		laser.offInterval = 0.5f;
		laser.onInterval = 1;
		GameObject target = Add("Target", 0, -3, typeof(BoxCollider), typeof(Smashable));
		target.transform.position = new Vector3(0, 4, -3);
		Host.Frame();
		// The beam first stops at the target 4 up, at a length of 3.5. Once the target is
		// destroyed, the beam reaches its full length of 10.
		Assert.Equal(3.5f, beam.localScale.y);
		Host.Frame();
		Assert.False(target);
		Assert.Equal(10, beam.localScale.y);
		// phase 0.5, off 0.5 and on 1 give this timeline: off at 0.5 s, on again at 1 s, off at 2
		// s.
		Host.Run(0.5f);
		Assert.False(beam.gameObject.activeSelf);
		Host.Run(0.5f);
		Assert.True(beam.gameObject.activeSelf);
		// While on, the beam turns 360 degrees per second.
		Assert.Equal((Time.time - 0.02f) * 360 % 360, beam.localEulerAngles.y, 1);
		Host.Run(1);
		Assert.False(beam.gameObject.activeSelf);
	}

	[Fact]
	public void AVoidKillsThePlayerSmashesEnemiesAndReturnsReturners () {
		Level1();
		GameObject returner = Add("Ball", 5, -5, typeof(BoxCollider), typeof(Rigidbody));
		returner.tag = "Return";
		returner.transform.rotation = Quaternion.Euler(0, 30, 0);
		GameObject enemy = Enemy<Smashable>("Enemy", 3, 3).gameObject;
		enemy.tag = "Smashable";
		Void fall = Add("Void", 0, -20, typeof(BoxCollider)).AddComponent<Void>();
		fall.clipFall = new AudioClip();
		Host.Frame();
		// By the first frame the void has made its collider a trigger.
		Assert.True(fall.collider.isTrigger);
		returner.transform.position = new Vector3(5, -30, -5);
		returner.transform.rotation = Quaternion.identity;
		// Each body leaves the void's trigger. The Return-tagged ball goes back to its start
		// position and 30 degree turn asleep, and it wakes within 0.04 s. The enemy is destroyed,
		// the player is deactivated, and the fall clip plays three times.
		foreach (GameObject go in new[] { returner, enemy, P.gameObject }) fall.gameObject.SendMessage("OnTriggerExit", go.collider);
		Assert.Equal(new Vector3(5, 0, -5), returner.transform.position);
		Assert.Equal(30, returner.transform.eulerAngles.y, 3);
		Assert.True(returner.rigidbody.IsSleeping());
		Host.Run(0.04f);
		Assert.False(returner.rigidbody.IsSleeping());
		Assert.False(enemy || P.gameObject.activeSelf);
		Assert.Equal(3, Plays(fall.clipFall));
	}

	[Fact]
	public void AJumperJumpsAgainAndAgainThreeToSixSecondsApart () {
		Level1();
		Jumper jumper = Add("Jumper", 3, -3, typeof(Rigidbody)).AddComponent<Jumper>();
		jumper.dir = new Vector3(0, 2, 0);
		Host.Run(2.9f);
		// No jump comes in the first 2.9 s.
		Assert.Equal(Vector3.zero, jumper.rigidbody.velocity);
		Host.Run(3.2f);
		Assert.Equal(new Vector3(0, 5, 0), jumper.rigidbody.velocity);
		Host.Run(6);
		// Six seconds later the upward velocity is between 10 and 20, above the first jump's 5.
		Assert.InRange(jumper.rigidbody.velocity.y, 10, 20);
	}

	[Fact]
	public void ASpawnerKeepsItsCountOfCopiesAlive () {
		Level1();
		Spawner spawner = Add("Spawner", 5, 5).AddComponent<Spawner>();
		spawner.prefab = Gift();
		spawner.maxCount = 2;
		Host.Run(0.15f);
		// With maxCount 2, one copy exists by 0.15 s and two by 0.65 s, both at the spawner's
		// position.
		Assert.Single(GameObject.FindGameObjectsWithTag("Gift"));
		Host.Run(0.5f);
		GameObject[] gifts = GameObject.FindGameObjectsWithTag("Gift");
		Assert.Equal(2, gifts.Length);
		Assert.Equal(new Vector3(5, 0, 5), gifts[1].transform.position);
		Object.Destroy(gifts[0]);
		Host.Run(0.3f);
		// A destroyed copy is replaced within 0.3 s, keeping the count at 2.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Gift").Length);
	}

	[Fact]
	public void ASinkingPlatformShakesThenSinksFasterAndGoes () {
		Level1();
		GameObject sinking = Add("Sinking", 0, 6, typeof(BoxCollider), typeof(Sinking));
		Host.Frame();
		Example.Touch("Sinking");
		Host.Run(0.5f);
		// The first touch starts a shake off x 0.
		Assert.NotEqual(0, sinking.transform.position.x);
		Example.Touch("Sinking");
		Host.Run(1);
		float y = sinking.transform.position.y;
		Host.Frame();
		float drop = y - sinking.transform.position.y;
		Host.Frame();
		// If the first frame drops d, the two-frame total exceeds 2d only when the second frame
		// drops more than d, so the sinking is speeding up.
		Assert.True(drop > 0.1f && y - sinking.transform.position.y > drop * 2);
		Assert.Equal(0, sinking.transform.position.x);
		Host.Run(0.5f);
		Assert.False(sinking);
	}

	[Fact]
	public void AVanishingPlatformShakesVanishesAndComesBack () {
		Level1();
		VanishingPlatform platform = Add("Vanishing", 0, 6, typeof(BoxCollider), typeof(Renderer)).AddComponent<VanishingPlatform>();
		platform.shakingClip = new AudioClip();
		Host.Frame();
		Example.Touch("Vanishing");
		Example.Touch("Vanishing");
		// A double touch still plays the shaking clip only once. The platform shakes up to 0.9 s,
		// is hidden by 1.1 s, and is back at its spot 2 s later.
		Host.Run(0.9f);
		Assert.NotEqual(0, platform.transform.position.x);
		Assert.True(platform.collider.enabled && platform.renderer.enabled);
		Host.Run(0.2f);
		Assert.False(platform.collider.enabled || platform.renderer.enabled);
		Host.Run(2);
		Assert.True(platform.collider.enabled && platform.renderer.enabled);
		Assert.Equal(new Vector3(0, 0, 6), platform.transform.position);
		Assert.Equal(1, Plays(platform.shakingClip));
	}

	[Fact]
	public void ATeleporterMovesThePlayerToItsDestinationAndHoldsItForTwoSeconds () {
		Level1();
		Teleporter from = Add("From", 0, 5, typeof(BoxCollider), typeof(AudioSource)).AddComponent<Teleporter>();
		Teleporter to = Add("To", 10, 5, typeof(BoxCollider)).AddComponent<Teleporter>();
		to.transform.rotation = Quaternion.Euler(0, 90, 0);
		Controller.center = new Vector3(0, 1, 0);
		P.transform.position = new Vector3(0, 0, 4);
		// Entered before a destination is set and by a non-player body, the pad does nothing and
		// plays no sound.
		from.gameObject.SendMessage("OnTriggerEnter", P.collider);
		from.destination = to;
		to.destination = from;
		from.gameObject.SendMessage("OnTriggerEnter", Example.objects["Goal"].collider);
		Assert.False(from.audio.isPlaying);
		Host.Frame();
		from.gameObject.SendMessage("OnTriggerEnter", P.collider);
		Assert.True(from.audio.isPlaying);
		// The player lands at (9, 0, 5), beside the To pad at (10, 0, 5) turned 90 degrees,
		// disabled and not idling.
		Assert.Equal(0, Vector3.Distance(new Vector3(9, 0, 5), P.transform.position), 4);
		Assert.False(P.enabled || P.animation.IsPlaying("idle"));
		// Entering To right away must not send the player back.
		to.gameObject.SendMessage("OnTriggerEnter", P.collider);
		Assert.Equal(0, Vector3.Distance(new Vector3(9, 0, 5), P.transform.position), 4);
		// The player and the To pad stay disabled at 1.4 s and are enabled again by 2.1 s.
		Host.Run(1.4f);
		Assert.False(P.enabled || to.enabled);
		Host.Run(0.7f);
		Assert.True(P.enabled && to.enabled);
		Assert.True(P.animation.IsPlaying("idle"));
	}
}
