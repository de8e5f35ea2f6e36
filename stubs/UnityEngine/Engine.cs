// Stand-in for the Unity player loop, headless: a simulated clock (every frame is 1/30 s), the lifecycle calls by
// reflection (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, deferred Destroy, scene
// loading through registered builders, and the input that a host or a test feeds for one frame.
// Engine's public members are the one API beside Unity's, for the host and the tests. Not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<Type, bool> leafTypes = new Dictionary<Type, bool>();
		static readonly List<Action> pendingInput = new List<Action>();
		static (string name, AsyncOperation op)? pendingScene;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static bool BuildingAsset;
		internal static int frame;
		internal static float sceneStart;

		/// <summary>Called once a frame after the coroutines (tweens and animations run here).</summary>
		public static event Action OnFrame;
		/// <summary>Where Resources.Load finds data files (the repo's Resources/ folder).</summary>
		public static string ResourcesRoot = "Resources";
		public static bool QuitRequested { get; internal set; }
		/// <summary>Exceptions the game's code threw this run; each was logged and the frame went on, as in Unity.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Runs a call of the game's code: an exception is logged and kept in Errors, as Unity logs it.</summary>
		public static void Guard(Action call)
		{
			try { call(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
				Errors.Add(e);
				Debug.LogException(e);
			}
		}
		public static string ActiveScene { get; private set; } = "";

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		/// <summary>A prefab that Resources.Load(path) gives; built once, as an asset outside the scene.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
		/// <summary>Builds a prefab (an asset: no lifecycle, not in the scene) with the given builder.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = BuildingAsset;
			BuildingAsset = true;
			try { return build(); } finally { BuildingAsset = was; }
		}
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject go) && go != null) return go;
			if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
			return prefabs[path] = BuildAsset(build);
		}

		/// <summary>A new component; one with no parameterless constructor (a prefab held it) gets only its base's.</summary>
		internal static Component Create(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Component)Activator.CreateInstance(type, true);
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Type b = type.BaseType;
			while (b.GetConstructor(Type.EmptyTypes) == null) b = b.BaseType;
			b.GetConstructor(Type.EmptyTypes).Invoke(c, null);
			return (Component)c;
		}

		internal static GameObject BlankPrefab(string path)
		{
			return Prefab(path) ?? (prefabs[path] = BuildAsset(() => new GameObject(Path.GetFileName(path))));
		}

		/// <summary>Marks an object whose children the start gave in full: Find under it gives null for a missing one.</summary>
		public static GameObject Complete(GameObject go) { go.complete = true; return go; }

		/// <summary>Loads a scene now: the end of this frame's work, as SceneManager.LoadScene would.</summary>
		public static void LoadScene(string name) { SceneManagement.SceneManager.LoadScene(name); Step(); }

		/// <summary>Destroys every object and forgets scenes, prefabs, time, input and the stores' achievements;
		/// PlayerPrefs are reloaded.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); routines.Clear(); destroys.Clear();
			scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); pendingInput.Clear();
			keysDown.Clear(); keysUp.Clear(); pendingScene = null; OnFrame = null; Errors.Clear();
			frame = 0; sceneStart = 0; QuitRequested = false; ActiveScene = "";
			PlayerPrefs.Reload();
			((HashSet<string>)Steamworks.SteamUserStats.Achieved).Clear();
			((HashSet<string>)rail.rail_api.Achieved).Clear();
			((List<string>)GameAnalyticsSDK.GameAnalytics.Events).Clear();
		}

		// ---- input that the host and the tests feed for the next frame ----
		public static void PressKey(KeyCode key) { pendingInput.Add(() => { keysDown.Add(key); keysUp.Add(key); }); }
		/// <summary>A mouse click on the object: pointer down, up and click, sent to the nearest handler up the tree.</summary>
		public static void Click(GameObject go)
		{
			pendingInput.Add(() =>
			{
				keysDown.Add(KeyCode.Mouse0); keysUp.Add(KeyCode.Mouse0);
				if (!go || !go.activeInHierarchy) { Debug.Log("click: " + (go ? go.name : "object") + " is not active"); return; }
				Pointer<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
				Pointer<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
				Pointer<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
			});
		}
		public static void PointerDown(GameObject go) { pendingInput.Add(() => { keysDown.Add(KeyCode.Mouse0); Pointer<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e)); }); }
		public static void PointerUp(GameObject go) { pendingInput.Add(() => { keysUp.Add(KeyCode.Mouse0); Pointer<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e)); }); }
		public static void PointerEnter(GameObject go) { pendingInput.Add(() => Pointer<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e))); }
		public static void PointerExit(GameObject go) { pendingInput.Add(() => Pointer<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e))); }
		static void Pointer<T>(GameObject go, Action<T, PointerEventData> send) where T : class
		{
			var e = new PointerEventData(EventSystem.current);
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				var handlers = t.gameObject.components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
				if (handlers.Count == 0) continue;
				foreach (T h in handlers) Guard(() => send(h, e));
				return;
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			foreach (Action a in pendingInput.ToArray()) { pendingInput.Remove(a); a(); }
			for (bool more = true; more;)
			{
				more = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; more = true; Call(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
			RunRoutines(false);
			if (OnFrame != null) foreach (Action a in OnFrame.GetInvocationList()) Guard(a);
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			RunRoutines(true);
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time + 1e-4f) { destroys.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
			keysDown.Clear(); keysUp.Clear();
			if (pendingScene != null)
			{
				var (name, op) = pendingScene.Value;
				pendingScene = null;
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				ActiveScene = name;
				sceneStart = Time.time + FrameTime;
				if (!scenes.TryGetValue(name, out Action build)) throw new InvalidOperationException("scene not registered: " + name);
				build();
				op?.Finish();
			}
			frame++;
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void Run(float seconds) { int n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); for (int i = 0; i < n && !QuitRequested; i++) Step(); }

		internal static void RequestScene(string name, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("scene not registered: " + name);
			pendingScene = (name, op);
		}

		// ---- object registry and lifecycle ----
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }
		public static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null); }

		/// <summary>True for a type that GetComponent adds when missing: concrete, and no other type derives from it.</summary>
		internal static bool IsConcreteLeaf(Type t)
		{
			if (leafTypes.TryGetValue(t, out bool leaf)) return leaf;
			leaf = typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t != typeof(Transform)
				&& !AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } }).Any(x => x.BaseType == t);
			return leafTypes[t] = leaf;
		}

		internal static void Added(Component c)
		{
			Inspector.Fill(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (!c.go.isAsset && c.go.activeInHierarchy) Wake(c);
		}
		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (!(c is MonoBehaviour)) { Call(c, "Awake"); if (c is Behaviour cb && cb.enabled) Call(c, "OnEnable"); return; }
			Call(c, "Awake");
			if (!c.destroyed && ((Behaviour)c).enabled && c.go.activeInHierarchy) Call(c, "OnEnable");
		}
		/// <summary>A clone made by Instantiate comes alive: its MonoBehaviours join the loop, Awake/OnEnable run.</summary>
		internal static void Enter(GameObject root)
		{
			var all = root.GetComponentsInChildren<Component>(true);
			foreach (Component c in all) if (c is MonoBehaviour mb) behaviours.Add(mb);
			foreach (Component c in all) if (c.go.activeInHierarchy) Wake(c);
		}
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.GetComponentsInChildren<Component>(true))
			{
				if (c.destroyed || c.go.isAsset || !c.go.activeSelf) continue;
				if (nowActive) { if (!c.awoken) Wake(c); else if (c is Behaviour b && b.enabled) Call(c, "OnEnable"); }
				else if (c.awoken && c is Behaviour b && b.enabled)
				{
					if (c is MonoBehaviour mb) StopRoutines(mb);
					Call(c, "OnDisable");
				}
			}
		}

		internal static void ScheduleDestroy(Object o, float t) { destroys.Add((o, Time.time + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				go.transform.SetParent(null, false);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.go); return; }
				if (c.awoken && c is Behaviour b && b.enabled && c.go.activeInHierarchy) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
				if (c is MonoBehaviour mb) { StopRoutines(mb); behaviours.Remove(mb); }
				c.go?.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static void Call(Object target, string name)
		{
			Type t = target.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo m))
			{
				for (Type x = t; x != null && m == null; x = x.BaseType)
					m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsAbstract);
				methods[(t, name)] = m;
			}
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new object[1] : null;
			object result = null;
			Guard(() => result = m.Invoke(target, args));
			if (result is IEnumerator routine && target is MonoBehaviour mb && (name == "Start" || name == "OnEnable" || name == "Awake")) StartRoutine(mb, routine);
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in routines) if (co.owner == (object)owner) co.done = true;
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done || (co.owner != null && co.owner.destroyed)) { routines.Remove(co); continue; }
				bool ready;
				if (co.wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) continue;
				else if (co.wait is WaitForSeconds) ready = Time.time + 1e-4f >= co.resumeAt;
				else if (co.wait is Coroutine inner) ready = inner.done;
				else if (co.wait is AsyncOperation op) ready = op.isDone;
				else ready = true;
				if (ready) Advance(co);
				if (co.done) routines.Remove(co);
			}
		}
		static void Advance(Coroutine co)
		{
			co.wait = null;
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more = false, failed = true;
				Guard(() => { more = top.MoveNext(); failed = false; });
				if (failed) break;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		/// <summary>The object at a path of names from a root, e.g. Canvas/MainMenu(Clone)/plan_button (an active one
		/// first where names repeat).</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			Transform t = Roots().Select(g => g.transform).FirstOrDefault(r => r.name == parts[0]);
			for (int i = 1; t != null && i < parts.Length; i++)
				t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf) ?? t.children.FirstOrDefault(c => c.name == parts[i]);
			if (t == null) throw new ArgumentException("no object at " + path);
			return t.gameObject;
		}

		/// <summary>Sets the value of the Slider, Toggle or InputField on the object.</summary>
		public static void Set(GameObject go, string value)
		{
			if (go.GetComponents<UI.Slider>().FirstOrDefault() is UI.Slider s) s.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
			else if (go.GetComponents<UI.Toggle>().FirstOrDefault() is UI.Toggle t) t.isOn = bool.Parse(value);
			else if (go.GetComponents<UI.InputField>().FirstOrDefault() is UI.InputField f) f.text = value;
			else throw new ArgumentException("nothing to set on " + go.name);
		}

		/// <summary>The active tree under root (all roots when null): one line per object, with each Text's content;
		/// blank placeholders (nothing on them, nothing under them) are left out.</summary>
		public static string Show(GameObject root = null)
		{
			var sb = new System.Text.StringBuilder();
			void Walk(Transform t, int depth)
			{
				if (!t.gameObject.activeSelf || t.childCount == 0 && t.gameObject.components.Count == 1) return;
				sb.Append(new string(' ', depth * 2)).Append(t.name);
				foreach (Component c in t.gameObject.components)
					if (c is UI.Text tx) sb.Append(" \"").Append(tx.text?.Replace("\n", "\\n")).Append('"');
					else if (c is UI.Slider s) sb.Append(" [slider ").Append(s.value).Append(']');
				sb.Append('\n');
				foreach (Transform c in t.children.ToArray()) Walk(c, depth + 1);
			}
			if (root != null) Walk(root.transform, 0);
			else foreach (GameObject r in Roots()) Walk(r.transform, 0);
			return sb.ToString();
		}
	}
}
