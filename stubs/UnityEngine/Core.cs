// Stand-in for Unity's engine core (objects, components, transforms, life cycle, coroutines, scenes): not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}

	public class Object {
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode () { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }
		public static Object Instantiate (Object original) { return Cloner.Clone(original); }
		public static void Destroy (Object o) { if (o != null) Host.destroyQueue.Add((o, Time.time)); }
		/// <summary>
		/// Marks the root of the hierarchy as kept even when called on a child object. Unity only
		/// accepts root objects or their components here, and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad (Object o) {
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}
		/// <summary>
		/// Only components are searched, so FindObjectsOfType&lt;GameObject&gt;() gives an empty
		/// array here, while Unity returns every active GameObject.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Object { return Host.Components().Where(c => c.owner.activeInHierarchy).OfType<T>().ToArray(); }
		internal Object ShallowCopy () { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true, kept;
		public Transform transform { get; private set; }
		public GameObject () : this("New Game Object") {}
		public GameObject (string name) {
			this.name = name;
			Host.all.Add(this);
			transform = new Transform();
			Attach(transform);
		}
		internal void Attach (Component c) { c.owner = this; components.Add(c); }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } }
		public void SetActive (bool value) {
			if (activeFlag == value) return;
			activeFlag = value;
			Host.Refresh(this);
		}
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Host.Refresh(this);
			return c;
		}
		public Component AddComponent (string className) { return AddComponent(Host.FindType(className)); }
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent (Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent (string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents (Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public Component[] GetComponentsInChildren (Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive) {
			List<Component> found = new List<Component>();
			Collect(this, type, includeInactive, found);
			return found.ToArray();
		}
		static void Collect (GameObject go, Type type, bool inactive, List<Component> found) {
			if (!inactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, type, inactive, found);
		}
		public T[] GetComponentsInChildren<T> () where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }
		public static GameObject Find (string path) {
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in Host.all.ToArray()) {
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Light light { get { return GetComponent<Light>(); } }
	}

	public class Component : Object {
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		protected internal virtual void OnFrame () {}
		public Component GetComponent (Type type) { return owner.GetComponent(type); }
		public Component GetComponent (string type) { return owner.GetComponent(type); }
		public T GetComponent<T> () where T : Component { return owner.GetComponent<T>(); }
		public Component[] GetComponents (Type type) { return owner.GetComponents(type); }
		public Component[] GetComponentsInChildren (Type type) { return owner.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T> () where T : Component { return owner.GetComponentsInChildren<T>(); }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public Light light { get { return owner.light; } }
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { if (enabledFlag == value) return; enabledFlag = value; if (owner != null) Host.Refresh(owner); } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, onEnabled, started;
		/// <summary>
		/// The owner's state is not checked. Unity refuses to start a coroutine on an inactive
		/// GameObject and logs an error. This stub runs it to its first yield and then ends it at
		/// the next coroutine pass.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine co = new Coroutine { owner = this, stack = new Stack<IEnumerator>() };
			co.stack.Push(routine);
			Host.coroutines.Add(co);
			Host.Step(co, false);
			return co;
		}
		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition = Vector3.zero, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		internal void Adopt (Transform p) { parentTransform = p; p.children.Add(this); }
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? localScale.x : scale.x / ps.x, ps.y == 0 ? localScale.y : scale.y / ps.y, ps.z == 0 ? localScale.z : scale.z / ps.z);
			}
			Host.Refresh(gameObject);
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild (int i) { return children[i]; }
		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }
		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		Vector3 LocalToParent (Vector3 p) { return localPosition + localRotation * Vector3.Scale(localScale, p); }
		public Vector3 TransformPoint (Vector3 p) { p = LocalToParent(p); return parentTransform == null ? p : parentTransform.TransformPoint(p); }
		public Vector3 InverseTransformPoint (Vector3 p) {
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(localScale.x == 0 ? 0 : p.x / localScale.x, localScale.y == 0 ? 0 : p.y / localScale.y, localScale.z == 0 ? 0 : p.z / localScale.z);
		}
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Rotate (Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void LookAt (Vector3 target) { if (target != position) rotation = Quaternion.LookRotation(target - position); }
	}

	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack;
		internal object wait;
		internal float resumeAt;
		internal bool done;
		internal int steppedFrame = -1, steppedEndFrame = -1;
	}

	/// <summary>
	/// These are writable fields, unlike Unity's read-only properties. They move only when
	/// Host.Frame adds its fixed step, and Host.Reset zeroes them.
	/// </summary>
	public static class Time {
		public static float time, deltaTime;
		public static int frameCount;
	}

	public static class Screen {
		public static int width = 1024, height = 768;
		/// <summary>
		/// The fullscreen argument is ignored and the size changes at once. Unity also switches
		/// fullscreen mode and applies the resolution when the current frame finishes.
		/// </summary>
		public static void SetResolution (int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Debug {
		static void Write (string level, object message) { Console.WriteLine(level + ": " + message); }
		public static void Log (object message) { Write("Log", message); }
		public static void LogWarning (object message) { Write("Warning", message); }
		public static void LogError (object message) { Write("Error", message); }
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static void LoadLevel (string name) { Host.pendingLevel = name; }
	}

	// Stand-in only: what the engine does around the scripts, driven by the host program (example/) and tests.
	public static class Host {
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object, float)> destroyQueue = new List<(Object, float)>();
		internal static string pendingLevel;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static bool building;
		public static Vector2? guiClick;

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }
		public static void LoadScene (string name) {
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Host: no scene named " + name); return; }
			foreach (GameObject go in all.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(go);
			coroutines.RemoveAll(c => c.owner.destroyed);
			Application.loadedLevelName = name;
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject go in all.Where(g => g.transform.parent == null).ToList()) Refresh(go);
		}
		public static void Reset () {
			foreach (GameObject go in all) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			all.Clear(); coroutines.Clear(); destroyQueue.Clear();
			pendingLevel = null; guiClick = null; building = false;
			Time.time = Time.deltaTime = 0; Time.frameCount = 0;
		}
		internal static IEnumerable<Component> Components () { return all.ToList().SelectMany(g => g.components.ToList()).Where(c => !c.destroyed); }
		static IEnumerable<MonoBehaviour> Running () {
			return Components().OfType<MonoBehaviour>().Where(m => m.onEnabled && m.owner.activeInHierarchy && m.enabled);
		}
		public static void Frame (float seconds = 1f / 30) {
			Time.deltaTime = seconds; Time.time += seconds; Time.frameCount++;
			foreach (MonoBehaviour mb in Running().Where(m => !m.started)) {
				mb.started = true;
				if (Call(mb, "Start", new object[0], false) is IEnumerator e) mb.StartCoroutine(e);
			}
			foreach (MonoBehaviour mb in Running()) Call(mb, "Update", new object[0], false);
			RunCoroutines(false);
			foreach (Component c in Components().Where(c => c.owner.activeInHierarchy)) c.OnFrame();
			foreach (MonoBehaviour mb in Running()) Call(mb, "LateUpdate", new object[0], false);
			// OnGUI is called once per frame here. Unity calls it several times per frame, once
			// per GUI event such as layout, repaint and input.
			foreach (MonoBehaviour mb in Running()) Call(mb, "OnGUI", new object[0], false);
			guiClick = null;
			RunCoroutines(true);
			foreach (var entry in destroyQueue.Where(d => d.Item2 <= Time.time).ToList()) {
				destroyQueue.Remove(entry);
				// A destroyed component gets only OnDestroy, even if it never woke and with no
				// OnDisable first. Unity calls OnDisable and then OnDestroy for an enabled
				// behaviour, and OnDestroy only after Awake.
				if (entry.Item1 is GameObject go) DestroyNow(go);
				else if (entry.Item1 is Component c && c.owner != null) { c.owner.components.Remove(c); c.destroyed = true; if (c is MonoBehaviour m) Call(m, "OnDestroy", new object[0], false); }
				else entry.Item1.destroyed = true;
			}
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}
		public static void Wait (float seconds) {
			float end = Time.time + seconds - 0.0001f;
			do Frame(); while (Time.time < end);
		}
		public static int Send (string method, params object[] args) {
			int count = 0;
			foreach (MonoBehaviour mb in Running()) if (Call(mb, method, args, true) != Missing.Value) count++;
			return count;
		}
		static void DestroyNow (GameObject go) {
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) {
				if (mb.onEnabled) Call(mb, "OnDisable", new object[0], false);
				if (mb.awoken) Call(mb, "OnDestroy", new object[0], false);
			}
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			go.destroyed = true;
			all.Remove(go);
		}
		internal static void Refresh (GameObject go) {
			if (building || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
				if (mb.destroyed) continue;
				if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", new object[0], false); }
				bool on = active && mb.enabled;
				if (on != mb.onEnabled) { mb.onEnabled = on; Call(mb, on ? "OnEnable" : "OnDisable", new object[0], false); }
			}
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
		}
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static MethodInfo Method (Type type, string name, int arity) {
			if (methods.TryGetValue((type, name, arity), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
			return methods[(type, name, arity)] = found;
		}
		// Calls a method by name as the engine does; Missing.Value when there is none. A returned IEnumerator is started when asked.
		internal static object Call (MonoBehaviour mb, string name, object[] args, bool startRoutine) {
			MethodInfo m = Method(mb.GetType(), name, args.Length);
			if (m == null) return Missing.Value;
			try {
				object result = m.Invoke(mb, args);
				if (startRoutine && result is IEnumerator e) mb.StartCoroutine(e);
				return result;
			} catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
		}
		static void Report (Exception ex) {
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + string.Join("\n", (ex.StackTrace ?? "").Split('\n').Take(4)));
		}
		internal static void Step (Coroutine co, bool endOfFrame) {
			co.steppedFrame = Time.frameCount;
			if (endOfFrame) co.steppedEndFrame = Time.frameCount;
			while (true) {
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) { Report(ex); co.done = true; return; }
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				co.wait = e.Current;
				if (co.wait is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
		}
		static void RunCoroutines (bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
				if (endOfFrame != co.wait is WaitForEndOfFrame) continue;
				if (endOfFrame ? co.steppedEndFrame == Time.frameCount : co.steppedFrame == Time.frameCount) continue;
				if (co.wait is WaitForSeconds && Time.time < co.resumeAt - 0.0001f) continue;
				if (co.wait is Coroutine inner && !inner.done) continue;
				Step(co, endOfFrame);
			}
			coroutines.RemoveAll(c => c.done);
		}
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType (string name) {
			if (!types.TryGetValue(name, out Type t))
				types[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
					.First(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			return t;
		}
	}

	// Object.Instantiate: copies a GameObject tree as Unity serializes it.
	static class Cloner {
		public static Object Clone (Object original) {
			if (original is Component comp) {
				GameObject copy = (GameObject)Clone(comp.gameObject);
				return copy.components[comp.gameObject.components.IndexOf(comp)];
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (!(original is GameObject go)) {
				Object plain = original.ShallowCopy();
				map[original] = plain;
				CopyFields(original, plain, original.GetType(), map);
				plain.name = original.name + "(Clone)";
				return plain;
			}
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(go, null, map, pairs);
			root.name = go.name + "(Clone)";
			foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
			Host.Refresh(root);
			return root;
		}
		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs) {
			GameObject dst = new GameObject(src.name) { activeFlag = src.activeFlag };
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.Adopt(parent);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed)) {
				Component n = (Component)Activator.CreateInstance(c.GetType());
				dst.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, dst.transform, map, pairs);
			return dst;
		}
		static bool IsStub (Type t) { return t.Assembly == typeof(Object).Assembly; }
		static void CopyFields (object from, object to, Type type, Dictionary<object, object> map) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)) break;
				bool stub = IsStub(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// For script classes only public, non-readonly fields are copied. Unity also
					// copies private fields marked SerializeField, which keep their initial values
					// in a clone here.
					if (!stub && (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, stub));
				}
			}
		}
		/// <summary>
		/// Any type marked [Serializable] passes, including Dictionary&lt;,&gt;, which then gets
		/// deep-copied. Unity's serializer handles only arrays and List&lt;T&gt; among collections
		/// and leaves dictionaries out.
		/// </summary>
		static bool Serializable (Type t) {
			if (t.IsInterface) return false;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsStub(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}
		static object CopyValue (object v, Dictionary<object, object> map, bool stub) {
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (v is ValueType) return v;
			// Shared references between plain objects stay shared through the map. Unity writes
			// each plain serializable object inline, so shared references become separate copies
			// in a clone.
			if (map.TryGetValue(v, out object known)) return known;
			if (v is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, stub), i);
				return copy;
			}
			if (v is IList list) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				map[v] = copy;
				foreach (object item in list) copy.Add(CopyValue(item, map, stub));
				return copy;
			}
			if (v is IDictionary dict) {
				IDictionary copy = (IDictionary)Activator.CreateInstance(v.GetType());
				map[v] = copy;
				foreach (DictionaryEntry entry in dict) copy[CopyValue(entry.Key, map, stub)] = CopyValue(entry.Value, map, stub);
				return copy;
			}
			object n;
			try { n = Activator.CreateInstance(v.GetType(), true); } catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(v.GetType()); }
			map[v] = n;
			CopyFields(v, n, v.GetType(), map);
			return n;
		}
	}
}
