// Stand-in for the Unity engine's player loop (a host program that is not rebuilt here): scenes,
// prefabs, frames, coroutines, Invoke, the back key, the app's pause and the log, driven by the
// example or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<string> log = new List<string>();
		static readonly List<Action> later = new List<Action>();
		static List<MonoBehaviour> building;
		static int frame;
		static string pendingScene;

		internal static bool backKey;
		internal static readonly List<string> labels = new List<string>();

		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; set; }
		public static float Time { get; private set; }

		/// <summary>The data folder: $GAME_DATA_DIR, or ./data under the working directory.</summary>
		public static string DataFolder
		{
			get { return Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "data"); }
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>A prefab: an object outside the scene whose Instantiate runs make.</summary>
		public static GameObject Prefab(string name, Func<GameObject> make)
		{
			return new GameObject(name, false) { prefab = make };
		}

		/// <summary>Runs make, then wakes the active objects it made, so their fields are set before Awake.</summary>
		public static T Build<T>(Func<T> make)
		{
			List<MonoBehaviour> outer = building;
			building = new List<MonoBehaviour>();
			T result;
			List<MonoBehaviour> made;
			try { result = make(); }
			finally { made = building; building = outer; }
			foreach (MonoBehaviour b in made)
			{
				if (b.gameObject.activeInHierarchy) Enable(b);
			}
			return result;
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Log("Scene '" + name + "' is not there");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.kept && go.transform.parent is null) Destroy(go);
			}
			SceneName = name;
			Build(() => { build(); return 0; });
		}

		public static void Frame()
		{
			frame++;
			// deltaTime is fixed at 1 / targetFrameRate, or 1/60 when none is set, unlike Unity,
			// which measures each frame's real time.
			UnityEngine.Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time += UnityEngine.Time.deltaTime;
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action action in due) action();
			foreach (MonoBehaviour b in Live())
			{
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			Send("Update");
			foreach (var invoke in invokes.Where(i => i.due <= Time).ToArray())
			{
				invokes.Remove(invoke);
				if (!invoke.owner.destroyed) Call(invoke.owner, invoke.method);
			}
			foreach (var c in coroutines.ToArray())
			{
				if (c.frame == frame) continue;
				// A coroutine is stepped once each frame whatever it yielded, unlike Unity, where
				// a yielded wait instruction such as WaitForSeconds holds it longer.
				if (!c.owner.live || !Step(c.routine)) coroutines.Remove(c);
			}
			labels.Clear();
			Send("OnGUI");
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f && !QuitRequested; t += 1f / 60) Frame();
		}

		/// <summary>The phone's back key: Input.GetKeyUp(KeyCode.Escape) holds for one frame.</summary>
		public static void Back()
		{
			backKey = true;
			Frame();
			backKey = false;
		}

		/// <summary>The app leaves (true) or comes back (false).</summary>
		public static void Pause(bool paused) { Send("OnApplicationPause", paused); }

		/// <summary>A tap on a button: calls the public handler on every active component that has it.</summary>
		public static bool Tap(string handler)
		{
			bool found = false;
			foreach (MonoBehaviour b in Live())
			{
				MethodInfo m = b.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
				if (m == null || !b.live) continue;
				found = true;
				Invoke(b, m, null);
			}
			return found;
		}

		public static void Log(string line) { log.Add(line); }

		/// <summary>The lines logged since the last call.</summary>
		public static string[] TakeLog()
		{
			string[] lines = log.ToArray();
			log.Clear();
			return lines;
		}

		/// <summary>The scene's name, each active object with its text or sprite (else its place and scale, if moved; and a disabled button marked), and the GUI labels.</summary>
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder("== " + SceneName + " ==\n");
			foreach (GameObject go in objects.Where(o => o.transform.parent is null)) Print(sb, go, "");
			foreach (string label in labels) sb.Append("label: " + label + "\n");
			return sb.ToString();
		}

		static void Print(StringBuilder sb, GameObject go, string indent)
		{
			if (!go.activeSelf) return;
			sb.Append(indent + go.name);
			UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
			UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
			if (text != null) sb.Append(": \"" + text.text.Replace("\n", "\n" + indent + "  ") + "\"");
			else if (image != null) sb.Append(" [" + (image.sprite == null ? "none" : image.sprite.name) + "]");
			else
			{
				Vector3 at = go.transform.localPosition, scale = go.transform.localScale;
				if (at.x != 0 || at.y != 0) sb.Append(FormattableString.Invariant($" at ({at.x:0}, {at.y:0})"));
				if (scale.x != 1) sb.Append(FormattableString.Invariant($" scale {scale.x:0.##}"));
			}
			UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
			if (button != null && !button.interactable) sb.Append(" (disabled)");
			sb.Append("\n");
			foreach (Transform child in go.transform.children) Print(sb, child.gameObject, indent + "  ");
		}

		internal static void Track(GameObject go) { objects.Add(go); }

		internal static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			// Only prefabs made by Prefab can be copied, unlike Unity, which can instantiate any
			// object.
			if (prefab == null || prefab.prefab == null) throw new NotSupportedException("only prefabs are instantiated here");
			return Build(prefab.prefab);
		}

		internal static void Keep(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.kept = true;
		}

		internal static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null || go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
			{
				Disable(b);
				if (b.awoken) Call(b, "OnDestroy");
			}
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		internal static void Added(Component component)
		{
			MonoBehaviour b = component as MonoBehaviour;
			if (b == null) return;
			if (building != null) building.Add(b);
			else if (b.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void Activate(GameObject go, bool active)
		{
			if (building != null && active) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (active) Enable(b);
				else Disable(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Activate(child.gameObject, active);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (Step(routine)) coroutines.Add((owner, routine, frame));
			return new Coroutine();
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add((owner, method, Time + delay));
		}

		/// <summary>A service's own work, done at the start of the next frame.</summary>
		internal static void Later(Action action) { later.Add(action); }

		internal static void RequestScene(string name) { pendingScene = name; }

		static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Report(e); return false; }
		}

		static void Enable(MonoBehaviour b)
		{
			if (b.destroyed || b.live) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.live = true;
			Call(b, "OnEnable");
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.live) return;
			b.live = false;
			Call(b, "OnDisable");
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.live).ToArray();
		}

		static void Send(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Live())
			{
				if (b.live) Call(b, message, args);
			}
		}

		static void Call(MonoBehaviour b, string message, params object[] args)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (m != null)
				{
					Invoke(b, m, m.GetParameters().Length == 0 ? null : args);
					return;
				}
			}
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		static void Report(Exception e) { Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}
