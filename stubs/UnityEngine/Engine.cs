// Plain stand-in for Unity's player loop: the scene's objects, lifecycle calls, messages by name,
// Invoke, coroutines, end-of-frame Destroy and Instantiate. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static float fixedTime;

		internal static List<GameObject> AllObjects() {
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Walk(r.transform, l);
			return l;
		}
		static void Walk(Transform t, List<GameObject> l) {
			if (t.destroyed) return;
			l.Add(t.gameObject);
			foreach (Transform c in t.children.ToArray()) Walk(c, l);
		}
		static List<MonoBehaviour> Behaviours(GameObject go, bool activeOnly) {
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			List<GameObject> objs = new List<GameObject>();
			Walk(go.transform, objs);
			foreach (GameObject o in objs) {
				if (activeOnly && !o.activeInHierarchy) continue;
				foreach (Component c in o.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) l.Add((MonoBehaviour)c);
			}
			return l;
		}

		internal static void Wake(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
			if (mb.enabledFlag && !mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "OnEnable", null, false);
		}
		internal static void Activate(GameObject go) { foreach (MonoBehaviour mb in Behaviours(go, true)) if (mb.owner.activeInHierarchy) Wake(mb); }
		internal static void Deactivate(GameObject go) {
			List<GameObject> objs = new List<GameObject>();
			Walk(go.transform, objs);
			foreach (GameObject o in objs)
				foreach (Component c in o.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					foreach (Coroutine co in mb.coroutines) co.done = true;
					if (mb.awoken && mb.enabledFlag) Call(mb, "OnDisable", null, false);
				}
		}

		// Messages by name: private methods too; the argument is dropped when the method takes none.
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Find(Type t, string name) {
			string key = t.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length > 0)) m = mi;
			methods[key] = m;
			return m;
		}
		internal static object Call(MonoBehaviour target, string name, object arg, bool startCoroutine) {
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg != null || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) };
			try {
				object r = m.Invoke(target, args);
				if (startCoroutine && r is IEnumerator) StartCoroutine(target, (IEnumerator)r, name);
				return r;
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			Step(co);
			return co;
		}
		static bool Ready(Coroutine co) {
			object w = co.waitFor;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			// Any other yield value, including WaitForEndOfFrame and WaitForFixedUpdate, resumes
			// at the next frame's coroutine pass. Unity resumes WaitForEndOfFrame later in the
			// same frame, and WaitForFixedUpdate after the next FixedUpdate.
			return true;
		}
		static void Step(Coroutine co) {
			while (!co.done) {
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object w = e.Current;
				if (w is IEnumerator) { co.stack.Push((IEnumerator)w); continue; }
				co.waitFor = w;
				if (w is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)w).seconds;
				return;
			}
		}
		static void RunCoroutines() {
			foreach (GameObject go in AllObjects())
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					foreach (Coroutine co in mb.coroutines.ToArray())
						if (!co.done && !mb.destroyed && go.activeInHierarchy && Ready(co)) Step(co);
					mb.coroutines.RemoveAll(co => co.done);
				}
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (Time.time < i.at || !invokes.Contains(i)) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat >= 0) i.at += Math.Max(i.repeat, 1e-4f); else invokes.Remove(i);
				if (i.target.owner.activeInHierarchy || i.repeat < 0) Call(i.target, i.method, null, true);
			}
		}

		static void ForEachLive(Action<MonoBehaviour> act) {
			foreach (GameObject go in AllObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabledFlag && mb.awoken && !mb.destroyed && go.activeInHierarchy) act(mb);
				}
			}
		}
		internal static void Frame() {
			ForEachLive(mb => { if (!mb.started) { mb.started = true; Call(mb, "Start", null, true); } });
			// FixedUpdate in steps of fixedDeltaTime of scaled time (none while time is frozen), deltaTime being the step.
			float frameDelta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime)
				ForEachLive(mb => { if (mb.started) Call(mb, "FixedUpdate", null, false); });
			Time.deltaTime = frameDelta;
			ForEachLive(mb => { if (mb.started) Call(mb, "Update", null, false); });
			RunInvokes();
			RunCoroutines();
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) if (!(c is MonoBehaviour)) c.Tick();
			ForEachLive(mb => { if (mb.started) Call(mb, "LateUpdate", null, false); });
			ForEachLive(mb => { if (mb.started) Call(mb, "OnGUI", null, false); });
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (Time.time >= d.Value) { destroyQueue.Remove(d); DestroyNow(d.Key); }
		}

		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null) {
				// An asset made in code (a Mesh) is only marked destroyed, as Unity frees it.
				Component c = o as Component;
				if (c == null) { o.destroyed = true; return; }
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) {
					if (mb.enabledFlag && c.owner.activeInHierarchy) Call(mb, "OnDisable", null, false);
					Call(mb, "OnDestroy", null, false);
				}
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			if (go.inScene && go.activeInHierarchy) Deactivate(go);
			List<GameObject> objs = new List<GameObject>();
			Walk(go.transform, objs);
			foreach (GameObject g in objs)
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) Call(mb, "OnDestroy", null, false);
				}
			foreach (GameObject g in objs) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			invokes.RemoveAll(i => i.target.destroyed);
			Transform p = go.transform.parentT;
			if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
		}

		// Instantiate: clones the tree; references inside it point at the clones.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (src == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(src.transform, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			MakeLive(copy);
			return original is Component ? (Object)map[original] : copy;
		}
		static GameObject CloneTree(Transform t, Transform parent, Dictionary<object, object> map) {
			GameObject g = new GameObject(t.name, false) { tag = t.gameObject.tag, layer = t.gameObject.layer };
			g.activeSelfFlag = t.gameObject.activeSelfFlag;
			// The root's local values are copied as they stand. Unless a position is passed, a
			// clone of an object that had a parent lands at those local coordinates taken as world
			// ones. Unity places such a root clone at the original's world position and rotation.
			g.transform.localPosition = t.localPosition;
			g.transform.localRotation = t.localRotation;
			g.transform.localScale = t.localScale;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			map[t.gameObject] = g; map[t] = g.transform;
			foreach (Component c in t.gameObject.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(g);
				g.components.Add(n);
				if (n is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = n;
			}
			foreach (Transform ch in t.children) if (!ch.destroyed) CloneTree(ch, g.transform, map);
			return g;
		}
		static bool IsEngineField(FieldInfo f) {
			Type d = f.DeclaringType;
			return d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour);
		}
		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			bool stub = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (IsEngineField(f) || f.IsNotSerialized || f.IsInitOnly && !stub) continue;
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(from), n;
					if (TryMap(v, f.FieldType, map, stub, out n)) f.SetValue(to, n);
				}
		}
		static bool TryMap(object v, Type type, Dictionary<object, object> map, bool stub, out object result) {
			result = v;
			if (v == null) return true;
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
			if (v is Object) { object m; if (map.TryGetValue(v, out m)) result = m; return true; }
			if (v is Array) {
				Array a = (Array)v, b = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; TryMap(a.GetValue(i), vt.GetElementType(), map, stub, out e); b.SetValue(e, i); }
				result = b; return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList a = (IList)v, b = (IList)Activator.CreateInstance(vt);
				foreach (object x in a) { object e; TryMap(x, vt.GetGenericArguments()[0], map, stub, out e); b.Add(e); }
				result = b; return true;
			}
			if (vt.IsSerializable && !(v is IEnumerable)) {
				object n = Activator.CreateInstance(vt, true);
				map[v] = n;
				CopyFields(v, n, map);
				result = n; return true;
			}
			return stub;
		}
		// Makes a built tree part of the scene: Awake and OnEnable for its active objects.
		internal static void MakeLive(GameObject root, bool wake = true) {
			List<GameObject> objs = new List<GameObject>();
			Walk(root.transform, objs);
			foreach (GameObject g in objs) g.inScene = true;
			if (root.transform.parentT == null && !roots.Contains(root)) roots.Add(root);
			if (wake && root.activeInHierarchy) Activate(root);
		}

		internal static void LoadScene() {
			foreach (GameObject go in roots.ToArray()) if (!go.keepOnLoad) DestroyNow(go);
		}
	}
}
