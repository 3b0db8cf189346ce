// Stand-in for the engine's player loop, time, coroutines and scene loading (UnityEngine,
// UnityEngine.SceneManagement). Not the engine: EngineHost is the host's part, which runs frames,
// sends touches and keys, and resets the world between runs; Engine keeps the live objects and
// calls the scripts' messages by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Every line the game logged since the last Reset, and the exceptions its messages threw.
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static bool echo = true;

		// Placeholder art by Resources path, as the project's asset folders would hold it.
		public static readonly Dictionary<string, Object[]> resources = new Dictionary<string, Object[]>();

		public static void Step(float deltaTime = 1f / 60f) { Engine.Frame(deltaTime); }

		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
			{
				Engine.Frame(deltaTime);
			}
		}

		// A touch of one finger at a screen point for the next frame; the mouse position follows it.
		public static void Touch(TouchPhase phase, Vector2 screenPosition, int fingerId = 0)
		{
			Input.touchList.Add(new Touch { fingerId = fingerId, phase = phase, position = screenPosition });
			Input.mousePosition = screenPosition;
		}

		// A tap at a world point: the press in one frame, the release in the next.
		public static void Tap(Vector3 worldPosition)
		{
			Vector2 p = Camera.main.WorldToScreenPoint(worldPosition);
			Touch(TouchPhase.Began, p);
			Step();
			Touch(TouchPhase.Ended, p);
			Step();
		}

		// A drag between world points: press, moves over the given frames, release.
		public static void Drag(Vector3 from, Vector3 to, int frames = 10)
		{
			Touch(TouchPhase.Began, Camera.main.WorldToScreenPoint(from));
			Step();
			for (int i = 1; i <= frames; i++)
			{
				Touch(TouchPhase.Moved, Camera.main.WorldToScreenPoint(Vector3.Lerp(from, to, (float)i / frames)));
				Step();
			}
			Touch(TouchPhase.Ended, Camera.main.WorldToScreenPoint(to));
			Step();
		}

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		// A prefab: a template that is not in any scene, so it gets no messages until instantiated.
		public static GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.isPrefab = true;
			foreach (var c in components)
			{
				go.AddComponent(c);
			}
			return go;
		}

		// Destroys every object and clears time, input, scenes, logs and the saved-prefs cache.
		public static void Reset()
		{
			// Scripts may make new objects while they are torn down; those go too.
			for (int pass = 0; pass < 10 && Engine.objects.Count > 0; pass++)
			{
				foreach (var go in Engine.objects.Where(g => g.transform.parent == null).ToArray())
				{
					Engine.DestroyNow(go);
				}
			}
			Engine.objects.Clear();
			Engine.coroutines.Clear();
			Engine.invokes.Clear();
			Engine.pendingDestroy.Clear();
			SceneManager.Reset();
			Time.Reset();
			Input.touchList.Clear();
			Input.keysDown.Clear();
			PlayerPrefs.Reset();
			log.Clear();
			exceptions.Clear();
			resources.Clear();
		}
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToArray(); }

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (type == typeof(GameObject))
			{
				return Live().Cast<Object>();
			}
			return Live().SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed)).Cast<Object>();
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray(); }

		internal static IEnumerable<GameObject> Tree(GameObject root, bool includeInactive)
		{
			if (!includeInactive && !root.activeInHierarchy)
			{
				yield break;
			}
			yield return root;
			foreach (var c in root.transform.children.ToArray())
			{
				foreach (var g in Tree(c.gameObject, includeInactive))
				{
					yield return g;
				}
			}
		}

		internal static Transform TransformOf(Object o) { return (o as GameObject)?.transform ?? (o as Component)?.transform; }

		// ---- messages

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				var all = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = all.FirstOrDefault(m => m.GetParameters().Length == args) ?? all.FirstOrDefault();
			}
			return methods[key] = found;
		}

		internal static bool Call(Component target, string name, object arg = null, bool optionalArg = false)
		{
			var m = FindMethod(target.GetType(), name, arg == null && !optionalArg ? 0 : 1);
			if (m == null)
			{
				return false;
			}
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Awake(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.awoken)
			{
				return;
			}
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now)
			{
				return;
			}
			foreach (var g in Tree(go, true).ToArray())
			{
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (now && g.activeInHierarchy)
					{
						if (!mb.awoken)
						{
							Awake(mb);
						}
						else if (mb.enabled && !mb.onEnabled)
						{
							mb.onEnabled = true;
							Call(mb, "OnEnable");
						}
					}
					else if (!now)
					{
						Disable(mb);
						StopCoroutines(mb, c => true);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
			else if (!mb.enabled)
			{
				Disable(mb);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
		}

		// Messages sent to every live script, such as OnLevelWasLoaded.
		internal static void Broadcast(string name, object arg)
		{
			foreach (var mb in Behaviours())
			{
				if (!mb.destroyed && mb.awoken)
				{
					Call(mb, name, arg, true);
				}
			}
		}

		// ---- destruction

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj == null)
			{
				return;
			}
			if (t > 0)
			{
				invokes.Add(new KeyValuePair<float, Action>(Time.time + t, () => DestroyNow(obj)));
			}
			else
			{
				pendingDestroy.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			var go = obj as GameObject;
			if (go != null)
			{
				go.transform.parent?.children.Remove(go.transform);
				foreach (var g in Tree(go, true).Reverse().ToArray())
				{
					foreach (var c in g.components.ToArray())
					{
						DestroyComponent(c);
					}
					g.destroyed = true;
					objects.Remove(g);
				}
				return;
			}
			var comp = obj as Component;
			// Destroying a Transform is ignored without a word here; Unity logs an error that
			// destroying the transform component is not allowed.
			if (comp is Transform)
			{
				return;
			}
			if (comp != null)
			{
				comp.gameObject.components.Remove(comp);
				DestroyComponent(comp);
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				StopCoroutines(mb, x => true);
				if (mb.awoken)
				{
					Call(mb, "OnDestroy");
				}
			}
			c.destroyed = true;
		}

		// ---- instantiate

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			var root = CopyTree(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			root.isPrefab = true;
			foreach (var pair in map.ToArray())
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			if (parent == null || worldPositionStays)
			{
				root.transform.position = srcRoot.transform.position;
				root.transform.rotation = srcRoot.transform.rotation;
			}
			root.transform.SetParent(parent, worldPositionStays);
			root.isPrefab = false;
			ActiveChanged(root, false);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = go;
			var srcT = src.transform;
			if (srcT is RectTransform)
			{
				go.AddComponent<RectTransform>();
			}
			map[srcT] = go.transform;
			go.transform.localPosition = srcT.localPosition;
			go.transform.localRotation = srcT.localRotation;
			go.transform.localScale = srcT.localScale;
			foreach (var c in src.components.Skip(1))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in srcT.children)
			{
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			}
			return go;
		}

		// What the engine serializes is copied: public and [SerializeField] fields of the scripts,
		// and the whole state of the engine's own components. References into the copied tree
		// are pointed at the copies.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour)
			{
				typeof(Behaviour).GetField("isEnabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dst, ((Behaviour)src).enabled);
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(flags))
				{
					if (engineType || Serialized(f))
					{
						f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
					}
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
			{
				return false;
			}
			var t = f.FieldType;
			return !typeof(Delegate).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>)) && !t.IsInterface;
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in the copy, while Unity's serializer has no null for fields
			// of serializable classes, so the clone gets a new instance there.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate)
			{
				return v;
			}
			object mapped;
			if (v is Object)
			{
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			var type = v.GetType();
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
				{
					a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				}
				return a;
			}
			if (v is IList && type.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)v)
				{
					list.Add(CopyValue(item, map, depth + 1));
				}
				return list;
			}
			if (v is IDictionary)
			{
				return Activator.CreateInstance(type, v);
			}
			bool engineClass = type.Assembly == typeof(Object).Assembly;
			// A public field whose class is not [Serializable], or a value nested deeper than
			// depth 7, is shared by the clone and the original here; Unity does not serialize such
			// a field, so its clone keeps the field initializer's value.
			if (type.IsValueType || depth > 7 || !(engineClass || type.IsSerializable))
			{
				return v;
			}
			var copy = Activator.CreateInstance(type, true);
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var f in type.GetFields(flags).Where(f => engineClass || Serialized(f)))
			{
				f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			}
			return copy;
		}

		// ---- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				co.done = true;
				return;
			}
			var wait = co.routine.Current;
			co.frame = Time.frameCount;
			var seconds = wait as WaitForSeconds;
			if (seconds != null)
			{
				co.until = Time.time + seconds.seconds;
			}
			var nested = wait as IEnumerator;
			if (nested != null)
			{
				wait = StartCoroutine(co.owner, nested, null);
			}
			co.wait = wait;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || Time.frameCount <= co.frame)
			{
				return false;
			}
			if (co.wait is WaitForSeconds)
			{
				return Time.time >= co.until - 1e-5f;
			}
			if (co.wait is AsyncOperation)
			{
				return ((AsyncOperation)co.wait).isDone;
			}
			if (co.wait is Coroutine)
			{
				return ((Coroutine)co.wait).done;
			}
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (!co.done && Ready(co, endOfFrame))
				{
					Advance(co);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.Where(c => c.owner == (object)owner && which(c)))
			{
				co.done = true;
			}
		}

		internal static void Invoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () =>
			{
				if (mb != null && mb.isActiveAndEnabled)
				{
					Call(mb, name);
				}
			}));
		}

		// ---- the frame

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.started && mb.isActiveAndEnabled; }

		internal static void Frame(float dt)
		{
			Time.Advance(dt);
			SceneManager.ProcessLoads();
			for (int pass = 0; pass < 10; pass++)
			{
				var starting = Behaviours().Where(mb => mb.awoken && !mb.started && mb.isActiveAndEnabled).ToArray();
				if (starting.Length == 0)
				{
					break;
				}
				foreach (var mb in starting)
				{
					if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled)
					{
						mb.started = true;
						Call(mb, "Start");
					}
				}
			}
			foreach (var name in new[] { "FixedUpdate", "Update" })
			{
				// FixedUpdate runs exactly once per frame here, and only a time scale of zero
				// skips it; Unity runs it on a fixed timestep, which can be zero or several times
				// in one frame.
				if (name == "FixedUpdate" && Time.timeScale == 0)
				{
					continue;
				}
				foreach (var mb in Behaviours())
				{
					if (Runs(mb))
					{
						Call(mb, name);
					}
				}
			}
			RunCoroutines(false);
			foreach (var due in invokes.Where(i => i.Key <= Time.time + 1e-5f).ToArray())
			{
				invokes.Remove(due);
				due.Value();
			}
			foreach (var mb in Behaviours())
			{
				if (Runs(mb))
				{
					Call(mb, "LateUpdate");
				}
			}
			RunCoroutines(true);
			while (pendingDestroy.Count > 0)
			{
				var o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Input.touchList.Clear();
			Input.keysDown.Clear();
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Only isDone is kept; Unity's AsyncOperation also has progress, priority,
	/// allowSceneActivation and a completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			// Adds the host's unscaled step rather than reading the wall clock as Unity does, so
			// it advances only as frames are run.
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>
	/// Only the handle, name and buildIndex are kept; Unity's Scene also offers IsValid, isLoaded,
	/// path, rootCount and GetRootGameObjects.
	/// </summary>
	public struct Scene
	{
		internal int handle;
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }

		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
		public override bool Equals(object o) { return o is Scene && this == (Scene)o; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		// Raised when a scene has loaded and before OnLevelWasLoaded: the host puts the scene's
		// objects in here, as the engine would read them from the scene file.
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		static Scene active;
		static int handles;
		static readonly Dictionary<string, int> buildIndexes = new Dictionary<string, int>();
		static readonly List<KeyValuePair<Scene, AsyncOperation>> pending = new List<KeyValuePair<Scene, AsyncOperation>>();
		static readonly List<LoadSceneMode> pendingModes = new List<LoadSceneMode>();
		internal static Scene? loading;

		internal static Scene creationScene { get { return loading ?? active; } }

		public static Scene GetActiveScene() { return active; }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			int index;
			// Any name loads and gets the next free build index here; Unity logs an error and
			// returns null for a scene that is not in the build settings.
			if (!buildIndexes.TryGetValue(sceneName, out index))
			{
				buildIndexes[sceneName] = index = buildIndexes.Count;
			}
			var op = new AsyncOperation();
			pending.Add(new KeyValuePair<Scene, AsyncOperation>(new Scene { handle = ++handles, name = sceneName, buildIndex = index }, op));
			pendingModes.Add(mode);
			return op;
		}


		/// <summary>
		/// Every queued load finishes at the start of the next Frame, all at once and in request
		/// order; unlike Unity, no activeSceneChanged or sceneUnloaded event is raised.
		/// </summary>
		internal static void ProcessLoads()
		{
			while (pending.Count > 0)
			{
				var scene = pending[0].Key;
				var op = pending[0].Value;
				var mode = pendingModes[0];
				pending.RemoveAt(0);
				pendingModes.RemoveAt(0);
				if (mode == LoadSceneMode.Single)
				{
					foreach (var go in Engine.objects.Where(g => g.transform.parent == null && !g.dontDestroy && !g.isPrefab).ToArray())
					{
						Engine.DestroyNow(go);
					}
					active = scene;
				}
				Debug.Log("Scene loaded: " + scene.name + (mode == LoadSceneMode.Additive ? " (additive)" : string.Empty));
				loading = scene;
				try
				{
					sceneLoaded?.Invoke(scene, mode);
				}
				finally
				{
					loading = null;
				}
				op.isDone = true;
				if (mode == LoadSceneMode.Single)
				{
					Engine.Broadcast("OnLevelWasLoaded", scene.buildIndex);
				}
			}
		}

		internal static void Reset()
		{
			pending.Clear();
			pendingModes.Clear();
			sceneLoaded = null;
			active = new Scene { handle = ++handles, name = "Init", buildIndex = -1 };
		}

		static SceneManager() { Reset(); }
	}
}
