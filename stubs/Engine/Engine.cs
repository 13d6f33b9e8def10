// Stand-in for Unity's player loop (no Unity counterpart by this name): the host's API to register and load scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Game time per frame.</summary>
		public static float FrameTime = 1f / 30;
		/// <summary>Set by Application.Quit; the host stops after the frame.</summary>
		public static bool QuitRequested;
		public static string CurrentScene { get; private set; }
		public static int CurrentSceneIndex { get; private set; } = -1;
		public static int FrameCount { get; private set; }
		/// <summary>Exceptions thrown by messages and coroutines (logged and skipped, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Raised at the end of Reset, for other stand-ins to clear their state.</summary>
		public static event Action OnReset;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> endOfFrame = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLoad;
		static double fixedTime;
		static bool inFrame, quitSent;
		internal static int suspend;	// > 0: objects being built; Awake/OnEnable wait

		/// <summary>Live root objects, in creation order.</summary>
		public static IEnumerable<GameObject> RootObjects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null)
						yield return go;
			}
		}

		// ---- scenes ----
		/// <summary>A scene's builder creates its objects; scenes are indexed in registration order.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!builders.ContainsKey(name))
				sceneNames.Add(name);
			builders[name] = build;
		}

		/// <summary>
		/// Loads at once: destroys every root not kept by DontDestroyOnLoad, runs the builder, wakes the new objects
		/// (Awake/OnEnable), then sends OnLevelWasLoaded(index).
		/// </summary>
		public static void LoadScene(string name)
		{
			if (!builders.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			CurrentScene = name;
			CurrentSceneIndex = sceneNames.IndexOf(name);
			Build(build);
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.owner.activeInHierarchy)
					Send(c, "OnLevelWasLoaded", CurrentSceneIndex);
			Compact();
			if (!inFrame)
				SendQuit();
		}

		/// <summary>Runs build with waking held back, then wakes every active object (as a scene load does).</summary>
		public static void Build(Action build)
		{
			suspend++;
			try
			{
				build();
			}
			finally
			{
				suspend--;
			}
			foreach (GameObject go in RootObjects)
				Refresh(go);
		}

		static bool Known(string name)
		{
			if (name != null && builders.ContainsKey(name))
				return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
			return false;
		}

		internal static void RequestLoad(string name)
		{
			if (Known(name))
				pendingLoad = name;
		}

		internal static AsyncOperation RequestLoadAsync(string name)
		{
			if (!Known(name))
				return null;
			AsyncOperation op = new AsyncOperation { sceneName = name };
			asyncLoads.Add(op);
			return op;
		}

		static void ProcessLoads()
		{
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
			if (asyncLoads.Count == 0)
				return;
			AsyncOperation op = asyncLoads[0];
			// Progress climbs a fixed 0.3 per frame and is capped at 0.9, whatever the scene
			// holds, while Unity's progress follows the real loading. A request goes 0.3, 0.6,
			// then 0.9 over three frames and loads on the fourth if activation is allowed. Only
			// the first queued request advances each frame.
			if (op.progress < 0.9f)
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
			else if (op.allowSceneActivation)
			{
				asyncLoads.RemoveAt(0);
				LoadScene(op.sceneName);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		// ---- frames ----
		/// <summary>
		/// One frame: pending scene load, Start, FixedUpdate per fixed step elapsed, Update, coroutines, LateUpdate,
		/// end-of-frame destroys, then Input.EndFrame.
		/// </summary>
		public static void Frame()
		{
			inFrame = true;
			try
			{
				FrameCount++;
				// Game time moves by exactly FrameTime each frame, however long the frame really
				// took; in Unity, Time.deltaTime follows the real frame length.
				Time.now += FrameTime;
				Time.frameDelta = FrameTime;
				ProcessLoads();
				foreach (Component c in components.ToArray())
					if (c.live && !c.started && !c.destroyed)
					{
						c.started = true;
						Send(c, "Start");
					}
				// Nothing caps the catch-up steps here. A FrameTime of 1 with a fixed step of 0.02
				// would run some 50 FixedUpdates in one frame, where Unity bounds the elapsed time
				// by Time.maximumDeltaTime.
				while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-7)
				{
					fixedTime += Time.fixedDeltaTime;
					Time.inFixedUpdate = true;
					try
					{
						Phase("FixedUpdate");
					}
					finally
					{
						Time.inFixedUpdate = false;
					}
				}
				Phase("Update");
				RunCoroutines();
				Phase("LateUpdate");
				ProcessDestroys();
				SendQuit();
				Compact();
			}
			finally
			{
				inFrame = false;
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames until that much game time has passed.</summary>
		public static void Run(float seconds)
		{
			double end = Time.now + seconds - 1e-6;
			while (Time.now < end)
				Frame();
		}

		static void Phase(string message)
		{
			foreach (Component c in components.ToArray())
				if (c.started && c.live && !c.destroyed)
					Send(c, message);
		}

		/// <summary>For tests: destroys every object (kept ones too), forgets the loaded scene, time back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in RootObjects)
				DestroyNow(go);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			asyncLoads.Clear();
			endOfFrame.Clear();
			pendingLoad = null;
			CurrentScene = null;
			CurrentSceneIndex = -1;
			FrameCount = 0;
			Time.now = 0;
			fixedTime = 0;
			Time.frameDelta = 0;
			Time.inFixedUpdate = false;
			suspend = 0;
			QuitRequested = false;
			quitSent = false;
			Exceptions.Clear();
			OnReset?.Invoke();
		}

		static void SendQuit()
		{
			if (!QuitRequested || quitSent)
				return;
			quitSent = true;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && c.owner.activeInHierarchy)
					Send(c, "OnApplicationQuit");
		}

		// ---- registry ----
		internal static void Register(GameObject go) => objects.Add(go);
		internal static void Register(Component c) => components.Add(c);

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					yield return go;
		}

		/// <summary>Components (or GameObjects) of the type on active objects.</summary>
		internal static IEnumerable<Object> FindActive(Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				foreach (GameObject go in LiveObjects())
					if (go.activeInHierarchy)
						yield return go;
				yield break;
			}
			foreach (Component c in components.ToArray())
				if (!c.destroyed && type.IsInstanceOfType(c) && c.owner.activeInHierarchy)
					yield return c;
		}

		static void Compact()
		{
			objects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		// ---- messages ----
		static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type k = type; k != null && found == null; k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name == name && !m.IsGenericMethodDefinition && (p.Length == 0 || (p.Length == 1 && p[0].ParameterType == typeof(int))))
					{
						found = m;
						break;
					}
				}
			return messages[(type, name)] = found;
		}

		/// <summary>Calls the component's method of that name, if it has one (private too); exceptions are logged.</summary>
		internal static void Send(Component c, string message, object arg = null)
		{
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null)
				return;
			try
			{
				object[] args = m.GetParameters().Length == 1 ? new[] { arg ?? 0 } : null;
				object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			}
			catch (Exception e)
			{
				Report(e, c.GetType().Name + "." + message);
			}
		}

		static void Report(Exception e, string where)
		{
			Exceptions.Add(e);
			Debug.LogError("Exception in " + where + ": " + e);
		}

		/// <summary>Brings every component of go and its children to its due state: Awake once active, OnEnable/OnDisable.</summary>
		internal static void Refresh(GameObject go)
		{
			if (suspend > 0 || go.destroyed || go.dying)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (go.destroyed || go.dying)
					return;
				Refresh(c);
			}
			if (!go.activeInHierarchy)
				foreach (Coroutine co in coroutines)
					if (ReferenceEquals(co.owner.owner, go))
						co.done = true;
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void Refresh(Component c)
		{
			if (suspend > 0 || c.destroyed || c.dying || c.owner == null)
				return;
			bool active = c.owner.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
				if (c.destroyed || c.dying)
					return;
				active = c.owner.activeInHierarchy;
			}
			bool want = active && c.awoken && c.IsEnabled;
			if (want != c.live)
			{
				c.live = want;
				Send(c, want ? "OnEnable" : "OnDisable");
			}
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj)
		{
			if (!endOfFrame.Contains(obj))
				endOfFrame.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (endOfFrame.Count > 0)
			{
				Object[] due = endOfFrame.ToArray();
				endOfFrame.Clear();
				foreach (Object o in due)
					if (!o.destroyed)
						DestroyNow(o);
			}
		}

		/// <summary>Destroys at once: OnDisable, then OnDestroy (for woken components), then the object is null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed || obj.dying)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
					g.dying = true;
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.live)
						{
							c.live = false;
							Send(c, "OnDisable");
						}
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken)
							Send(c, "OnDestroy");
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
				foreach (Coroutine co in coroutines)
					if (co.owner.destroyed)
						co.done = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead.");
					return;
				}
				c.dying = true;
				if (c.live)
				{
					c.live = false;
					Send(c, "OnDisable");
				}
				if (c.awoken)
					Send(c, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				foreach (Coroutine co in coroutines)
					if (ReferenceEquals(co.owner, c))
						co.done = true;
			}
			else
				obj.destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
				CollectTree(child.gameObject, tree);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		/// <summary>Runs the routine up to its next yield; a yielded IEnumerator runs nested.</summary>
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e, "coroutine of " + co.owner.GetType().Name);
					co.done = true;
					break;
				}
				if (co.done)
					break;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitFor = yielded;
				co.resumeFrame = FrameCount + 1;
				break;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case AsyncOperation op:
					return op.isDone;
				case Coroutine other:
					return other.done;
				default:
					// Any other yielded value resumes on the next frame after Update, whatever its
					// type. In Unity, yield instructions such as WaitForSeconds or
					// WaitForEndOfFrame wait for their own condition instead.
					return FrameCount >= co.resumeFrame;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || co.owner.dying || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				else if (Ready(co))
					Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
	}
}
