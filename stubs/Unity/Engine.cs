// Stand-in for the Unity engine: objects, components, messages, frames and scene loading.
// Plain, only what the game's scripts call; the host (example, tests) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Compares references only, so a destroyed object is not Equals(null) here; Unity's Equals
		/// treats a destroyed object as equal to null, as == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) {
			if(o != null) Engine.destroyQueue.Add(o);
		}
		public static void DontDestroyOnLoad(Object o) {
			Engine.Owner(o).keep = true;
		}
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = Engine.Owner(original);
			var map = new Dictionary<Object, Object>();
			GameObject clone = Engine.Clone(source, map);
			clone.name = source.name + "(Clone)";
			foreach(Component c in map.Values.OfType<Component>()) {
				for(Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						if((object)value != null && map.ContainsKey(value)) f.SetValue(c, map[value]);
					}
				}
			}
			if(clone.activeSelf) Engine.Activate(clone);
			return (T)map[original];
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal bool active = true;
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Turning an object off calls no OnDisable here, whereas Unity sends OnDisable to its
		/// enabled behaviours and those of its active children.
		/// </summary>
		public void SetActive(bool value) {
			if(active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if(!was && activeInHierarchy) Engine.Activate(this);
		}
		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault(c => !c.destroyed);
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			if(activeInHierarchy) Engine.Wake(c);
			return c;
		}
		/// <summary>
		/// A message that no component handles passes silently here; Unity's SendMessage logs an
		/// error for a missing receiver by default.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach(Component c in components.ToArray()) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		/// <summary>
		/// Inactive objects are searched too here, while Unity's GetComponentInChildren without
		/// includeInactive skips inactive GameObjects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			foreach(Transform child in transform.children) {
				if(found == null) found = child.GetComponentInChildren<T>();
			}
			return found;
		}
		// テキスト描画用 (ホスト側)
		internal virtual string Describe() { return null; }
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting enabled only stores the flag; Unity also sends OnEnable or OnDisable when an
		/// active behaviour's enabled changes.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Whatever the routine yields, its next step runs in Step's next coroutine pass, which for
		/// a routine started in Start or Update is the same frame. Unity waits for the yielded
		/// instruction, at least until the next frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			if(routine.MoveNext()) Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}
	}

	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Transform parent {
			get { return parentTransform; }
			set {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null) value.children.Add(this);
			}
		}
		public Transform FindChild(string name) {
			return children.FirstOrDefault(c => c.name == name && !c.destroyed);
		}
	}

	public class BoxCollider : Component {
		public bool enabled { get; set; } = true;
	}

	/// <summary>The host's side of the engine: scenes, frames, input and the text renderer.</summary>
	public static class Engine {
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static AsyncOperation loading;
		internal static KeyCode keyDown;
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string deviceId = Environment.MachineName;
		public static readonly List<string> log = new List<string>();

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Plays one frame; key is down for it.</summary>
		public static void Step(KeyCode key = KeyCode.None) {
			keyDown = key;
			Time.deltaTime = FrameTime * Time.timeScale;
			if(loading != null && loading.allowSceneActivation) {
				AsyncOperation op = loading;
				loading = null;
				foreach(GameObject root in Roots.Where(o => !o.keep)) DestroyNow(root);
				scenes[op.sceneName]();
				Application.loadedLevelName = op.sceneName;
				op.isDone = true;
			}
			List<Behaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToList();
			foreach(Behaviour b in live) {
				if(!b.started && Runs(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach(Behaviour b in live) if(b.started && Runs(b)) Call(b, "Update");
			foreach(var co in coroutines.ToList()) {
				bool more = false;
				if(co.Key != null) {
					try { more = co.Value.MoveNext(); } catch(Exception e) { Debug.LogError(e); }
				}
				if(!more) coroutines.Remove(co);
			}
			foreach(Behaviour b in live) if(b.started && Runs(b)) Call(b, "LateUpdate");
			foreach(Object o in destroyQueue.ToList()) {
				GameObject go = o as GameObject;
				if(go != null) DestroyNow(go);
				else if(o.destroyed == false) {
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
				}
			}
			destroyQueue.Clear();
			keyDown = KeyCode.None;
		}

		private static List<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToList(); } }
		internal static GameObject Owner(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		private static bool Runs(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>The object at a path of names from its root, e.g. "Title/Window/Close" (the first that has the whole path).</summary>
		public static GameObject Find(string path) {
			Transform t = Find(Roots.Select(o => o.transform), path.Split('/'), 0);
			return t == null ? null : t.gameObject;
		}
		private static Transform Find(IEnumerable<Transform> candidates, string[] names, int i) {
			foreach(Transform t in candidates.Where(c => c.name == names[i] && !c.destroyed).ToList()) {
				Transform found = i == names.Length - 1 ? t : Find(t.children, names, i + 1);
				if(found != null) return found;
			}
			return null;
		}

		/// <summary>The player taps it.</summary>
		public static bool Click(string path) {
			GameObject go = Find(path);
			if(go == null || !go.activeInHierarchy) return false;
			go.SendMessage("OnClick");
			return true;
		}

		/// <summary>Each active object's path with its label's text and its sprite's name and alpha.</summary>
		public static string Render() {
			var text = new StringBuilder();
			foreach(GameObject root in Roots) Render(root.transform, root.name, text);
			return text.ToString();
		}
		private static void Render(Transform t, string path, StringBuilder text) {
			if(!t.gameObject.activeSelf) return;
			text.Append(path);
			foreach(Component c in t.gameObject.components) {
				string d = c.Describe();
				if(d != null) text.Append(' ').Append(d);
			}
			text.AppendLine();
			foreach(Transform child in t.children) Render(child, path + "/" + child.name, text);
		}

		/// <summary>Back to an empty world (tests).</summary>
		public static void Reset() {
			foreach(GameObject root in Roots) DestroyNow(root);
			destroyQueue.Clear();
			coroutines.Clear();
			loading = null;
			Application.loadedLevelName = null;
			log.Clear();
			Time.timeScale = 1f;
			platform = RuntimePlatform.Android;
		}

		internal static void Activate(GameObject go) {
			foreach(Component c in go.components.ToList()) {
				if(!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach(Transform child in go.transform.children.ToList()) {
				if(child.gameObject.activeSelf) Activate(child.gameObject);
			}
		}

		internal static void Wake(Component c) {
			if(!c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if(b != null && b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
			var clone = new GameObject(source.name);
			clone.active = source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localRotation = source.transform.localRotation;
			foreach(Component c in source.components.Where(c => !(c is Transform) && !c.destroyed)) {
				// Components are memberwise copies, so every field carries over, private and
				// non-serialized ones included, and lists stay shared with the original; Unity's
				// Instantiate copies only serialized fields.
				var copy = (Component)c.Copy();
				copy.awoken = copy.started = false;
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach(Transform child in source.transform.children) Clone(child.gameObject, map).transform.parent = clone.transform;
			return clone;
		}

		internal static void DestroyNow(GameObject go) {
			foreach(Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			go.destroyed = true;
			foreach(Component c in go.components) c.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		/// <summary>Sends a message: the method of that name on the type or its base types, private ones too.</summary>
		internal static void Call(Component c, string name, object value = null) {
			var key = new KeyValuePair<Type, string>(c.GetType(), name);
			MethodInfo m;
			if(!methods.TryGetValue(key, out m)) {
				for(Type t = key.Key; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[key] = m;
			}
			if(m == null) return;
			ParameterInfo[] p = m.GetParameters();
			try {
				m.Invoke(c, p.Length == 0 ? null : new[] { value == null || p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType) });
			} catch(TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}
}
