// Stand-in for Unity's player loop: the scene table, the frame loop with a fixed time step, messages by reflection and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Runs the engine's part for the built game: the start registers the scenes and steps the frames.</summary>
	public static class EngineLoop
	{
		const float DefaultFrameStep = 1f / 30f;

		/// <summary>Seconds of game time that one frame lasts.</summary>
		public static float FrameStep = DefaultFrameStep;

		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal static string SceneForNewObjects = "";

		static readonly Dictionary<string, Type[]> sceneTable = new Dictionary<string, Type[]>();
		static readonly Dictionary<string, Action<GameObject>> sceneBuilders = new Dictionary<string, Action<GameObject>>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<string> loadedScenes = new List<string>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		class SceneLoad
		{
			public string name;
			public bool additive, unload;
			public AsyncOperation operation;
		}

		/// <summary>True once Application.Quit was called: Run stops.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Fired with a scene's name once it is loaded.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Adds a scene to the table: its root objects, each holding one component of the given types.</summary>
		public static void RegisterScene(string name, params Type[] rootComponents)
		{
			if (!sceneTable.ContainsKey(name)) sceneOrder.Add(name);
			sceneTable[name] = rootComponents;
			sceneBuilders.Remove(name);
		}

		/// <summary>Stand-in only: a scene whose root holds the component; build adds the scene's other objects to the root before it wakes (forgotten at Reset).</summary>
		public static void RegisterScene(string name, Type rootComponent, Action<GameObject> build)
		{
			RegisterScene(name, rootComponent);
			sceneBuilders[name] = build;
		}

		public static IList<string> RegisteredScenes { get { return sceneOrder.AsReadOnly(); } }

		internal static string ActiveScene { get { return SceneForNewObjects; } }

		internal static IEnumerable<GameObject> AllObjects { get { return objects.ToArray(); } }

		internal static AsyncOperation QueueSceneLoad(string name, bool additive, bool unload)
		{
			AsyncOperation op = new AsyncOperation();
			if (!unload && (name == null || !sceneTable.ContainsKey(name)))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			sceneLoads.Add(new SceneLoad { name = name, additive = additive, unload = unload, operation = op });
			return op;
		}

		/// <summary>Runs frames until Application.Quit or maxFrames; returns how many ran.</summary>
		public static int Run(int maxFrames)
		{
			int n = 0;
			while (n < maxFrames && !QuitRequested)
			{
				Step();
				n++;
			}
			return n;
		}

		/// <summary>One frame: Start, Update, coroutines, animations, LateUpdate, OnGUI, end-of-frame coroutines, destruction, scene loads.</summary>
		public static void Step()
		{
			Time.Advance(FrameStep);
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.enabledState && !mb.started && !mb.isDestroyed)
				{
					mb.started = true;
					SendMessage(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.enabledState && mb.started && !mb.isDestroyed) SendMessage(mb, "Update");
			ResumeCoroutines(false);
			Animation.StepAll(Time.deltaTime);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.enabledState && mb.started && !mb.isDestroyed) SendMessage(mb, "LateUpdate");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.enabledState && mb.started && !mb.isDestroyed) SendMessage(mb, "OnGUI");
			ResumeCoroutines(true);
			for (int i = delayedDestroys.Count - 1; i >= 0; i--)
			{
				if (delayedDestroys[i].Value <= Time.time)
				{
					destroyQueue.Add(delayedDestroys[i].Key);
					delayedDestroys.RemoveAt(i);
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued) DestroyNow(o);
			}
			LoadQueuedScenes();
		}

		/// <summary>Destroys every object and forgets the loaded scenes, the registered prefabs and scene objects, the time and the frame step (the scene table stays).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			sceneLoads.Clear();
			sceneBuilders.Clear();
			loadedScenes.Clear();
			SceneForNewObjects = "";
			QuitRequested = false;
			FrameStep = DefaultFrameStep;
			Resources.Reset();
			Time.Reset();
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			routines.RemoveAll(c => c.done);
			foreach (Coroutine c in routines.ToArray())
				if (c.Ready(endOfFrame)) c.Step();
		}

		static void LoadQueuedScenes()
		{
			while (sceneLoads.Count > 0)
			{
				SceneLoad load = sceneLoads[0];
				sceneLoads.RemoveAt(0);
				if (load.unload)
				{
					UnloadScene(load.name);
					loadedScenes.Remove(load.name);
					load.operation.Finish();
					continue;
				}
				if (!load.additive)
				{
					foreach (string loaded in loadedScenes.ToArray()) UnloadScene(loaded);
					loadedScenes.Clear();
				}
				loadedScenes.Add(load.name);
				string previous = SceneForNewObjects;
				SceneForNewObjects = load.name;
				Debug.Log("Loaded scene " + load.name);
				Action<GameObject> build;
				sceneBuilders.TryGetValue(load.name, out build);
				foreach (Type root in sceneTable[load.name])
				{
					GameObject go = new GameObject(root.Name);
					go.SetActive(false);
					go.AddComponent(root);
					if (build != null) build(go);
					go.SetActive(true);
				}
				if (load.additive && previous.Length > 0) SceneForNewObjects = previous;
				load.operation.Finish();
				SceneLoaded?.Invoke(load.name);
			}
		}

		/// <summary>Unloads a loaded scene at once (its root objects are destroyed); false when it is not loaded.</summary>
		internal static bool UnloadSceneNow(string name)
		{
			if (!loadedScenes.Contains(name)) return false;
			UnloadScene(name);
			loadedScenes.Remove(name);
			return true;
		}

		static void UnloadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.isDestroyed && go.transform.parent == null && go.sceneName == name) DestroyNow(go);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

		internal static void Register(Coroutine c) { routines.Add(c); }

		internal static void DestroyAtFrameEnd(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		internal static void DestroyLater(Object o, float time) { delayedDestroys.Add(new KeyValuePair<Object, float>(o, time)); }

		/// <summary>Destroys at once: OnDisable and OnDestroy run, the object leaves its parent and == null from then on.</summary>
		internal static void DestroyNow(Object o)
		{
			if (o.isDestroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) ActiveChanged(go, false);
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) SendMessage(mb, "OnDestroy");
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					g.OnObjectDestroyed();
					objects.Remove(g);
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb) behaviours.Remove(mb);
				}
				return;
			}
			Component component = o as Component;
			if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			if (component is MonoBehaviour behaviour)
			{
				behaviour.Deactivate(true);
				if (behaviour.awoken) SendMessage(behaviour, "OnDestroy");
				behaviours.Remove(behaviour);
			}
			if (component != null && component.gameObject != null) component.gameObject.components.Remove(component);
			o.OnObjectDestroyed();
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
		}

		/// <summary>Runs OnEnable/Awake (or OnDisable) on the behaviours whose GameObject came to (or left) the active hierarchy.</summary>
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.isDestroyed) continue;
				if (nowActive)
				{
					if (!go.activeInHierarchy) return;
					mb.Activate();
				}
				else mb.Deactivate(true);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if (list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(x, m))) continue;
					list.Add(m);
				}
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		/// <summary>Calls the named method of the behaviour (with arg when it takes one); a returned IEnumerator runs as a coroutine.</summary>
		internal static object Call(MonoBehaviour target, string method, object arg, bool returnRoutine)
		{
			MethodInfo chosen = null;
			object[] args = null;
			foreach (MethodInfo m in Methods(target.GetType(), method))
			{
				ParameterInfo[] ps = m.GetParameters();
				object a = ps.Length == 1 && arg is AnimationEvent e ? EventParameter(e, ps[0].ParameterType) : arg;
				if (ps.Length == 1 && (a == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(a))) { chosen = m; args = new[] { a }; break; }
				if (ps.Length == 0 && chosen == null) chosen = m;
			}
			if (chosen == null) return null;
			object result;
			try
			{
				result = chosen.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			if (!returnRoutine && result is IEnumerator routine && target.isActiveAndEnabled) target.StartCoroutine(routine);
			return result;
		}

		/// <summary>What an animation event hands a method taking that type, as in Unity: its int, float, string or Object parameter, else the event itself.</summary>
		static object EventParameter(AnimationEvent e, Type type)
		{
			if (type == typeof(int)) return e.intParameter;
			if (type == typeof(float)) return e.floatParameter;
			if (type == typeof(string)) return e.stringParameter;
			return typeof(Object).IsAssignableFrom(type) ? e.objectReferenceParameter : e;
		}

		/// <summary>True when the behaviour has a method of that name that a message can call.</summary>
		internal static bool HasMethod(MonoBehaviour target, string method) { return Methods(target.GetType(), method).Length > 0; }

		internal static void SendMessage(MonoBehaviour target, string message) { Call(target, message, null, false); }
	}
}
