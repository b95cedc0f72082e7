// Stand-in for the Unity engine (UnityEngine), not the engine: assets, the components the scripts
// name, and the immediate-mode GUI. Nothing is drawn or heard; what the scripts set is kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1, pan, panLevel;
		public bool playOnAwake, loop;
		public AudioClip clip;
		public AudioRolloffMode rolloffMode;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		// The state the last cross-fade went to.
		public string state;
		public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
		public bool HitTest(Vector2 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public enum TextAnchor { UpperLeft, MiddleLeft }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
		public int fontSize;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
	}

	public class Light : Behaviour { }
	public class Renderer : Behaviour { }
	public class ParticleSystem : Component { }

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera.
		public static Camera mainCamera
		{
			get { return PlayerLoop.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 localVelocity;
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
		Color[] colors = new Color[0];
		// Handed out and taken back as copies, as the engine does.
		public Color[] colorAnimation { get { return (Color[])colors.Clone(); } set { colors = (Color[])value.Clone(); } }
	}

	public class GUISkin
	{
		public Font font;
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		// A click the host puts at a point of this frame's GUI (origin at the top left).
		public static Vector2? click;
		// What OnGUI drew as labels this frame.
		public static readonly List<string> labels = new List<string>();

		public static bool Button(Rect position, string text) { return click.HasValue && position.Contains(click.Value); }
		public static void Label(Rect position, string text) { labels.Add(text); }
	}
}
