using UnityEngine;
using System.Collections.Generic;

// The start. The engine loads the game's scripts; here the example plays the host's part: it builds
// Level1 in code from the game's own classes, runs frames, sends the contacts that physics would send
// and prints what the level shows.
public static class Example {

	public static void Main () {
		foreach (string line in Play()) System.Console.WriteLine(line);
	}

	// The level's objects by name, as the host built them.
	public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public static GameObject Add (string name, Vector3 position, params System.Type[] components) {
		GameObject go = objects[name] = new GameObject(name);
		go.transform.position = position;
		foreach (System.Type type in components) go.AddComponent(type);
		return go;
	}

	public static T Child<T> (GameObject parent, string name) where T : Component, new() {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// Level1: the HUD and its Manager, the player, the camera, the bag, the level intro, a Bob, a key,
	// a keyhole that opens a gate, and the goal.
	public static void BuildLevel1 () {
		Manager mgr = Add("Manager", Vector3.zero, typeof(AudioSource)).AddComponent<Manager>();
		mgr.time = 100;
		mgr.bobs = 1;
		mgr.guiTime = Child<GUIText>(mgr.gameObject, "Time");
		mgr.guiBobs = Child<GUIText>(mgr.gameObject, "Bobs");
		mgr.guiInfo = Child<GUIText>(mgr.gameObject, "Info");
		mgr.guiExtraLifes = Child<GUIText>(mgr.gameObject, "Lives");
		mgr.guiLife = Child<GUITexture>(mgr.gameObject, "LifeBar");
		mgr.guiLife.pixelInset = new Rect(10, 10, 200, 20);

		GameObject player = Add("Player", Vector3.zero, typeof(CharacterController), typeof(Animation), typeof(Renderer));
		player.tag = "Player";
		player.GetComponent<CharacterController>().isGrounded = true;
		foreach (string clip in new[] { "idle", "run", "jump" }) player.animation.AddClip(clip);
		player.AddComponent<Player>();

		Add("Cam", new Vector3(0, 2, -8), typeof(Camera), typeof(Cam)).tag = "MainCamera";
		Add("Bag", Vector3.zero, typeof(Bag));

		LevelIntro intro = Add("LevelIntro", Vector3.zero).AddComponent<LevelIntro>();
		intro.guiLevelName = Child<GUIText>(intro.gameObject, "LevelName").transform;
		intro.guiBackground = Child<GUITexture>(intro.gameObject, "Background");

		Add("Bob", new Vector3(4, 0.5f, 0), typeof(BoxCollider), typeof(Item));
		Add("Key", new Vector3(-4, 0.5f, 0), typeof(BoxCollider), typeof(Item));

		ActorGate gate = Add("Gate", new Vector3(8, 0, 0), typeof(BoxCollider)).AddComponent<ActorGate>();
		gate.closedPos = new Vector3(8, 0, 0);
		gate.openPos = new Vector3(8, 3, 0);
		gate.duration = 2;
		ActivatorKeyHole keyHole = Add("KeyHole", new Vector3(7, 1, 1), typeof(BoxCollider)).AddComponent<ActivatorKeyHole>();
		keyHole.requiredItem = "Key";
		keyHole.actor = gate.gameObject;

		Add("Goal", new Vector3(12, 0, 0), typeof(BoxCollider), typeof(Renderer), typeof(Goal)).GetComponent<Goal>().matReached = new Material { name = "Reached" };
	}

	// Physics' part: the player's controller touching a collider, or the player entering a trigger.
	public static void Touch (string name) {
		Player.instance.gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = objects[name].collider, normal = -Vector3.right });
	}

	public static void Enter (string name) {
		objects[name].SendMessage("OnTriggerEnter", Player.instance.collider);
	}

	public static List<string> Play () {
		Host.Clear();
		objects.Clear();
		Application.levels.AddRange(new[] { "Level1", "Level2", "Credits" });
		Application.builders["Level1"] = BuildLevel1;
		Application.LoadLevel(0);
		GameObject gate = objects["Gate"];
		List<string> lines = new List<string>();
		void Step (string what, System.Action contact, float seconds) {
			contact();
			Host.Run(seconds);
			Manager mgr = Manager.instance;
			lines.Add(what + ": time " + mgr.guiTime.text + ", bobs " + mgr.guiBobs.text
				+ ", info " + (mgr.guiInfo.gameObject.activeSelf ? "\"" + mgr.guiInfo.text + "\"" : "-")
				+ ", player " + (Player.instance ? Player.instance.transform.position.ToString() : "-")
				+ ", gate " + (gate ? gate.transform.position.ToString() : "-")
				+ ", level " + Application.loadedLevelName);
		}
		Step("Horizontal held 1 s", () => Input.SetAxis("Horizontal", 1), 1);
		Input.SetAxis("Horizontal", 0);
		Step("touch Goal", () => Touch("Goal"), 0.5f);
		Step("enter Bob", () => Enter("Bob"), 0.5f);
		Step("touch KeyHole", () => Touch("KeyHole"), 0.5f);
		Step("enter Key", () => Enter("Key"), 0.5f);
		Step("touch KeyHole", () => Touch("KeyHole"), 0.5f);
		Step("wait 3 s", () => {}, 3);
		Step("touch Goal", () => Touch("Goal"), 0.5f);
		Step("wait 3 s", () => {}, 3);
		return lines;
	}
}
