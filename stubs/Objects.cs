// Stand-in for the Unity 4 engine's object model (Unity is the host and is not rebuilt):
// Object, GameObject, Component, Behaviour, MonoBehaviour, SendMessage, Invoke and coroutines.
// The frame loop that runs them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>
/// Destroyed objects count as false, each new GameObject adds itself to Host's scene list with its
/// Transform as first component, and messages, invokes and coroutines are handed to Host for its
/// frame loop to run.
/// </summary>
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute {
	public Type m_Type0;

	/// <summary>
	/// Only the one-type constructor exists in this stub; Unity's RequireComponent also takes two
	/// or three types.
	/// </summary>
	public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
}

public class Object {
	public virtual string name { get; set; }

	internal bool destroyed;

	public static implicit operator bool (Object exists) => (object)exists != null && !exists.destroyed;

	public static void Destroy (Object obj) { Destroy(obj, 0); }
	public static void Destroy (Object obj, float t) { Host.Destroy(obj, t); }

	/// <summary>
	/// This stub casts the original to GameObject, so any other Object throws InvalidCastException;
	/// Unity also accepts a Component, copies its whole GameObject and returns the copied
	/// component.
	/// </summary>
	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) => Host.Instantiate((GameObject)original, position, rotation);

	public static Object FindObjectOfType (Type type) => Host.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

	public static void DontDestroyOnLoad (Object target) {
		GameObject go = target as GameObject ?? ((Component)target).gameObject;
		go.transform.root.gameObject.kept = true;
	}

	// Field values that the engine would copy apart on Instantiate, copied here after MemberwiseClone.
	internal virtual void Copied () {}

	internal Object Clone () {
		Object copy = (Object)MemberwiseClone();
		copy.Copied();
		return copy;
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool activeSelfValue = true, kept;

	public string tag = "Untagged";
	public Transform transform { get; }

	public GameObject (string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		Host.objects.Add(this);
	}

	public bool activeSelf => activeSelfValue;
	public bool activeInHierarchy => activeSelfValue && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

	public void SetActive (bool value) {
		activeSelfValue = value;
		if (!value) Host.StopInactiveCoroutines();
	}

	public bool CompareTag (string tag) => this.tag == tag;

	public T AddComponent<T> () where T : Component, new() => (T)AddComponent(typeof(T));

	public Component AddComponent (Type type) {
		foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
		Component c = (Component)Activator.CreateInstance(type);
		// As the engine's serialization does, a script's public arrays and strings are empty, never null.
		foreach (System.Reflection.FieldInfo f in type.GetFields())
			if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType == typeof(string)) && !f.IsStatic)
				f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : string.Empty);
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	public Component GetComponent (Type type) => components.FirstOrDefault(type.IsInstanceOfType);
	public T GetComponent<T> () where T : Component => (T)GetComponent(typeof(T));

	public Component[] GetComponentsInChildren (Type type) {
		IEnumerable<Component> found = components.Where(type.IsInstanceOfType);
		foreach (Transform child in transform.children)
			if (child.gameObject.activeSelf) found = found.Concat(child.gameObject.GetComponentsInChildren(type));
		return found.ToArray();
	}

	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Collider collider => GetComponent<Collider>();
	public Renderer renderer => GetComponent<Renderer>();
	public AudioSource audio => GetComponent<AudioSource>();
	public Animation animation => GetComponent<Animation>();
	public GUIText guiText => GetComponent<GUIText>();

	public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
	public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
	public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

	public void SendMessage (string methodName, object value, SendMessageOptions options) {
		if (!activeInHierarchy) return;
		bool received = false;
		foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			received |= Host.Call(b, methodName, value);
		if (!received && options == SendMessageOptions.RequireReceiver)
			Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
	}

	public static GameObject[] FindGameObjectsWithTag (string tag) => Host.Scene().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;

	public override string name { get => gameObject.name; set => gameObject.name = value; }

	public Rigidbody rigidbody => gameObject.rigidbody;
	public Collider collider => gameObject.collider;
	public Renderer renderer => gameObject.renderer;
	public AudioSource audio => gameObject.audio;
	public Animation animation => gameObject.animation;
	public GUIText guiText => gameObject.guiText;

	public Component GetComponent (Type type) => gameObject.GetComponent(type);
	public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	public Component GetComponentInChildren (Type type) => GetComponentsInChildren(type).FirstOrDefault();
	public Component[] GetComponentsInChildren (Type type) => gameObject.GetComponentsInChildren(type);
	public T[] GetComponentsInChildren<T> () where T : Component => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class Coroutine {}

public class WaitForSeconds {
	internal readonly float seconds;

	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;

	internal override void Copied () { awoken = started = false; }

	public void Invoke (string methodName, float time) { Host.invokes.Add(new Host.Invoked { owner = this, method = methodName, due = Host.now + time }); }

	public void CancelInvoke () { Host.invokes.RemoveAll(i => i.owner == this); }

	public Coroutine StartCoroutine (IEnumerator routine) => Host.StartCoroutine(this, routine);
	public Coroutine StartCoroutine_Auto (IEnumerator routine) => Host.StartCoroutine(this, routine);
}
}
