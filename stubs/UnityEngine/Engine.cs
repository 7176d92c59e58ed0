// Part of the stand-in for the Unity engine: the frame loop, messages, scenes, time, input and
// resources. Engine, Input.Hold/Release and Graphic.alpha are the host's handles on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending
		{
			public readonly MonoBehaviour target;
			public readonly string method;
			public readonly double due;

			public Pending(MonoBehaviour target, string method, double due)
			{
				this.target = target;
				this.method = method;
				this.due = due;
			}
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<(GameObject target, double due)> destroys = new List<(GameObject, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static int frame;
		internal static double clock;
		internal static int? pendingScene;
		static bool building;

		/// <summary>Every line the engine writes: print, sounds, scene loads and caught exceptions.</summary>
		public static event Action<string> logged;

		/// <summary>Set by Application.Quit; the host stops.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>Drops the whole world, the scenes and resources, and seeds Random.</summary>
		public static void Reset(int seed)
		{
			objects = new List<GameObject>();
			invokes = new List<Pending>();
			destroys = new List<(GameObject, double)>();
			scenes.Clear();
			resources.Clear();
			logged = null;
			frame = 0;
			clock = 0;
			pendingScene = null;
			quitRequested = false;
			Time.now = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			Input.held.Clear();
			LayerMask.Clear();
			Physics2D.contacts.Clear();
			Random.InitState(seed);
		}

		/// <summary>Registers a scene builder; the build index is the registration order.</summary>
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>Registers a prefab for Resources.Load.</summary>
		public static void AddResource(string path, Object prefab) => resources[path] = prefab;

		public static void Log(string line) => logged?.Invoke(line);

		/// <summary>Runs one frame of 0.02 s times Time.timeScale.</summary>
		public static void Step()
		{
			frame++;
			// Every frame is a fixed 0.02 s, while Unity's frame time varies with the real frame
			// rate.
			clock += 0.02;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.now += Time.deltaTime;
			Pass(null);
			if (Time.timeScale > 0) {
				// FixedUpdate and physics run exactly once per frame while time is not paused;
				// Unity may run them zero or several times a frame.
				Pass("FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			Pass("Update");
			foreach (Pending due in invokes.Where(i => i.due <= Time.now + 1e-9).OrderBy(i => i.due).ToList()) {
				invokes.Remove(due);
				if (!due.target.destroyed)
					Send(due.target, due.method);
			}
			foreach (Animator animator in Live<Animator>())
				animator.Tick(Time.deltaTime);
			foreach (Graphic graphic in Live<Graphic>(false))
				graphic.Tick(Time.deltaTime, 0.02f);
			SpriteRenderer.UpdateVisibility();
			foreach (var due in destroys.Where(d => d.due <= Time.now + 1e-9).ToList()) {
				destroys.Remove(due);
				DestroyNow(due.target);
			}
			if (pendingScene.HasValue) {
				int index = pendingScene.Value;
				pendingScene = null;
				Load(index);
			}
		}

		/// <summary>Loads a scene at once: every root not kept goes, the builder runs, then Awake
		/// and OnEnable object by object, then OnLevelWasLoaded.</summary>
		public static void Load(int index)
		{
			if (index < 0 || index >= scenes.Count) {
				Log("Scene " + index + " couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject root in objects.Where(g => g.transform.parent is null && !g.keep).ToList())
				DestroyNow(root);
			int first = objects.Count;
			Application.loadedLevel = index;
			building = true;
			try {
				scenes[index].build();
			} finally {
				building = false;
			}
			Log("scene " + scenes[index].name);
			foreach (GameObject g in objects.Skip(first).ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						Wake(c);
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				Send(b, "OnLevelWasLoaded", index);
		}

		/// <summary>Enabled behaviours of type T on active objects, in creation order.</summary>
		internal static List<T> Live<T>(bool enabledOnly = true) where T : Behaviour =>
			objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().ToList())
				.Where(b => !enabledOnly || b.enabled).ToList();

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>()) {
				if (!b.live)
					continue;
				if (!b.started) {
					b.started = true;
					Send(b, "Start");
				}
				if (message != null && b.live)
					Send(b, message);
			}
		}

		/// <summary>Calls a message found on the most derived class that declares it, with the
		/// arguments or with none when it takes none; an exception is logged and the frame goes on.</summary>
		internal static void Send(MonoBehaviour target, string message, params object[] args)
		{
			MethodInfo method = Find(target.GetType(), message);
			if (method is null)
				return;
			int count = method.GetParameters().Length;
			if (count != 0 && count != args.Length)
				return;
			Guard(() => method.Invoke(target, count == 0 ? null : args), target.GetType().Name + "." + message);
		}

		internal static void Guard(Action action, string where)
		{
			try {
				action();
			} catch (Exception e) {
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
			}
		}

		static MethodInfo Find(Type type, string message)
		{
			if (messages.TryGetValue((type, message), out MethodInfo found))
				return found;
			for (Type t = type; found is null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == message);
			return messages[(type, message)] = found;
		}

		/// <summary>Awake once, when the object is first active, then OnEnable if enabled.</summary>
		internal static void Wake(Component c)
		{
			if (building || !(c is Behaviour b))
				return;
			if (!b.awoken) {
				b.awoken = true;
				if (b is MonoBehaviour m)
					Send(m, "Awake");
			}
			Refresh(b);
		}

		internal static void Refresh(Behaviour b)
		{
			if (building || b.destroyed)
				return;
			bool should = b.enabled && b.gameObject.activeInHierarchy;
			if (should == b.live)
				return;
			if (should && !b.awoken) {
				Wake(b);
				return;
			}
			b.live = should;
			if (b is MonoBehaviour m)
				Send(m, should ? "OnEnable" : "OnDisable");
		}

		internal static void ActivationChanged(GameObject g)
		{
			foreach (GameObject o in g.Subtree().ToList())
				foreach (Component c in o.components.ToList())
					if (o.activeInHierarchy)
						Wake(c);
					else if (c is Behaviour b)
						Refresh(b);
		}

		internal static void Destroy(GameObject g, float t)
		{
			if (g != null)
				destroys.Add((g, Time.now + t));
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed)
				return;
			List<GameObject> all = g.Subtree().ToList();
			foreach (Behaviour b in all.SelectMany(o => o.components.OfType<Behaviour>()).ToList())
				if (b.live) {
					b.live = false;
					if (b is MonoBehaviour m)
						Send(m, "OnDisable");
				}
			g.transform.parent?.children.Remove(g.transform);
			foreach (GameObject o in all) {
				o.destroyed = true;
				foreach (Component c in o.components)
					c.destroyed = true;
				objects.Remove(o);
			}
			invokes.RemoveAll(i => i.target.destroyed);
		}

		/// <summary>Copies the whole hierarchy, places the copy and returns it active.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original is null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Copy(source, null);
			// The copy is activated at the end whatever the source's state, so an inactive prefab
			// yields an active clone; Unity's Instantiate keeps the source's active state.
			copy.active = false;
			copy.name = source.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			copy.SetActive(true);
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		static GameObject Copy(GameObject source, Transform parent)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			Transform t = (Transform)source.transform.CloneInto(g);
			t.Attach(parent);
			g.transform = t;
			g.components[0] = t;
			foreach (Component c in source.components.Skip(1))
				g.components.Add(c.CloneInto(g));
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, t);
			return g;
		}
	}

	public static class Time
	{
		internal static double now;

		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class AudioSettings
	{
		public static double dspTime => Engine.clock;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		internal static readonly Dictionary<string, (float value, int since)> held = new Dictionary<string, (float, int)>();

		/// <summary>The host holds a button, axis or key; it reads as down on the next frame.</summary>
		public static void Hold(string name, float value = 1) =>
			held[name] = (value, held.TryGetValue(name, out var old) ? old.since : Engine.frame + 1);

		public static void Release(string name) => held.Remove(name);

		/// <summary>
		/// An unknown name reads as not pressed, where Unity throws for a button or axis that is
		/// not set up.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => held.TryGetValue(buttonName, out var h) && h.since == Engine.frame;

		public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;

		public static float GetAxis(string axisName) => held.TryGetValue(axisName, out var h) ? h.value : 0;

		/// <summary>
		/// A key is looked up as a button of the key's name, so only keys the host holds under that
		/// name ever read as down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());

		public static bool anyKeyDown => held.Values.Any(h => h.since == Engine.frame);
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name) => Engine.pendingScene = Engine.scenes.FindIndex(s => s.name == name);

		public static void LoadLevel(int index) => Engine.pendingScene = index;

		public static void Quit() => Engine.quitRequested = true;
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object found) ? found : null;
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0 };

		internal static void Clear()
		{
			layers.Clear();
			layers["Default"] = 0;
		}

		public static int NameToLayer(string layerName)
		{
			if (!layers.TryGetValue(layerName, out int layer))
				layers[layerName] = layer = layers.Count + 7;
			return layer;
		}
	}
}
