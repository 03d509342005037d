/*
 * Tests for the activators and the actors they set off, run in a Level1 scene. Each test adds
 * objects, steps time with Host.Frame and Host.Run, and checks the gate's status, transforms, clip
 * plays and animations. The Activator helper wires each new activator to the level's Gate with a
 * 0.2 s delay, so most tests read Gate.status to see whether the actor was set off. Level1 must
 * run before Gate or Activator is used, since Gate looks the object up in the built level.
 */
using UnityEngine;
using Xunit;

// The activators and the actors that they set off.
public class ActivatorTests : Scene {
	/// <summary>
	/// Looked up again on every read, so it always refers to the current Level1 scene's gate.
	/// </summary>
	static ActorGate Gate => Example.objects["Gate"].GetComponent<ActorGate>();

	/// <summary>
	/// The activator sits at x 0, z 3 with a collider, renderer and animation. The 0.2 s delay is
	/// what the later Host.Run(0.3f) waits are sized to pass.
	/// </summary>
	static T Activator<T> (string name) where T : ActivatorBase, new() {
		T activator = Add(name, 0, 3, typeof(BoxCollider), typeof(Renderer), typeof(Animation)).AddComponent<T>();
		activator.actor = Gate.gameObject;
		activator.delay = 0.2f;
		return activator;
	}

	[Fact]
	public void DoActionShowsTheActorAfterHalfTheDelayAndActsAfterTheOtherHalf () {
		Level1();
		Activator<ActivatorBase>("Lever").delay = 1;
		Host.Frame();
		Example.Touch("Lever");
		// With delay 1 the halves fall at 0.5 s and 1 s. At 0.48 s the camera has not turned yet,
		// at 0.98 s it has moved past x 2 but the gate has not acted, and by 1.02 s it has.
		Host.Run(0.48f);
		Assert.InRange(Cam.instance.transform.position.x, -0.1f, 0.1f);
		Host.Run(0.5f);
		Assert.True(Cam.instance.transform.position.x > 2);
		Assert.False(Gate.status);
		Host.Run(0.04f);
		Assert.True(Gate.status);
	}

	[Fact]
	public void AButtonPressedByABodyActsAndActsAgainWhenItComesUp () {
		Level1();
		ActivatorButton button = Activator<ActivatorButton>("Button");
		button.button = new GameObject("Knob").transform;
		Host.Frame();
		// OnTriggerStay is resent every frame, as it would be while a body rests on the button.
		// The knob height is checked after each frame: 0.3 while the Key is on it and 0.1 while
		// the Goal is.
		foreach (string body in new[] { "Key", "Goal" })
			for (int i = 0; i < 25; i++) {
				button.gameObject.SendMessage("OnTriggerStay", Example.objects[body].collider);
				Host.Frame();
				Assert.Equal(body == "Key" ? 0.3f : 0.1f, button.button.localPosition.y);
			}
		Assert.True(Gate.status);
		// After the last press the knob is back at 0.3 within 0.15 s. By 0.45 s the gate has been
		// acted on again, so its status is back to false.
		Host.Run(0.15f);
		Assert.Equal(0.3f, button.button.localPosition.y);
		Host.Run(0.3f);
		Assert.False(Gate.status);
	}

	[Fact]
	public void AKeyHoleActsOnlyWithItsItemInTheBagAndThenIsDone () {
		Level1();
		ActivatorKeyHole keyHole = Activator<ActivatorKeyHole>("Hole");
		keyHole.requiredItem = "Key";
		keyHole.clip = new AudioClip();
		keyHole.animation.AddClip("activate");
		Host.Frame();
		// Three touches 0.3 s apart. The first comes before the Key is in the Bag and must not
		// act, the Key is added before the second, and the third meets a disabled hole, so the
		// gate is toggled only once.
		for (int i = 0; i < 3; i++) {
			if (i == 1) Bag.instance.AddItem("Key", true);
			Example.Touch("Hole");
			Host.Run(0.3f);
		}
		Assert.True(Gate.status);
		Assert.False(keyHole.enabled);
		// A single play shows that the third touch did nothing.
		Assert.Equal(1, Plays(keyHole.clip));
		Assert.True(keyHole.animation.IsPlaying("activate"));
	}

	[Fact]
	public void ASwitchActsOnceUntilItReactivates () {
		ActivatorSwitch sw = null;
		Material on = new Material();
		// The switch is built inside the Level1 builder, so it exists from the level's start with
		// the on material that the test later expects back after reactivation.
		Application.builders["Level1"] = () => {
			Example.BuildLevel1();
			sw = Activator<ActivatorSwitch>("Switch");
			sw.renderer.sharedMaterial = on;
		};
		Level1();
		sw.reactivate = 2;
		sw.clip = new AudioClip();
		sw.disabledMat = new Material();
		sw.animation.AddClip("switch");
		sw.animation.AddClip("return");
		Host.Frame();
		Example.Touch("Switch");
		// The second touch follows at once and must be ignored: the clip plays once and the switch
		// animation runs.
		Example.Touch("Switch");
		Assert.Equal(1, Plays(sw.clip));
		Assert.True(sw.animation.IsPlaying("switch"));
		Assert.Same(sw.disabledMat, sw.renderer.sharedMaterial);
		// reactivate is 2, so 1.9 s falls before the switch returns and 2.1 s after it. By then
		// the gate status is false again and the on material and return animation are back.
		Host.Run(1.9f);
		Assert.True(Gate.status);
		Host.Run(0.2f);
		Assert.False(Gate.status);
		Assert.Same(on, sw.renderer.sharedMaterial);
		Assert.True(sw.animation.IsPlaying("return"));
		Example.Touch("Switch");
		Host.Run(0.3f);
		Assert.True(Gate.status);
	}

	[Fact]
	public void ATriggerActsForWhoCanTriggerAndWhenDestroyedOnUseOnlyItsOnDestroyActs () {
		Level1();
		ActivatorTrigger trigger = Activator<ActivatorTrigger>("Trigger");
		trigger.whoCanTrigger = P.gameObject;
		trigger.destroyOnUse = false;
		Host.Frame();
		// The Goal is not whoCanTrigger, so it leaves the gate off; the player's collider turns it
		// on.
		foreach (Collider body in new[] { Example.objects["Goal"].collider, P.collider }) {
			trigger.gameObject.SendMessage("OnTriggerEnter", body);
			Host.Run(0.3f);
			Assert.Equal(body == P.collider, Gate.status);
		}
		trigger.whoCanTrigger = null;
		trigger.destroyOnUse = true;
		trigger.gameObject.AddComponent<ActivatorOnDestroy>().actor = Gate.gameObject;
		Host.Frame();
		// Gate.status turns true at once, before a frame passes. After the next frame the trigger
		// object is gone and the status is false again. The 0.3 s wait shows that no delayed act
		// follows.
		trigger.gameObject.SendMessage("OnTriggerEnter", Example.objects["Goal"].collider);
		Assert.True(Gate.status);
		Host.Frame();
		Assert.False(trigger);
		Assert.False(Gate.status);
		Host.Run(0.3f);
		Assert.False(Gate.status);
	}

	[Fact]
	public void ABouncerBouncesAndAMovingPlatformSwingsWhileOn () {
		Level1();
		ActorBouncer bouncer = Add("Bouncer", 0, 3).AddComponent<ActorBouncer>();
		ActorMoving moving = Add("Moving", 0, 6).AddComponent<ActorMoving>();
		moving.dir = Vector3.right;
		moving.amp = 2;
		moving.speed = 1;
		moving.phase = 0.5f;
		// Before any Act, 0.5 s passes with neither object moving off its spot, and both bodies
		// are kinematic.
		Host.Run(0.5f);
		Assert.True(bouncer.rigidbody.isKinematic && moving.rigidbody.isKinematic);
		Assert.Equal(new[] { Vector3.zero, Vector3.zero }, new[] { bouncer.transform.position - new Vector3(0, 0, 3), moving.transform.position - new Vector3(0, 0, 6) });
		bouncer.gameObject.SendMessage("Act");
		moving.gameObject.SendMessage("Act");
		Host.Run(1);
		// The expected values use the time one 0.02 s frame before Time.time. Worked example: the
		// moving platform with amp 2 is expected at x = 2·sin(1) ≈ 1.683, with a per-step
		// difference of about 2·cos(1) ≈ 1.081.
		float time = Time.time - 0.02f;
		Assert.Equal(2 * Mathf.Abs(Mathf.Sin(time * 4)), bouncer.transform.position.y, 4);
		Assert.Equal(2 * Mathf.Sin(1), moving.transform.position.x, 3);
		Assert.Equal(2 * Mathf.Cos(1), moving.GetPosDiff().x, 1);
		Assert.Equal(Vector3.zero, bouncer.GetPosDiff());
	}

	[Fact]
	public void AGateMovesAndTurnsOpenOverItsDurationAndBackOnTheNextAct () {
		Level1();
		ActorGate gate = Gate;
		gate.openRot = new Vector3(0, 90, 0);
		gate.clipGate = new AudioClip();
		// Each pass Acts once: the first opens the gate and the second closes it. Halfway through
		// the 2 s run it is at height 1.5 and turned about 45 degrees. end.y * 30 ties the final
		// turn to the final height, just as 1.5 matches 45.
		foreach (Vector3 end in new[] { gate.openPos, gate.closedPos }) {
			Vector3 start = gate.transform.position;
			gate.gameObject.SendMessage("Act");
			Host.Run(1);
			Assert.Equal(1.5f, gate.transform.position.y, 1);
			Assert.InRange(gate.transform.eulerAngles.y, 44, 46);
			Host.Run(1.1f);
			Assert.Equal(end, gate.transform.position);
			Assert.Equal(end.y * 30, gate.transform.eulerAngles.y, 2);
		}
		// One gate clip play per Act.
		Assert.Equal(2, Plays(gate.clipGate));
	}

	[Fact]
	public void ActorSmashMakesItsSmashableSmashableAndSmashesIt () {
		Level1();
		// canSmash starts false, so the crate is destroyed only if ActorSmash makes it smashable
		// before smashing it.
		Smashable smashable = Add("Crate", 0, 3).AddComponent<Smashable>();
		smashable.canSmash = false;
		Add("Smasher", 0, 6).AddComponent<ActorSmash>().smashable = smashable;
		Example.objects["Smasher"].SendMessage("Act");
		Host.Frame();
		Assert.False(smashable);
	}
}
