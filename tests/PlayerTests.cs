/*
 * Tests for the player's controller and the camera in a Level1 scene. Axes and buttons are set
 * through Input, a frame is stepped, and the position change is compared with speed or jump force
 * times the 0.02 s frame. Controller flags and Hit stand for what the character controller
 * reports. The camera tests move the player and check where Cam.instance settles.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player's movement, what it touches and its health, and the camera that follows it.
public class PlayerTests : Scene {
	/// <summary>
	/// Height gained over one 0.02 s frame, so a rise of v·0.02 means an upward speed of v.
	/// </summary>
	static float Step () {
		float y = P.transform.position.y;
		Host.Frame();
		return P.transform.position.y - y;
	}

	[Fact]
	public void ThePlayerRunsAlongTheAxesFacingItsWayAndIdlesStandingStill () {
		Level1();
		Input.SetAxis("Vertical", 1);
		Host.Run(1);
		float z = P.transform.position.z;
		Host.Frame();
		Assert.Equal(P.speed * 0.02f, P.transform.position.z - z, 2);
		Assert.Equal(1, P.transform.forward.z, 2);
		Assert.True(P.animation.IsPlaying("run"));
		// At full input the run animation plays at speed 2.
		Assert.Equal(2, P.animation["run"].speed, 2);
		Input.SetAxis("Vertical", 0);
		Host.Run(1);
		Assert.True(P.animation.IsPlaying("idle"));
		P.hasInput = false;
		Input.SetAxis("Horizontal", 1);
		z = P.transform.position.z;
		Host.Run(0.5f);
		// With hasInput false, the axis is ignored and the player does not move.
		Assert.Equal(new Vector3(0, 0, z), P.transform.position);
	}

	[Fact]
	public void JumpRisesAtJumpForceUnderGravityAndLettingGoCapsTheRise () {
		Level1();
		P.clipJump = new AudioClip();
		Input.SetButton("Jump", true);
		Host.Frame();
		Assert.Equal(P.jumpForce * 0.02f, Step(), 4);
		Assert.Equal(1, Plays(P.clipJump));
		Controller.isGrounded = false;
		// One frame of gravity, 9.81·0.02, comes off the launch speed before the rise.
		Assert.Equal((P.jumpForce - 9.81f * 0.02f) * 0.02f, Step(), 4);
		Assert.True(P.animation.IsPlaying("jump"));
		Input.SetButton("Jump", false);
		Host.Frame();
		// Letting go caps the upward speed at 5, a rise of 0.1 per frame. A hit from above turns
		// the rise into a fall.
		Assert.Equal(5 * 0.02f, Step(), 4);
		Controller.collisionFlags = CollisionFlags.Above;
		Assert.True(Step() < 0);
	}

	[Fact]
	public void ASideHitHalvesTheMoveInTheAir () {
		Level1();
		Input.SetAxis("Horizontal", 1);
		Host.Run(1);
		Controller.isGrounded = false;
		List<float> moves = new List<float>();
		foreach (CollisionFlags flags in new[] { CollisionFlags.None, CollisionFlags.Sides }) {
			Controller.collisionFlags = flags;
			float x = P.transform.position.x;
			Host.Frame();
			moves.Add(P.transform.position.x - x);
		}
		// In the air, a side hit halves the frame's move.
		Assert.Equal(moves[0] * 0.5f, moves[1], 3);
	}

	[Fact]
	public void TouchingSendsDoActionAndPushesARigidbodyAway () {
		Level1();
		GameObject panel = Add("Panel", 2, 0, typeof(BoxCollider), typeof(Rigidbody), typeof(InfoPanel));
		Input.SetAxis("Horizontal", 1);
		Host.Run(0.5f);
		Hit(panel, -Vector3.right, CollisionFlags.Sides);
		Assert.Equal("Information text", Info);
		// The touch shows the panel's text and pushes its rigidbody away in +x.
		Assert.True(panel.rigidbody.velocity.x > 0);
	}

	/// <summary>
	/// A scene with a smashable enemy ahead at z 3 and a CheckPoint-tagged box at (3, 3).
	/// </summary>
	static (GameObject, GameObject) EnemyAndCheckPoint () {
		Level1();
		GameObject checkPoint = Add("CheckPoint", 3, 3, typeof(BoxCollider), typeof(Renderer));
		checkPoint.tag = "CheckPoint";
		return (Add("Enemy", 0, 3, typeof(BoxCollider), typeof(Smashable)), checkPoint);
	}

	[Fact]
	public void LandingSmashesAndBouncesSetsTheCheckpointAndRidesAMovingPlatform () {
		(GameObject enemy, GameObject checkPoint) = EnemyAndCheckPoint();
		checkPoint.transform.localScale = new Vector3(2, 0.5f, 2);
		Input.SetButton("Jump", true);
		Hit(enemy, Vector3.up, CollisionFlags.Below);
		Host.Frame();
		Assert.False(enemy);
		// Landing on the enemy with Jump held destroys it and bounces at 1.25 times the jump
		// force.
		Assert.Equal(P.jumpForce * 1.25f * 0.02f, P.transform.position.y, 4);
		Input.SetButton("Jump", false);
		Host.Run(1);
		Controller.isGrounded = true;
		Host.Frame();
		Hit(checkPoint, Vector3.up, CollisionFlags.Below);
		// The checkpoint is set on top of the box: its scale of 0.5 puts y at 0.5.
		Assert.Equal(new Vector3(3, 0.5f, 3), Mgr.GetCheckPoint());
		ActorMoving platform = Add("Platform", 0, 6, typeof(BoxCollider)).AddComponent<ActorMoving>();
		platform.dir = Vector3.right;
		Host.Frame();
		platform.Act();
		Hit(platform.gameObject, Vector3.up, CollisionFlags.Below);
		float x = P.transform.position.x;
		Host.Run(0.1f);
		// Standing on the moving platform carries the player at least 0.3 in 0.1 s.
		Assert.InRange(P.transform.position.x - x, 0.3f, platform.transform.position.x);
	}

	[Fact]
	public void NoSmashOrCheckpointWhileRisingFromTheSideOrWhenCanSmashIsFalse () {
		(GameObject enemy, GameObject checkPoint) = EnemyAndCheckPoint();
		Hit(enemy, Vector3.right, CollisionFlags.Below);
		Hit(enemy, Vector3.up, CollisionFlags.Sides);
		Hit(checkPoint, Vector3.up, CollisionFlags.Sides);
		enemy.GetComponent<Smashable>().canSmash = false;
		Hit(enemy, Vector3.up, CollisionFlags.Below);
		Host.Frame();
		// A sideways normal, a side flag or canSmash false gives no smash and no bounce.
		Assert.Equal(0, P.transform.position.y);
		enemy.GetComponent<Smashable>().canSmash = true;
		Input.SetButton("Jump", true);
		Host.Run(0.1f);
		Hit(enemy, Vector3.up, CollisionFlags.Below);
		Hit(checkPoint, Vector3.up, CollisionFlags.Below);
		Host.Frame();
		Assert.True(enemy);
		// While rising, landing hits neither smash nor set the checkpoint.
		Assert.Equal(Vector3.zero, Mgr.GetCheckPoint());
	}

	[Fact]
	public void HurtTakesLifeThenProtectsForASecondAndDeathLeavesStars () {
		Level1();
		P.clipHurt = new AudioClip();
		P.clipDeath = new AudioClip();
		P.prefabDeathStars = Host.Prefab(new GameObject("Stars") { tag = "Stars" });
		P.transform.position = new Vector3(0, 0, 5);
		P.Hurt(0.3f);
		// Right after the level starts, a hurt takes nothing.
		Assert.Equal(1, P.life);
		Host.Run(2);
		P.Hurt(0.3f);
		HashSet<bool> shown = new HashSet<bool>();
		for (int i = 0; i < 10; i++, Host.Frame()) shown.Add(P.renderer.enabled);
		// After a hurt the renderer blinks.
		Assert.Equal(2, shown.Count);
		Host.Run(0.7f);
		P.Hurt(0.3f);
		// The hurt at 2 s took 0.3. This one comes 0.9 s later, inside the protected second, so
		// life stays 0.7 and the hurt clip has played once.
		Assert.Equal(0.7f, P.life, 4);
		Assert.Equal(1, Plays(P.clipHurt));
		Host.Run(0.2f);
		P.Hurt(0.3f);
		P.Hurt(1);
		// Death turns off input and the object, plays the death clip once and leaves stars where
		// the player stood.
		Assert.Equal(0, P.life);
		Assert.False(P.hasInput || P.gameObject.activeSelf);
		Assert.Equal(1, Plays(P.clipDeath));
		Assert.Equal(new Vector3(0, 0, 5), GameObject.FindGameObjectsWithTag("Stars")[0].transform.position);
		P.clipCure = new AudioClip();
		P.Cure(0.8f);
		Assert.Equal(0.8f, P.life, 4);
		P.Cure(0.3f);
		// Cure is capped at 1: 0.8 + 0.3 gives 1.
		Assert.Equal(1, P.life);
		Assert.Equal(2, Plays(P.clipCure));
	}

	[Fact]
	public void TheCameraFollowsThePlayerFromBehindAndAboveAndTurnsToItsAngle () {
		Level1();
		Cam cam = Cam.instance;
		cam.Reset();
		Assert.Equal(new Vector3(0, 2, -8), cam.transform.position);
		P.transform.position = new Vector3(10, 1, 0);
		cam.SetAngle(370);
		Host.Run(5);
		// An angle of 370 is wrapped to 10.
		Assert.Equal(10, cam.angle);
		Assert.Equal(10, cam.transform.eulerAngles.y, 0);
		Vector3 expected = P.transform.position + P.transform.forward * cam.advance - cam.transform.forward * cam.distance;
		Assert.Equal(expected.x, cam.transform.position.x, 1);
		Assert.Equal(expected.z, cam.transform.position.z, 1);
		// The camera settles 2 above the player at y 1.
		Assert.Equal(3, cam.transform.position.y, 1);
		Controller.isGrounded = false;
		P.enabled = false;
		P.transform.position = new Vector3(10, 4, 0);
		Host.Run(2);
		// An airborne player up to y 4 leaves the camera at 3, while y 8 lifts it to about 4.
		Assert.Equal(3, cam.transform.position.y, 1);
		P.transform.position = new Vector3(10, 8, 0);
		Host.Run(3);
		Assert.InRange(cam.transform.position.y, 4, 4.1f);
	}

	[Fact]
	public void ATempTargetIsFollowedForThreeSecondsAndShakeDiesAway () {
		Level1();
		Cam cam = Cam.instance;
		Host.Run(5);
		Controller.isGrounded = P.enabled = false;
		cam.SetTempTarget(Example.Add("Lookout", new Vector3(12, 3, 0)).transform);
		Host.Run(2.9f);
		Assert.True(cam.transform.position.x > 10);
		// For 3 s the camera follows the lookout at x 12, about 2 above its height of 3, then goes
		// back to the player.
		Assert.InRange(cam.transform.position.y, 4.9f, 5);
		Host.Run(3);
		Assert.True(cam.transform.position.x < 1);
		Host.Run(3);
		float Jitter () {
			float most = 0;
			for (int i = 0; i < 10; i++) {
				float x = cam.transform.position.x;
				Host.Frame();
				most = Mathf.Max(most, Mathf.Abs(cam.transform.position.x - x));
			}
			return most;
		}
		cam.Shake();
		Assert.InRange(Jitter(), 0.1f, 0.5f);
		Host.Run(0.3f);
		// The shake moves the camera 0.1 to 0.5 per frame and has died down within 0.3 s.
		Assert.InRange(Jitter(), 0, 0.02f);
	}
}
