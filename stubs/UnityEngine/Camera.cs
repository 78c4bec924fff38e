// Plain stand-in for Unity's Camera and Physics: orthographic screen mapping, and raycasts against
// the world bounds of active colliders. Collisions are not simulated: the host delivers them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main {
			get {
				foreach (GameObject go in Engine.AllObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera") {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera[] allCameras {
			get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); }
		}

		/// <summary>
		/// This always maps as an orthographic camera of half-height orthographicSize, whatever
		/// orthographic and fieldOfView hold. Unity uses a perspective projection when orthographic
		/// is false. The inverse and viewport methods below share this mapping.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			float h = orthographicSize;
			Vector3 local = new Vector3((s.x / Screen.width - 0.5f) * 2 * h * aspect, (s.y / Screen.height - 0.5f) * 2 * h, s.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = orthographicSize;
			return new Vector3((local.x / (2 * h * aspect) + 0.5f) * Screen.width, (local.y / (2 * h) + 0.5f) * Screen.height, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 s = WorldToScreenPoint(w);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward); }
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(new Vector3(v.x * Screen.width, v.y * Screen.height, 0)); }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// This and the overrides below build an axis-aligned box from the position and lossyScale
		/// alone, ignoring rotation. Unity's bounds enclose the rotated shape.
		/// </summary>
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, transform.lossyScale); }
		public Bounds bounds { get { return WorldBounds(); } }
		/// <summary>
		/// This tests only the box from WorldBounds, not the collider's own shape, and leaves
		/// hit.normal at zero. Unity hits the real shape and fills in the surface normal.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			float d;
			if (!WorldBounds().IntersectRay(ray, out d) || d > distance) return false;
			hit.collider = this; hit.distance = d; hit.point = ray.GetPoint(d);
			return true;
		}
	}
	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale))); }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}
	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds WorldBounds() {
			Vector3 s = BoxCollider.Abs(transform.lossyScale);
			float r = radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)) * 2;
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r));
		}
	}
	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override Bounds WorldBounds() {
			Vector3 size = new Vector3(radius * 2, radius * 2, radius * 2);
			size[direction] = Math.Max(height, radius * 2);
			return new Bounds(transform.TransformPoint(center), BoxCollider.Abs(Vector3.Scale(size, transform.lossyScale)));
		}
	}
	/// <summary>
	/// This is tested as a box with the BoxCollider defaults, not as its mesh as in Unity.
	/// </summary>
	public class MeshCollider : BoxCollider { }

	public class Rigidbody : Component {
		public bool isKinematic, useGravity = true;
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag;
		/// <summary>
		/// This changes velocity at once, even when isKinematic is set. In Unity, forces act during
		/// the physics step and leave kinematic bodies unmoved.
		/// </summary>
		public void AddForce(Vector3 f) { velocity += f / mass * Time.fixedDeltaTime; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void Sleep() { velocity = Vector3.zero; }
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) {
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
		public bool IntersectRay(Ray r, out float distance) {
			float tmin = 0, tmax = float.MaxValue;
			Vector3 a = min, b = max;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(r.direction[i]) < 1e-8f) {
					if (r.origin[i] < a[i] || r.origin[i] > b[i]) return false;
					continue;
				}
				float t1 = (a[i] - r.origin[i]) / r.direction[i], t2 = (b[i] - r.origin[i]) / r.direction[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return true;
		}
	}

	public static class Physics {
		public const int DefaultRaycastLayers = -5;
		/// <summary>
		/// These overloads default layerMask to -1, so objects on the Ignore Raycast layer are hit.
		/// Unity's default is DefaultRaycastLayers, which leaves that layer out.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
			return Raycast(new Ray(origin, direction), out hit, distance, -1);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) {
			RaycastHit hit; return Raycast(new Ray(origin, direction), out hit, distance, -1);
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.MaxValue, -1); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, -1); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.AllObjects()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					RaycastHit h;
					if (col != null && col.enabled && col.Raycast(ray, out h, distance)) hits.Add(h);
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 p, float radius) {
			List<Collider> l = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) {
						Collider col = c as Collider;
						if (col != null && col.enabled && Vector3.Distance(col.bounds.center, p) <= radius + col.bounds.extents.magnitude) l.Add(col);
					}
			return l.ToArray();
		}
	}

	public struct LayerMask {
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "2dUI", "3dUI", "Hero", "Monster", "Prop", "Map", "Effect", "NGUI" };
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}
}
