// Plain stand-in for Unity's sound, particle, renderer and texture types: plain state, no output.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Classes keep only the fields and flags the game sets and reads; sound, particles and drawing
	/// have no output, and the notes below mark other departures from Unity.
	/// </summary>
	public class AudioClip : Object {
		public float length = 1;
	}

	public class AudioSource : Behaviour {
		float playedAt = -1;
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1, pitch = 1;
		public bool isPlaying {
			get { return playedAt >= 0 && (loop || clip == null || Time.realtimeSinceStartup - playedAt < clip.length); }
		}
		public void Play() { playedAt = Time.realtimeSinceStartup; }
		public void Stop() { playedAt = -1; }
		public void Pause() { playedAt = -1; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volume) { }
	}
	public class AudioListener : Behaviour {
		public static float volume = 1;
		public static bool pause;
	}

	public class ParticleSystem : Component {
		bool playing;
		public float startSize = 1, startSpeed = 1, startLifetime = 1, duration = 1, playbackSpeed = 1, emissionRate = 10;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public Color startColor = Color.white;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; renderQueue = source.renderQueue; }
		/// <summary>
		/// The property name is ignored: SetColor and GetColor both use the one color field, where
		/// Unity keeps a value for each shader property.
		/// </summary>
		public void SetColor(string prop, Color c) { color = c; }
		public Color GetColor(string prop) { return color; }
		public void SetTexture(string prop, Texture t) { mainTexture = t; }
		public void SetFloat(string prop, float v) { }
		public void SetTextureOffset(string prop, Vector2 o) { mainTextureOffset = o; }
	}

	public class Renderer : Component {
		Material mat;
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public int sortingOrder;
		/// <summary>
		/// material and sharedMaterial return the same object, so a change made through material
		/// also shows in sharedMaterial; Unity's material getter gives the renderer its own copy.
		/// </summary>
		public Material material { get { if (mat == null) mat = new Material((Shader)null); return mat; } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public bool isVisible { get { return enabled && owner.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class LineRenderer : Renderer {
		public void SetVertexCount(int n) { }
		public void SetPosition(int i, Vector3 p) { }
		public void SetWidth(float a, float b) { }
	}

	public class Texture : Object {
		public int width = 1, height = 1;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { }
		/// <summary>
		/// Always white here, whatever was set; Unity returns the stored pixel.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.white; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) {
			List<Vector3> v = new List<Vector3>(); List<int> t = new List<int>(); List<Vector2> u = new List<Vector2>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				int offset = v.Count;
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint(p));
				foreach (int i in c.mesh.triangles) t.Add(i + offset);
				u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray(); triangles = t.ToArray(); uv = u.ToArray();
		}
		public Bounds bounds {
			get {
				if (vertices.Length == 0) return new Bounds();
				Vector3 a = vertices[0], b = vertices[0];
				foreach (Vector3 v in vertices) { a = Vector3.Min(a, v); b = Vector3.Max(b, v); }
				return new Bounds((a + b) / 2, b - a);
			}
		}
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
	}
	// A blank placeholder plane of 10 x 10, as the art's quads are not shipped.
	public class MeshFilter : Component {
		Mesh m;
		public Mesh mesh {
			get {
				if (m == null) m = new Mesh { vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, 5) }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
				return m;
			}
			set { m = value; }
		}
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}
	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
		public int subMeshIndex;
	}
	public struct Matrix4x4 {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
		public Vector3 MultiplyPoint(Vector3 p) { return position + rotation * Vector3.Scale(scale, p); }
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, rotation = q, scale = s }; }
		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }
	}
}
