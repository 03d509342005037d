// Stand-in for the Unity 4 engine's player loop (Unity is the host and is not rebuilt): Time, Input,
// Application and PlayerPrefs as the scripts call them, and Host, the controls with which a host
// (the example, the tests) builds a level in code and runs frames. Host is not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Time {
	public static float time => (float)Host.now;
	public static float timeSinceLevelLoad => (float)(Host.now - Host.levelLoadTime);
	public static float deltaTime => fixedDeltaTime * timeScale;
	public static float fixedDeltaTime = 0.02f;
	public static float timeScale = 1;
}

public enum KeyCode { None, Escape, Space }

// The host sets the axes, the held buttons and keys; a press or a release counts as Down or Up for one frame.
public static class Input {
	static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

	public static void SetAxis (string axisName, float value) { axes[axisName] = value; }

	public static void SetButton (string buttonName, bool pressed) {
		if (pressed ? held.Add(buttonName) : held.Remove(buttonName)) (pressed ? down : up).Add(buttonName);
	}

	public static void SetKey (KeyCode key, bool pressed) { SetButton(key.ToString(), pressed); }

	public static float GetAxisRaw (string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
	public static bool GetButton (string buttonName) => held.Contains(buttonName);
	public static bool GetButtonDown (string buttonName) => down.Contains(buttonName);
	public static bool GetButtonUp (string buttonName) => up.Contains(buttonName);
	public static bool GetKeyDown (KeyCode key) => down.Contains(key.ToString());
	public static bool anyKey => held.Count > 0;
	public static bool anyKeyDown => down.Count > 0;

	internal static void EndFrame () { down.Clear(); up.Clear(); }

	internal static void Clear () { axes.Clear(); held.Clear(); EndFrame(); }
}

// The host gives the level names (the build's scene list) and, where it likes, a builder for each.
public static class Application {
	public static readonly List<string> levels = new List<string>();
	public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
	public static bool isPlaying = true, quit;

	public static int loadedLevel { get; private set; }
	public static string loadedLevelName => loadedLevel < levels.Count ? levels[loadedLevel] : string.Empty;
	public static int levelCount => levels.Count;

	public static void LoadLevel (string name) { LoadLevel(levels.IndexOf(name)); }

	public static void LoadLevel (int index) {
		if (index < 0 || index >= levels.Count) {
			Console.Error.WriteLine("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			return;
		}
		foreach (GameObject go in Host.Scene().Where(g => !g.transform.parent && !g.kept).ToArray()) Host.DestroyNow(go);
		loadedLevel = index;
		Host.levelLoadTime = Host.now;
		if (builders.TryGetValue(levels[index], out Action build)) build();
		Host.Awake();
		foreach (GameObject go in Host.Scene().ToArray()) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
	}

	public static void Quit () { quit = true; }
}

public static class PlayerPrefs {
	static readonly Dictionary<string, int> keys = new Dictionary<string, int>();

	public static void SetInt (string key, int value) { keys[key] = value; }
	public static bool HasKey (string key) => keys.ContainsKey(key);
	public static void DeleteAll () { keys.Clear(); }
}

public static class Host {
	internal class Invoked { public MonoBehaviour owner; public string method; public double due; }
	class Routine { public MonoBehaviour owner; public IEnumerator steps; public double due; public int frame; }

	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Invoked> invokes = new List<Invoked>();
	static readonly List<Routine> routines = new List<Routine>();
	static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	internal static double now, levelLoadTime;
	const double Epsilon = 1e-4;

	static int frameCount;

	// What the scripts threw: the engine logs it and goes on with the frame.
	public static readonly List<Exception> errors = new List<Exception>();

	internal static IEnumerable<GameObject> Scene () => objects;

	// Takes a GameObject and its children out of the scene: a prefab, which Instantiate copies into it.
	public static GameObject Prefab (GameObject go) {
		objects.Remove(go);
		foreach (Transform child in go.transform.children) Prefab(child.gameObject);
		return go;
	}

	// A new start: every object gone, time at 0, no input, no level, nothing played or drawn.
	public static void Clear () {
		foreach (Object o in objects.SelectMany(g => g.components.Prepend<Object>(g))) o.destroyed = true;
		objects.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear(); errors.Clear();
		now = levelLoadTime = 0;
		frameCount = 0;
		Time.timeScale = 1;
		Input.Clear();
		Application.levels.Clear(); Application.builders.Clear();
		Application.isPlaying = true; Application.quit = false;
		AudioSource.played.Clear(); GUI.drawn.Clear(); Gizmos.drawn.Clear();
	}

	public static void Run (float seconds) {
		for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Frame();
	}

	// One frame: due Awake and Start, FixedUpdate, Update, due Invokes and coroutines, LateUpdate, OnGUI, due destruction.
	public static void Frame () {
		Awake();
		foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy).ToArray()) {
			b.started = true;
			Call(b, "Start");
		}
		if (Time.timeScale > 0) Send("FixedUpdate");
		Send("Update");
		foreach (Invoked i in invokes.Where(i => i.due <= now + Epsilon).OrderBy(i => i.due).ToArray()) {
			invokes.Remove(i);
			if (i.owner) Call(i.owner, i.method);
		}
		foreach (Routine r in routines.ToArray())
			if (routines.Contains(r) && frameCount >= r.frame && r.due <= now + Epsilon) Step(r);
		Send("LateUpdate");
		Send("OnGUI");
		foreach (var d in doomed.Where(d => d.due <= now + Epsilon).ToArray()) {
			doomed.Remove(d);
			DestroyNow(d.target);
		}
		Input.EndFrame();
		now += Time.deltaTime;
		frameCount++;
	}

	// As the editor does: OnDrawGizmos on every behaviour of the scene.
	public static void DrawGizmos () {
		foreach (MonoBehaviour b in Behaviours().ToArray()) Call(b, "OnDrawGizmos");
	}

	static IEnumerable<MonoBehaviour> Behaviours () => Scene().SelectMany(g => g.components.OfType<MonoBehaviour>());

	internal static void Awake () {
		while (Awake(Behaviours())) {}
	}

	static bool Awake (IEnumerable<MonoBehaviour> among) {
		bool any = false;
		foreach (MonoBehaviour b in among.Where(b => !b.awoken && b.gameObject.activeInHierarchy).ToArray()) {
			any = b.awoken = true;
			Call(b, "Awake");
		}
		return any;
	}

	static void Send (string message) {
		foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToArray())
			if (b && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
	}

	// Calls the method of that name on the behaviour, as a message: an argument where it takes one
	// (a number converted to its type), none where it takes none; an IEnumerator runs as a coroutine.
	internal static bool Call (MonoBehaviour b, string name, object value = null) {
		if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m)) {
			for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(b.GetType(), name)] = m;
		}
		if (m == null) return false;
		ParameterInfo[] parameters = m.GetParameters();
		if (parameters.Length == 1 && value is IConvertible && parameters[0].ParameterType.IsPrimitive)
			value = Convert.ChangeType(value, parameters[0].ParameterType);
		try {
			if (m.Invoke(b, parameters.Length == 0 ? null : new[] { value }) is IEnumerator routine) StartCoroutine(b, routine);
		}
		catch (TargetInvocationException e) {
			Log(e.InnerException);
		}
		return true;
	}

	static void Log (Exception e) {
		errors.Add(e);
		Console.Error.WriteLine(e);
	}

	internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator steps) {
		if (steps == null) return null;
		Routine r = new Routine { owner = owner, steps = steps };
		routines.Add(r);
		Step(r);
		return new Coroutine();
	}

	static void Step (Routine r) {
		try {
			if (r.owner && r.steps.MoveNext()) {
				r.frame = frameCount + 1;
				r.due = r.steps.Current is WaitForSeconds wait ? now + wait.seconds : 0;
				return;
			}
		}
		catch (Exception e) {
			Log(e);
		}
		routines.Remove(r);
	}

	internal static void StopInactiveCoroutines () { routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy); }

	internal static void Destroy (Object target, float t) { doomed.Add((target, now + t)); }

	internal static void DestroyNow (Object target) {
		if (!target) return;
		if (target is GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyNow(c);
			if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}
		else if (target is Component c) {
			if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
			c.gameObject.components.Remove(c);
		}
		target.destroyed = true;
		invokes.RemoveAll(i => !i.owner);
		routines.RemoveAll(r => !r.owner);
	}

	// Copies a GameObject with its children and components; references inside the original point at the copy's own parts.
	internal static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
		Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
		GameObject copy = Copy(original, null, copies);
		copy.name = original.name + "(Clone)";
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (Component c in copies.Values.OfType<Component>()) {
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					if (value is Object o && copies.TryGetValue(o, out Object mine)) f.SetValue(c, mine);
					else if (value is Object[] array && array.Any(e => e != null && copies.ContainsKey(e))) {
						Array mapped = (Array)array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array[i] != null && copies.TryGetValue(array[i], out mine)) mapped.SetValue(mine, i);
						f.SetValue(c, mapped);
					}
				}
		}
		Awake(copies.Values.OfType<MonoBehaviour>());
		return copy;
	}

	static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> copies) {
		GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelfValue = original.activeSelfValue };
		Transform from = original.transform, to = copy.transform;
		to.parent = parent;
		to.localPosition = from.localPosition;
		to.localRotation = from.localRotation;
		to.localScale = from.localScale;
		copies[original] = copy;
		copies[from] = to;
		foreach (Component c in original.components.Where(c => c != from)) {
			Component mine = (Component)c.Clone();
			mine.gameObject = copy;
			copy.components.Add(mine);
			copies[c] = mine;
		}
		foreach (Transform child in from.children) Copy(child.gameObject, to, copies);
		return copy;
	}
}
}
