// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: textures, materials, meshes, cameras, lights, particles (nothing is drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class MovieTexture : Texture
	{
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		public Material sharedMaterial { get => material; set => material = value; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get => m ?? (m = new Mesh()); set => m = value; }
		public Mesh sharedMesh { get => mesh; set => m = value; }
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
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		// The first enabled camera tagged "MainCamera", else the first camera.
		public static Camera main
		{
			get
			{
				var all = FindObjectsOfType(typeof(Camera));
				foreach (Camera c in all) if (c.enabled && c.tag == "MainCamera") return c;
				return all.Length > 0 ? (Camera)all[0] : null;
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit = true;
		public float minEmission, maxEmission;
		public int particleCount;
		public void Emit() => particleCount++;
		public void Emit(int count) => particleCount += count;
	}
}
