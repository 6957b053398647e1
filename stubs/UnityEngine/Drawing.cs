// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: textures, materials, meshes, cameras, lights, particles (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class MovieTexture : Texture
	{
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get => m ?? (m = new Mesh()); set => m = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
			colors = new Color[0];
		}
		public void RecalculateBounds() { }
	}

	public class Camera : Behaviour
	{
		// The first enabled camera tagged "MainCamera", else the first camera.
		public static Camera main
		{
			get
			{
				var all = FindObjectsOfType(typeof(Camera));
				foreach (Camera c in all) if (c.enabled && c.tag == "MainCamera") return c;
				// Unity gives null when no enabled camera is tagged MainCamera, but this stub
				// falls back to the first camera found, tagged or not.
				return all.Length > 0 ? (Camera)all[0] : null;
			}
		}
	}

	public class Light : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit = true;
		public float minEmission, maxEmission;
		public int particleCount;
		public void Emit(int count) => particleCount += count;
	}
}
