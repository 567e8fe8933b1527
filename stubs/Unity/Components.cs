// Stand-in for Unity (UnityEngine): the rendering, sound and physics components the Gems scripts
// and the player call, keeping their state only: nothing is drawn or heard. Not Unity.
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name) { }
	}

	// A movie plays for its length, once started.
	public class MovieTexture : Texture
	{
		private readonly float length;
		private float playedAt = float.NegativeInfinity;
		public MovieTexture(string name, float length) : base(name) { this.length = length; }
		public bool isPlaying => Time.time < playedAt + length;
		public void Play() => playedAt = Time.time;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(string name) { this.name = name; }

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color") color = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			if (propertyName == "_MainTex") mainTexture = value;
		}
	}

	public class Mesh : Object
	{
		public Mesh(string name) { this.name = name; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] shared = new Material[1];
		public Material[] materials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }
		public Material material { get => shared[0]; set => shared[0] = value; }

		internal override Component Clone()
		{
			var r = (Renderer)base.Clone();
			r.shared = materials;
			return r;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	// Its velocity moves the object each frame.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public enum AudioType { MPEG, OGGVORBIS }

	public class AudioClip : Object
	{
		public float length;
		public bool isReadyToPlay;
		public AudioClip(string name, float length, bool isReadyToPlay = true)
		{
			this.name = name;
			this.length = length;
			this.isReadyToPlay = isReadyToPlay;
		}
	}

	// A source plays its clip for the clip's length.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		private float playedAt = float.NegativeInfinity;
		public bool isPlaying => clip != null && clip.isReadyToPlay && Time.time < playedAt + clip.length;
		public void Play() => playedAt = Time.time;
	}

	// An orthographic camera looking down the y axis: the screen's x is the world's x, its y the world's z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => Host.Live().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

		private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
			transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
			transform.position.y - p.z,
			transform.position.z + (p.y - Screen.height / 2f) * UnitsPerPixel);

		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
			Screen.width / 2f + (p.x - transform.position.x) / UnitsPerPixel,
			Screen.height / 2f + (p.z - transform.position.z) / UnitsPerPixel,
			transform.position.y - p.y);
	}
}

// Stand-in for Standard Assets' GlowEffect image effect: only its enabled flag is kept.
public class GlowEffect : UnityEngine.MonoBehaviour
{
}
