// Stand-in for what the Unity 4 engine shows and plays (Unity is the host and is not rebuilt): no
// rendering and no sound; renderers, GUI elements, draws, sounds, animations and particles keep
// what they would show where the host can read it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Material : Object {
	readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

	public Color GetColor (string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : new Color(0, 0, 0, 0);
	public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
}

public class Texture : Object {
	public int width, height;
}

// A unit box at its transform: bounds from the position and the scale.
public class Renderer : Component {
	public bool enabled = true;
	public Material sharedMaterial;

	public Material material { get => sharedMaterial; set { sharedMaterial = value; } }
	public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
}

public class GUIElement : Behaviour {}

public class GUIText : GUIElement {
	public string text = string.Empty;
}

public class GUITexture : GUIElement {
	public Rect pixelInset;
	public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
}

public class TextMesh : Component {
	public string text = string.Empty;
}

public class Camera : Behaviour {
	public static Camera main => (Camera)GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
}

public static class Screen {
	public static int width = 1024, height = 768;
}

public static class GUI {
	public static readonly List<(Rect position, Texture image)> drawn = new List<(Rect, Texture)>();

	public static void DrawTexture (Rect position, Texture image) { drawn.Add((position, image)); }
}

// Each draw is kept as what, in which colour, and two vectors: the ends of a line, the start and
// direction of a ray, the centre and size of a cube, the centre and (radius, radius, radius) of a sphere.
public static class Gizmos {
	public static readonly List<(string what, Color color, Vector3 a, Vector3 b)> drawn = new List<(string, Color, Vector3, Vector3)>();
	public static Color color = new Color(1, 1, 1, 1);

	public static void DrawLine (Vector3 from, Vector3 to) { drawn.Add(("Line", color, from, to)); }
	public static void DrawRay (Vector3 from, Vector3 direction) { drawn.Add(("Ray", color, from, direction)); }
	public static void DrawCube (Vector3 center, Vector3 size) { drawn.Add(("Cube", color, center, size)); }
	public static void DrawWireCube (Vector3 center, Vector3 size) { drawn.Add(("WireCube", color, center, size)); }
	public static void DrawWireSphere (Vector3 center, float radius) { drawn.Add(("WireSphere", color, center, Vector3.one * radius)); }
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public static readonly List<(AudioClip clip, Vector3 position, float volume)> played = new List<(AudioClip, Vector3, float)>();

	public float pitch = 1;
	public bool isPlaying { get; private set; }

	public void Play () { isPlaying = true; }
	public void Stop () { isPlaying = false; }

	public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
	public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) { played.Add((clip, position, volume)); }
}

public class AnimationState {
	public string name;
	public int layer;
	public float speed = 1;

	public static implicit operator bool (AnimationState exists) => exists != null;
}

// The clips are what the host adds; Play and CrossFade start one and stop the others of its layer.
public class Animation : Behaviour {
	Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	List<string> playing = new List<string>();

	internal override void Copied () {
		states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name, layer = s.layer, speed = s.speed });
		playing = new List<string>(playing);
	}

	public void AddClip (string clipName) { states[clipName] = new AnimationState { name = clipName }; }

	public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

	public bool IsPlaying (string name) => playing.Contains(name);

	public bool Play () => states.Count > 0 && Play(states.Keys.First());

	public bool Play (string animation) {
		if (!this[animation]) return false;
		playing.RemoveAll(n => states[n].layer == states[animation].layer);
		playing.Add(animation);
		return true;
	}

	public void CrossFade (string animation) { Play(animation); }
	public void CrossFade (string animation, float fadeLength) { Play(animation); }

	public void Stop () { playing.Clear(); }
	public void Stop (string name) { playing.Remove(name); }
}

public class ParticleEmitter : Component {
	public float maxEnergy = 3;
	public int particleCount;

	public void Emit () { particleCount++; }
}

public class ParticleSystem : Component {}
}
