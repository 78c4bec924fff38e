// Plain stand-in for Unity's GameObject: components, activity, tags and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool inScene;
		internal bool keepOnLoad;
		Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] types) : this(name, true) {
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool live) {
			this.name = name;
			inScene = live;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			if (live) Engine.roots.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get { return activeSelfFlag && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool CompareTag(string t) { return tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (!inScene) return;
			if (!was && activeInHierarchy) Engine.Activate(this);
			else if (was && !activeInHierarchy) Engine.Deactivate(this);
		}
		public void SetActiveRecursively(bool value) {
			foreach (Transform t in trans.GetComponentsInChildren<Transform>(true)) t.gameObject.activeSelfFlag = value;
			activeSelfFlag = !value;
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			// RequireComponent is not honoured: only the asked-for type is added. Unity also adds
			// the components that a type requires.
			Component c = (Component)Activator.CreateInstance(t, true);
			c.Attach(this);
			components.Add(c);
			if (inScene && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type t) {
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type) {
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class {
			List<T> l = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) l.Add(c as T);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class { return trans.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) where T : class { return trans.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type t) { return trans.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>() where T : class { return trans.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return trans.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : class { return trans.GetComponentInParent<T>(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		/// <summary>
		/// The options argument is ignored. With RequireReceiver, Unity logs an error when no
		/// component has the method, while here a missing method is passed over silently.
		/// </summary>
		public void SendMessage(string method, object value, SendMessageOptions options) {
			if (this == null) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Engine.Call((MonoBehaviour)c, method, value, true);
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) {
			foreach (Transform t in trans.GetComponentsInChildren<Transform>(false)) t.gameObject.SendMessage(method, value, options);
		}
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			for (Transform t = trans; t != null; t = t.parent) t.gameObject.SendMessage(method, value, options);
		}

		public static GameObject Find(string path) {
			string[] parts = path.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.AllObjects()) {
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform; bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
				if (ok && (!path.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> l = new List<GameObject>();
			// A tag that is not defined gives an empty array here. Unity throws for it.
			foreach (GameObject go in Engine.AllObjects()) if (go.activeInHierarchy && go.tag == tag) l.Add(go);
			return l.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
