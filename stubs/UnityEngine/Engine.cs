// Stand-in for the Unity engine's player loop, scene loading, prefab copying and coroutines. Not
// part of the engine's API: the host program (the example, the tests) registers scene builders and
// prefabs here and runs frames; the scripts see only the engine's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		/// <summary>A wait of whole frames ends on its last frame, whatever the rounding of the clock.</summary>
		const float TimeTolerance = 1e-4f;
		internal const string KeptScene = "DontDestroyOnLoad";

		internal static readonly List<GameObject> sRoots = new List<GameObject>();
		static readonly List<Component> sPendingAwake = new List<Component>();
		static int sDefer;
		static readonly List<Routine> sRoutines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action<string>> sSceneBuilders = new Dictionary<string, Action<string>>();
		static readonly List<KeyValuePair<string, bool>> sLoads = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, Object> sResources = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		internal static string sActiveScene = "", sLoadingScene;

		/// <summary>The last exception a script threw; the engine logs it and goes on, as the engine does.</summary>
		public static Exception lastException;

		#region Host

		/// <summary>Forgets every object, scene, resource, routine, key and the clock.</summary>
		public static void Reset()
		{
			foreach (GameObject root in sRoots.ToList()) DestroyNow(root);
			sRoots.Clear();
			sPendingAwake.Clear();
			sRoutines.Clear();
			sDestroyQueue.Clear();
			sSceneBuilders.Clear();
			sLoads.Clear();
			sResources.Clear();
			sActiveScene = "";
			sLoadingScene = null;
			sDefer = 0;
			lastException = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>The builder makes the scene's objects in code; null as the name serves every other name.</summary>
		public static void RegisterScene(string name, Action<string> build) { sSceneBuilders[name ?? ""] = build; }

		public static void RegisterResource(string path, Object asset) { sResources[path] = asset; }

		/// <summary>A prefab: an object outside every scene that runs nothing; copies of it do.</summary>
		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name);
			go.mIsAsset = true;
			sRoots.Remove(go);
			return go;
		}

		/// <summary>Objects made inside the scope wake (Awake, OnEnable) only when it ends.</summary>
		public static IDisposable DeferAwake()
		{
			sDefer++;
			return new Scope();
		}

		sealed class Scope : IDisposable
		{
			bool mDone;
			public void Dispose()
			{
				if (mDone) return;
				mDone = true;
				if (--sDefer == 0) FlushAwake();
			}
		}

		public static void RunSeconds(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>One frame: pending scene loads, Start, FixedUpdate, Update, coroutines, then destruction.</summary>
		public static void Frame()
		{
			// Each frame moves the clock on by a fixed 1/60 s times timeScale (see
			// Time.BeginFrame), while Unity's deltaTime follows the real time the frame took.
			Time.BeginFrame();
			Input.BeginFrame();
			LoadPendingScenes();
			List<Behaviour> live = LiveBehaviours();
			foreach (Behaviour b in live)
			{
				if (!b.mStarted && b.mAwoken && b.isActiveAndEnabled && !b.mDestroyed)
				{
					b.mStarted = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame, just before Update, on the frame's own
			// step. Unity instead runs it on a separate fixed timestep, zero or more times per
			// frame depending on how long the frame took.
			foreach (Behaviour b in live) if (b.mStarted && b.isActiveAndEnabled && !b.mDestroyed) Call(b, "FixedUpdate");
			foreach (Behaviour b in live) if (b.mStarted && b.isActiveAndEnabled && !b.mDestroyed) Call(b, "Update");
			RunRoutines();
			foreach (var item in sDestroyQueue.ToList())
			{
				if (item.Value > Time.time + TimeTolerance) continue;
				sDestroyQueue.Remove(item);
				DestroyNow(item.Key);
			}
			Input.EndFrame();
		}

		/// <summary>Every object in the scenes, parents before children.</summary>
		public static IEnumerable<GameObject> LiveObjects()
		{
			var all = new List<GameObject>();
			foreach (GameObject root in sRoots.ToList()) AddTree(root, all);
			return all;
		}

		static void AddTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform) AddTree(child.gameObject, all);
		}

		public static IEnumerable<GameObject> RootsOf(string scene)
		{
			return sRoots.Where(g => g.mScene == scene).ToList();
		}

		static List<Behaviour> LiveBehaviours()
		{
			return LiveObjects().SelectMany(g => g.mComponents.OfType<Behaviour>().ToList()).ToList();
		}

		#endregion

		#region Objects

		internal static void Register(GameObject go)
		{
			go.mScene = sLoadingScene ?? sActiveScene;
			sRoots.Add(go);
		}

		internal static Component Attach(GameObject go, Component c)
		{
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			if (c.mAwoken) return;
			if (sDefer > 0)
			{
				sPendingAwake.Add(c);
				return;
			}
			c.mAwoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.mEnabled && c.gameObject.activeInHierarchy && !c.mDestroyed) Call(c, "OnEnable");
		}

		static void FlushAwake()
		{
			while (sPendingAwake.Count > 0)
			{
				List<Component> pending = sPendingAwake.ToList();
				sPendingAwake.Clear();
				foreach (Component c in pending)
				{
					if (!c.mDestroyed && c.gameObject.activeInHierarchy) Wake(c);
				}
			}
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was != now) Propagate(go, now);
		}

		static void Propagate(GameObject go, bool now)
		{
			foreach (Component c in go.mComponents.ToList())
			{
				if (now)
				{
					if (!c.mAwoken) Wake(c);
					else if (c is Behaviour b && b.mEnabled) Call(c, "OnEnable");
				}
				else if (c.mAwoken)
				{
					if (c is Behaviour b && b.mEnabled) Call(c, "OnDisable");
					if (c is MonoBehaviour m) StopCoroutines(m);
				}
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.mActiveSelf) Propagate(child.gameObject, now);
			}
		}

		internal static void KeepAcrossLoads(Object obj)
		{
			Object.GameOf(obj).transform.root.gameObject.mScene = KeptScene;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.MinValue));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.mComponents.ToList()) DestroyComponent(c, go.activeInHierarchy);
				if (go.transform.parent != null) go.transform.parent.mChildren.Remove(go.transform);
				sRoots.Remove(go);
				go.mDestroyed = true;
				return;
			}
			var comp = (Component)obj;
			DestroyComponent(comp, comp.gameObject.activeInHierarchy);
			comp.gameObject.mComponents.Remove(comp);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.mAwoken)
			{
				if (active && c is Behaviour b && b.mEnabled) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			c.mDestroyed = true;
		}

		#endregion

		#region Messages

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (sMethods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			sMethods[key] = found;
			return found;
		}

		/// <summary>Calls the script's message method, if it has one; an exception is logged and play goes on.</summary>
		internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && (!hasArg || (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)))) return false;
			try
			{
				m.Invoke(c, ps.Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				lastException = e.InnerException;
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.mComponents.ToList())
			{
				if (!c.mDestroyed) received |= Call(c, name, arg, hasArg);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		#endregion

		#region Coroutines

		sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public float resumeAt;
			public Coroutine waitFor;
			public int steppedAt;
			public readonly Coroutine handle = new Coroutine();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.handle.isDone = true;
				return r.handle;
			}
			sRoutines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in sRoutines.Where(r => ReferenceEquals(r.owner, owner)).ToList())
			{
				r.handle.isDone = true;
				sRoutines.Remove(r);
			}
		}

		static void Step(Routine r)
		{
			r.steppedAt = Time.frameCount;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					lastException = e;
					Debug.LogError(e);
					r.stack.Clear();
					break;
				}
				if (!moved)
				{
					r.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					r.stack.Push(nested);
					continue;
				}
				r.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
				r.waitFor = y as Coroutine;
				return;
			}
			r.handle.isDone = true;
			sRoutines.Remove(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in sRoutines.ToList())
			{
				if (r.owner.mDestroyed || !r.owner.gameObject.activeInHierarchy)
				{
					sRoutines.Remove(r);
					continue;
				}
				if (r.steppedAt == Time.frameCount || r.resumeAt > Time.time + TimeTolerance || (r.waitFor != null && !r.waitFor.isDone)) continue;
				if (sRoutines.Contains(r)) Step(r);
			}
		}

		#endregion

		#region Scenes

		internal static void LoadScene(string name, bool additive) { sLoads.Add(new KeyValuePair<string, bool>(name, additive)); }

		static void LoadPendingScenes()
		{
			List<KeyValuePair<string, bool>> loads = sLoads.ToList();
			sLoads.Clear();
			foreach (var load in loads)
			{
				if (!load.Value)
				{
					foreach (GameObject root in sRoots.Where(g => g.mScene != KeptScene).ToList()) DestroyNow(root);
					sActiveScene = load.Key;
					Time.timeSinceLevelLoad = 0;
				}
				Action<string> build;
				if (!sSceneBuilders.TryGetValue(load.Key, out build) && !sSceneBuilders.TryGetValue("", out build))
				{
					Debug.LogError("Scene '" + load.Key + "' couldn't be loaded: no builder was registered for it.");
					continue;
				}
				// A log line is written for each scene load, which Unity does not do.
				Debug.Log("[scene] " + load.Key + (load.Value ? " loaded additively" : " loaded"));
				sLoadingScene = load.Key;
				using (DeferAwake()) build(load.Key);
				sLoadingScene = null;
			}
		}

		internal static Object LoadResource(string path)
		{
			Object found;
			if (sResources.TryGetValue(path, out found)) return found;
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path) ?? "");
			string file = System.IO.Path.GetFileName(path);
			if (!System.IO.Directory.Exists(dir)) return null;
			string match = System.IO.Directory.GetFiles(dir, file + ".*").FirstOrDefault();
			if (match == null) return null;
			string ext = System.IO.Path.GetExtension(match).ToLowerInvariant();
			// Only a sound file under a Resources folder beside the program loads, as an AudioClip
			// named after the file with nothing read from it. Any other extension gives null,
			// while Unity loads any asset type from its Resources folders.
			if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") return new AudioClip { name = file };
			return null;
		}

		#endregion

		#region Copies

		/// <summary>
		/// Copies the whole hierarchy of the original; references into it point into the copy, and
		/// serialized values (events, nested classes, arrays) are copied too.
		/// </summary>
		internal static Object Copy(Object original, Transform parent, Vector3? position, Quaternion? rotation = null)
		{
			GameObject source = Object.GameOf(original);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			using (DeferAwake())
			{
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
				{
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
				}
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.mActiveSelf = source.mActiveSelf;
			map[source] = copy;
			using (DeferAwake())
			{
				foreach (Component c in source.mComponents)
				{
					if (c.mDestroyed) continue;
					map[c] = c is Transform ? (c.GetType() == copy.transform.GetType() ? copy.transform : copy.AddComponent(c.GetType())) : Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
				}
				foreach (Transform child in source.transform)
				{
					CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
				}
			}
			return copy;
		}

		/// <summary>As the engine's serializer does, a new script gets its serialized classes and arrays made.</summary>
		internal static void CreateSerializedFields(Component c)
		{
			for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.GetValue(c) != null) continue;
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && f.FieldType.IsClass && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					{
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
				}
			}
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).mEnabled = b.mEnabled;
			if (from is Transform t)
			{
				var tt = (Transform)to;
				tt.localPosition = t.localPosition;
				tt.localRotation = t.localRotation;
				tt.localScale = t.localScale;
			}
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
			{
				CopyDeclaredFields(type, from, to, map);
			}
		}

		static void CopyDeclaredFields(Type type, object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), false);
				if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is Events.UnityEventBase e) return e.Copy();
			Type type = value.GetType();
			if (value is IList list)
			{
				var items = (IList)Activator.CreateInstance(type);
				foreach (object item in list) items.Add(CopyValue(item, map));
				return items;
			}
			// A delegate, or a value whose class is not marked Serializable, is shared by
			// reference with the copy. Unity's Instantiate does not serialize such fields, so in
			// its copy they keep the values a freshly made script has.
			if (value is Delegate || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object clone = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclaredFields(t, value, clone, map);
			return clone;
		}

		#endregion
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal bool isDone;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
