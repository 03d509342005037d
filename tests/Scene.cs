using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host anew, with the example's Level1 in the build's scene list, and ends
// with no exception thrown by a script (the engine would log it and go on).
public abstract class Scene : IDisposable {
	protected Scene () {
		Host.Clear();
		Example.objects.Clear();
		Application.levels.AddRange(new[] { "Level1", "Level2", "Credits" });
		Application.builders["Level1"] = Example.BuildLevel1;
	}

	public void Dispose () {
		Assert.Empty(Host.errors);
	}

	protected static Player P => Player.instance;
	protected static Manager Mgr => Manager.instance;
	protected static CharacterController Controller => P.GetComponent<CharacterController>();
	/// <summary>
	/// Null while the info text is hidden.
	/// </summary>
	protected static string Info => Mgr.guiInfo.gameObject.activeSelf ? Mgr.guiInfo.text : null;

	protected static void Level1 () {
		Application.LoadLevel(0);
		Host.Frame();
	}

	protected static GameObject Add (string name, float x, float z, params Type[] components) => Example.Add(name, new Vector3(x, 0, z), components);

	protected static int Plays (AudioClip clip) => AudioSource.played.Count(p => p.clip == clip);

	// Physics' part: the player's controller hitting a collider with these flags.
	protected static void Hit (GameObject go, Vector3 normal, CollisionFlags flags) {
		// Flags go on the controller before the message, since a handler sees the flags there
		// rather than in the hit.
		Controller.collisionFlags = flags;
		P.gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = go.collider, normal = normal });
	}
}
